/*
 * Defines the serializable settings tree for the analyzer, with EdtProfile as the XML root. The
 * profile holds spike and seizure definitions plus background, wave-train, threshold, headmap,
 * graph and reaction settings. RangeCondition is the shared building block: an on flag and a
 * from/to interval whose ends may each be inclusive or exclusive, written to XML as "value;incl"
 * strings. Every class implements ICloneable by building new nested settings objects rather than
 * sharing them. CreateDefault needs an EdtSettings, whose event types and actions seed one
 * reaction per event type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing;
using System.Globalization;
using FenreLin.BData;
using Action = FenreLin.BData.Action;

namespace EdtAnalyzer
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class RangeCondition : ICloneable
  {
    /// <summary>
    /// The inclusivity flags are not serialized on their own; they travel inside the from/to
    /// strings. A bound set only through From or To stays inclusive.
    /// </summary>
    bool m_from_incl = true;
    bool m_to_incl = true;

    double m_from;

    double m_to;


    /// <summary>
    /// Comply does not read on, so callers must test it themselves.
    /// </summary>
    [XmlAttribute("on")]
    public bool on
    {
      get
      {
        return m_on;
      }
      set
      {
        m_on = value;
      }
    }
    bool m_on;

    [XmlAttribute("from")]
    public string from
    {
      get
      {
        // Writes "value;incl" for an inclusive bound and just "value" otherwise. The number is
        // written and read in the invariant format, so a file reads the same in every culture.
        return m_from.ToString(CultureInfo.InvariantCulture) + (m_from_incl ? ";incl" : "");
      }

      set
      {
        int i = value.IndexOf(';');
        if (i != -1)
        {
          m_from = Convert.ToDouble(value.Substring(0, i), CultureInfo.InvariantCulture);
          m_from_incl = (value.Substring(i + 1) == "incl");
        }
        else
        {
          m_from = Convert.ToDouble(value, CultureInfo.InvariantCulture);
          m_from_incl = false;
        }
      }
    }
    /// <summary>
    /// Sets only the number and leaves the inclusivity flag unchanged.
    /// </summary>
    [XmlIgnore]
    public double From
    {
      get
      {
        return m_from;
      }
      set { 
        m_from = value; 
      }
    }

    [XmlAttribute("to")]
    public string to
    {
      get
      {
        return m_to.ToString(CultureInfo.InvariantCulture) + (m_to_incl ? ";incl" : "");
      }

      // Follows the same format and parsing rules as the from setter, applied to the upper bound.
      set
      {
        int i = value.IndexOf(';');
        if (i != -1)
        {
          m_to = Convert.ToDouble(value.Substring(0, i), CultureInfo.InvariantCulture);
          m_to_incl = (value.Substring(i + 1) == "incl");
        }
        else
        {
          m_to = Convert.ToDouble(value, CultureInfo.InvariantCulture);
          m_to_incl = false;
        }
      }
    }

    [XmlIgnore]
    public double To
    {
      get
      {
        return m_to;
      }
      set
      {
        m_to = value;
      }
    }

    /// <summary>
    /// Both bounds stay inclusive, so [0,0] complies only with 0. XmlSerializer calls this
    /// parameterless constructor before the from/to attributes overwrite the bounds.
    /// </summary>
    public RangeCondition()
    {
      From = 0;
      To = 0;
    }

    /// <summary>
    /// Bounds given as doubles keep both ends inclusive.
    /// </summary>
    public RangeCondition(bool on, double from, double to)
    {
      this.on = on;
      this.From = from;
      this.To = to;

    }

    /// <summary>
    /// Bounds given as strings go through the from/to parsers, so "8.0" without ";incl" makes that
    /// end exclusive. SeizureSettings builds its spike-match condition this way, giving the open
    /// interval (8, 999).
    /// </summary>
    public RangeCondition(bool on, string from, string to)
    {
      this.on = on;
      this.from = from;
      this.to = to;

    }

    /// <summary>
    /// With inclusive [2.5, 9], both 2.5 and 9 pass and 9.01 fails. Making from exclusive rejects
    /// 2.5. If from &gt; to, nothing complies, and NaN never complies.
    /// </summary>
    public bool Comply(double val)
    {
      bool left = m_from_incl ? (m_from <= val) : (m_from < val);
      bool right = m_to_incl ? (val <= m_to) : (val < m_to);
      return left && right;
    }

    public object Clone()
    {
      // The double constructor leaves both flags true, so the source's flags are copied after it
      // runs.
      RangeCondition clone = new RangeCondition(on, From, To);
      clone.m_from_incl = m_from_incl;
      clone.m_to_incl = m_to_incl;
      return clone;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class SlowerCondition : ICloneable
  {
    [XmlAttribute("on")]
    public bool on = false;
    [XmlAttribute("before")]
    public double before = 0;
    [XmlAttribute("after")]
    public double after = 0;

    /// <summary>
    /// Repeats the field initializers, so a default instance is off with zero before/after.
    /// </summary>
    public SlowerCondition()
    {
      on = false;
      before = 0;
      after = 0;
    }

    public SlowerCondition(bool on, double before, double after)
    {
      this.on = on;
      this.before = before;
      this.after = after;
    }

    public object Clone()
    {
      return new SlowerCondition(on, before, after);
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class ThresholdSettings : ICloneable
  {
    /// <summary>
    /// The min 20 / max 1000 defaults are overwritten by the derived classes' constructors, which
    /// run after these initializers.
    /// </summary>
    [XmlAttribute("unit")]
    public string unit = "uV";
    [XmlAttribute("min")]
    public double min = 20;
    [XmlAttribute("max")]
    public double max = 1000;
    [XmlAttribute("numberOfSd")]
    public double numberOfSd = 2;
    [XmlAttribute("percentOfAmp")]
    public double percentOfAmp = 50;
    [XmlAttribute("wtLengthSec")]
    public double wtLengthSec = 10;

    public ThresholdSettings() { }

    public object Clone()
    {
      ThresholdSettings rt_settings = new ThresholdSettings();
      rt_settings.unit = this.unit;
      rt_settings.min = this.min;
      rt_settings.max = this.max;
      rt_settings.numberOfSd = this.numberOfSd;
      rt_settings.percentOfAmp = this.percentOfAmp;
      rt_settings.wtLengthSec = this.wtLengthSec;
      return rt_settings;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class ThresholdSettingsUV : ThresholdSettings
  {
    public ThresholdSettingsUV()
    {
      this.unit = "uV";
      this.min = 50;
      this.max = 100;
      this.numberOfSd = 2;
      this.percentOfAmp = 50;
      this.wtLengthSec = 10;
    }

    /// <summary>
    /// new hides the base Clone rather than overriding it. A call through a ThresholdSettings or
    /// ICloneable reference runs the base method and returns a plain ThresholdSettings, which
    /// cannot be cast back to ThresholdSettingsUV.
    /// </summary>
    public new object Clone()
    {
      ThresholdSettingsUV rt_settings = new ThresholdSettingsUV();
      rt_settings.unit = this.unit;
      rt_settings.min = this.min;
      rt_settings.max = this.max;
      rt_settings.numberOfSd = this.numberOfSd;
      rt_settings.percentOfAmp = this.percentOfAmp;
      rt_settings.wtLengthSec = this.wtLengthSec;
      return rt_settings;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class ThresholdSettingsMsec : ThresholdSettings
  {
    public ThresholdSettingsMsec()
    {
      this.unit = "msec";
      this.min = 260;
      this.max = 300;
      this.numberOfSd = 0;
      this.percentOfAmp = 100;
      this.wtLengthSec = 10;
    }

    /// <summary>
    /// Hides the base Clone in the same way as the microvolt variant, so only a
    /// ThresholdSettingsMsec-typed call returns this type.
    /// </summary>
    public new object Clone()
    {
      ThresholdSettingsMsec rt_settings = new ThresholdSettingsMsec();
      rt_settings.unit = this.unit;
      rt_settings.min = this.min;
      rt_settings.max = this.max;
      rt_settings.numberOfSd = this.numberOfSd;
      rt_settings.percentOfAmp = this.percentOfAmp;
      rt_settings.wtLengthSec = this.wtLengthSec;
      return rt_settings;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class WaveTrainSettings : ICloneable
  {
    [XmlAttribute("stepSec")]
    public double stepSec = 1;
    [XmlAttribute("historySec")]
    public double historySec = 10;

    public object Clone()
    {
      WaveTrainSettings wt_settings = new WaveTrainSettings();
      wt_settings.stepSec = this.stepSec;
      wt_settings.historySec = this.historySec;
      return wt_settings;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class BackgroundSettings : ICloneable
  {
    /// <summary>
    /// The XML attribute names differ from the field names. Renaming a field leaves the file format
    /// unchanged, but changing an attribute string stops older files' values from being read.
    /// </summary>
    [XmlAttribute("LengthSec")]
    public double bgLengthSec = 8;
    [XmlAttribute("GapSec")]
    public double bgGapSec = 0;
    [XmlAttribute("Mode")]
    public BackgroundModes bgMode;
    [XmlAttribute("StartSec")]
    public uint bgStartSec = 0;
    [XmlAttribute("EndSec")]
    public uint bgEndSec;

    public object Clone()
    {
      BackgroundSettings bg_settings = new BackgroundSettings();
      bg_settings.bgGapSec = this.bgGapSec;
      bg_settings.bgLengthSec = this.bgLengthSec;
      bg_settings.bgMode = this.bgMode;
      bg_settings.bgStartSec = this.bgStartSec;
      bg_settings.bgEndSec = this.bgEndSec;
      return bg_settings;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class SpikeSettings : ICloneable
  {
    [XmlAttribute("name")]
    public string name = "";

    /// <summary>
    /// Условие на отношения амплитуды пика к уровню фона
    /// </summary>
    [XmlElement("peakAmpBgRatio")]
    public RangeCondition peakAmpBgRatio = new RangeCondition(true, 2.5, 9);

    /// <summary>
    /// Уровень прямой, которая отсекает конец спайка, от его амплитуды (в процентах)
    /// </summary>
    [XmlAttribute("durationLinePercentOfAmp")]
    public double durationLinePercentOfAmp = 80;

    /// <summary>
    /// Условие на время нарастания спайка (в мс)
    /// </summary>
    [XmlElement("riseTimeMsec")]
    public RangeCondition riseTimeMsec = new RangeCondition(true, 0, 75);

    [XmlAttribute("fallLongerRise")]
    public bool fallLongerRise = false;

    /// <summary>
    /// Условие на длительность спайка (в мс)
    /// </summary>
    [XmlElement("durationMsec")]
    public RangeCondition durationMsec = new RangeCondition(true, 20, 80);

    //иногда важно принять во внимание замедление после спайка
    //если это условие не выполнено, то спайк - не считается
    [XmlElement("slowerCondition")]
    public SlowerCondition slowerCondition = new SlowerCondition(false, 500, 500);

    [XmlElement("slowerAfterSpike")]
    public bool slowerAfterSpike = true;

    [XmlAttribute("sensibleElectricalField")]
    public bool sensibleElectricalField = false;

    public SpikeSettings()
    {
    }

    public SpikeSettings(string name)
    {
      this.name = name;
    }

    public object Clone()
    {
      // Each RangeCondition and the SlowerCondition are cloned, so editing the copy's conditions
      // leaves the original's untouched.
      SpikeSettings spikeSettings = new SpikeSettings();
      spikeSettings.name = this.name != null ? string.Copy(this.name) : null;
      spikeSettings.peakAmpBgRatio = (RangeCondition)this.peakAmpBgRatio.Clone();
      spikeSettings.durationLinePercentOfAmp = this.durationLinePercentOfAmp;
      spikeSettings.riseTimeMsec = (RangeCondition)this.riseTimeMsec.Clone();
      spikeSettings.fallLongerRise = this.fallLongerRise;
      spikeSettings.durationMsec = (RangeCondition)this.durationMsec.Clone();
      spikeSettings.slowerCondition = (SlowerCondition)this.slowerCondition.Clone();
      spikeSettings.slowerAfterSpike = this.slowerAfterSpike;
      spikeSettings.sensibleElectricalField = this.sensibleElectricalField;
      return spikeSettings;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class SeizureSettings : ICloneable
  {
    [XmlAttribute("name")]
    public string name = "";

    /// <summary>
    /// Размер скользящего окна
    /// </summary>
    [XmlElement("intervalSec")]
    public uint intervalSec = 10;

    /// <summary>
    /// Количество неповторяющихся совпадений спайков (за интервал времени)
    /// </summary>
    [XmlElement("spikeMatchesPerSec")]
    public RangeCondition numberOfSpikeMatchesPerSec = new RangeCondition(false, "8.0", "999.0");

    /// <summary>
    /// Минимально кол-во совпадений по времени спайков в различных отведениях (за интервал времени),
    /// в процентах от кол-ва отведений
    /// </summary>
    [XmlElement("matchingChannelsThresholdPct")]
    public double matchingChannelsThresholdPct = 50;

    /// <summary>
    /// Максимальное отклонение спайка от центра, чтобы считать два срайка одновременными (в сэмплах)
    /// </summary>
    [XmlElement("matchingChannelsDelta")]
    public uint matchingChannelsDelta = 3;

    /// <summary>
    /// Условие на кол-во спайков на одном отведении (за интервал времени)
    /// </summary>
    [XmlElement("numberOfSpikes")]
    public RangeCondition numberOfSpikes = new RangeCondition(true, 3, 999);

    /// <summary>
    /// Условие на интервал между спайками
    /// </summary>
    [XmlElement("interSpikeIntervalVariance")]
    public RangeCondition interSpikeIntervalVariance = new RangeCondition(true, 0, 40);

    /// <summary>
    /// Условие на ритмичность последовательности спайков
    /// </summary>
    [XmlElement("rithmicity")]
    public RangeCondition rithmicity = new RangeCondition(false, 0, 3);

    /// <summary>
    /// Отношение суммарной амплитуды спайка по всем отведениям к разности амплитуд спайка и фона на каждом отведении
    /// </summary>
    [XmlElement("artefactRatio")]
    public RangeCondition artefactRatio = new RangeCondition(true, 10, 999);

    /// <summary>
    /// Время "сна" после обнаружения приступа
    /// </summary>
    [XmlElement("sleepSec")]
    public uint sleepSec = 30;

    [XmlElement("saveResults")]
    public bool saveResults = false;

    [XmlElement("resultsFolder")]
    public string resultsFolder = "";

    public SeizureSettings()
    { }

    public SeizureSettings(string name)
    {
      this.name = name;
    }

    public object Clone()
    {
      // Numbers are copied by value, and each RangeCondition is cloned together with its
      // inclusivity flags.
      SeizureSettings seizureSettings = new SeizureSettings();
      seizureSettings.name = this.name != null ? string.Copy(this.name) : null;
      seizureSettings.intervalSec = this.intervalSec;
      seizureSettings.numberOfSpikeMatchesPerSec = (RangeCondition)this.numberOfSpikeMatchesPerSec.Clone();
      seizureSettings.matchingChannelsThresholdPct = this.matchingChannelsThresholdPct;
      seizureSettings.matchingChannelsDelta = this.matchingChannelsDelta;
      seizureSettings.numberOfSpikes = (RangeCondition)this.numberOfSpikes.Clone();
      seizureSettings.interSpikeIntervalVariance = (RangeCondition)this.interSpikeIntervalVariance.Clone();
      seizureSettings.rithmicity = (RangeCondition)this.rithmicity.Clone();
      seizureSettings.artefactRatio = (RangeCondition)this.artefactRatio.Clone();
      seizureSettings.sleepSec = this.sleepSec;
      seizureSettings.saveResults = this.saveResults;
      seizureSettings.resultsFolder = this.resultsFolder;
      return seizureSettings;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class HeadmapSettings : ICloneable
  {
    [XmlAttribute("MaxValue")]
    public double MaxValue = 0.0;
    /// <summary>
    /// Color.ToArgb packs alpha, red, green and blue into one int, which XML can hold as a plain
    /// attribute; Color.FromArgb(int) turns it back. Both defaults use alpha 200 of 255: high is
    /// red, low is blue.
    /// </summary>
    [XmlAttribute("ColorHigh")]
    public int ColorHigh = Color.FromArgb(200, 255, 0, 0).ToArgb();
    [XmlAttribute("ColorLow")]
    public int ColorLow = Color.FromArgb(200, 0, 0, 255).ToArgb();

    public HeadmapSettings()
    {
    }

    public object Clone()
    {
      HeadmapSettings clone = new HeadmapSettings();

      clone.ColorHigh = this.ColorHigh;
      clone.ColorLow = this.ColorLow;
      clone.MaxValue = this.MaxValue;

      return clone;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class EdtDataGraphSettings : ICloneable
  {
    [XmlAttribute("Title")]
    public string Title = "Spike matches";
    /// <summary>
    /// The default of 36000 seconds equals ten hours.
    /// </summary>
    [XmlAttribute("BufferSizeSec")]
    public Int64 BufferSizeSec = 36000;

    [XmlElement("graphYScale")]
    public RangeCondition YScale = new RangeCondition(true, 0, 10);
    [XmlElement("graphYChannelScale")]
    public RangeCondition YChannelScale = new RangeCondition(true, -10, 10);

    [XmlElement("DataGraphSettings")]
    public DataGraphSettings DataGraphSettings = new DataGraphSettings();

    public EdtDataGraphSettings()
    {
    }

    /// <summary>
    /// Takes only DataGraphSettings from the given graph; Title, buffer size and both Y scales keep
    /// their defaults.
    /// </summary>
    public EdtDataGraphSettings(DataGraphT dataGraph)
    {
      this.DataGraphSettings = DataGraphSettings.CreateFromDataGraph(dataGraph);
    }

    public object Clone()
    {
      EdtDataGraphSettings clone = new EdtDataGraphSettings();

      clone.Title = this.Title;
      clone.BufferSizeSec = this.BufferSizeSec;
      clone.YScale = (RangeCondition)this.YScale.Clone();
      clone.YChannelScale = (RangeCondition)this.YChannelScale.Clone();
      // A null DataGraphSettings stays null instead of being passed to the copy constructor.
      clone.DataGraphSettings = this.DataGraphSettings==null ? null : new DataGraphSettings(this.DataGraphSettings);

      return clone;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class ActionSettings : ICloneable
  {
    [XmlAttribute("name")]
    public string name = "";

    [XmlAttribute("CreateEvent")]
    public bool CreateEvent;
    [XmlAttribute("Beep")]
    public bool Beep;
    [XmlAttribute("DigitalOut")]
    public bool DigitalOut;
    [XmlAttribute("Stop")]
    public bool Stop;
    [XmlAttribute("Sound")]
    public bool Sound;

    public ActionSettings()
    {
    }

    public ActionSettings(string nm)
    {
      name = nm;
    }

    /// <summary>
    /// Maps actions by TypeName: "Stimulation" sets DigitalOut, "Event" sets CreateEvent, and the
    /// rest set the flag of the same name. Unknown names are ignored, a repeated name lets the last
    /// action's Selected win, and flags with no matching action stay false.
    /// </summary>
    public ActionSettings(string nm, List<Action> actions)
    {
      name = nm;

      foreach (Action action in actions)
      {
        switch (action.TypeName)
        {
          case "Stimulation":
            DigitalOut = action.Selected;
            break;
          case "Beep":
            Beep = action.Selected;
            break;
          case "Sound":
            Sound = action.Selected;
            break;
          case "Event":
            CreateEvent = action.Selected;
            break;
          case "Stop":
            Stop = action.Selected;
            break;
        }
      }
    }

    public object Clone()
    {
      ActionSettings clone = new ActionSettings();

      clone.name = this.name != null ? string.Copy(this.name) : null;
      clone.CreateEvent = this.CreateEvent;
      clone.Beep = this.Beep;
      clone.Sound = this.Sound;
      clone.DigitalOut = this.DigitalOut;
      clone.Stop = this.Stop;

      return clone;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  [XmlRootAttribute("EdtSettings")]
  public class EdtProfile : ICloneable
  {
    [XmlAttribute("name")]
    public string m_name = "default";

    [XmlArray("Spikes")]
    [XmlArrayItem("Spike", typeof(SpikeSettings))]
    public List<SpikeSettings> m_spikes = new List<SpikeSettings>();

    [XmlElement("Background")]
    public BackgroundSettings m_bgSettings = new BackgroundSettings();

    [XmlElement("WaveTrain")]
    public WaveTrainSettings m_wtSettings = new WaveTrainSettings();

    [XmlElement("ThresholdUV")]
    public ThresholdSettingsUV m_thresholdSettingsUV = new ThresholdSettingsUV();

    [XmlElement("ThresholdMsec")]
    public ThresholdSettingsMsec m_thresholdSettingsMsec = new ThresholdSettingsMsec();

    [XmlElement("Headmap")]
    public HeadmapSettings m_headmapSettings = new HeadmapSettings();

    [XmlElement("Graph")]
    public EdtDataGraphSettings m_graphSettings = new EdtDataGraphSettings();

    [XmlArray("Seizures")]
    [XmlArrayItem("Seizure", typeof(SeizureSettings))]
    public List<SeizureSettings> m_seizures = new List<SeizureSettings>();

    /// <summary>
    /// The setter replaces the list outright, and CreateReactions and Clone also build fresh lists,
    /// so a caller still holding an older list keeps its old contents.
    /// </summary>
    private List<Reaction> m_reactions = new List<Reaction>();

    public List<Reaction> Reactions
    {
      get { return m_reactions; }
      set { m_reactions = value; }
    }

    public EdtProfile()
    {
    }

    /// <summary>
    /// Replaces spikes and seizures with one "Type A" entry each, using the class defaults, and
    /// rebuilds reactions. Background, threshold, headmap and graph settings are left as they are.
    /// </summary>
    public void CreateDefault(EdtSettings edtSettings)
    {
      m_spikes.Clear();
      m_spikes.Add(new SpikeSettings("Type A"));

      m_seizures.Clear();
      m_seizures.Add(new SeizureSettings("Type A"));

      CreateReactions(edtSettings);
    }

    /// <summary>
    /// Empties only the spike and seizure lists; reactions and the other settings remain.
    /// </summary>
    public void Clear()
    {
      m_spikes.Clear();
      m_seizures.Clear();
    }

    /// <summary>
    /// Every action is copied per event type, so no two reactions share an Action object. For
    /// example, 3 event types and 4 actions give 3 reactions holding 4 copies each, 12 copies in
    /// all.
    /// </summary>
    private void CreateReactions(EdtSettings edtSettings)
    {
      m_reactions = new List<Reaction>();
      foreach (EventType evType in edtSettings.EventTypes)
      {
        List<Action> actions = new List<Action>();
        foreach (Action action in edtSettings.Actions)
          actions.Add(action.CreateCopy());
        m_reactions.Add(new FenreLin.BData.Reaction(evType.Name, null, actions));
      }
    }

    public object Clone()
    {
      // Each list is rebuilt item by item from clones, so the copy shares no list with the source.
      EdtProfile edtProfile = new EdtProfile();
      edtProfile.m_name = this.m_name != null ? string.Copy(this.m_name) : null;

      foreach (SpikeSettings spikeSettings in m_spikes)
      {
        edtProfile.m_spikes.Add((SpikeSettings)spikeSettings.Clone());
      }

      edtProfile.m_bgSettings = (BackgroundSettings)this.m_bgSettings.Clone();
      edtProfile.m_wtSettings = (WaveTrainSettings)this.m_wtSettings.Clone();
      // These fields are typed as the derived threshold classes, so each class's hiding Clone runs
      // and the casts succeed.
      edtProfile.m_thresholdSettingsUV = (ThresholdSettingsUV)this.m_thresholdSettingsUV.Clone();
      edtProfile.m_thresholdSettingsMsec = (ThresholdSettingsMsec)this.m_thresholdSettingsMsec.Clone();
      edtProfile.m_headmapSettings = (HeadmapSettings)this.m_headmapSettings.Clone();
      edtProfile.m_graphSettings = (EdtDataGraphSettings)this.m_graphSettings.Clone();
      foreach (SeizureSettings seizureSettings in m_seizures)
      {
        edtProfile.m_seizures.Add((SeizureSettings)seizureSettings.Clone());
      }

      // Reactions are copied through Reaction.CreateCopy into a new list instead of reusing the
      // source's list.
      edtProfile.m_reactions = new List<Reaction>();
      foreach (Reaction reaction in m_reactions)
        edtProfile.m_reactions.Add(reaction.CreateCopy());

      return edtProfile;
    }
  }
}
