/*
 * Builds the XML record for a seizure seen on several channels at once. CreateEventXml copies type
 * and source into an AnalEvent and joins the channel names. When Tag holds an EdtAnalyzer, it
 * turns the event time into a scan index and into seconds from the clock's start. It then adds the
 * seizure text, the channel with the most spikes and the spike-match count as body parameters, and
 * returns the serialized XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenreLin.BData;

namespace EdtAnalyzer
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class SeizureMultiChannel : DataEvent
  {
    public SeizureMultiChannel(DateTime dateTime, string type, string[] channelNames, string source, string text, string textColorName)
      : base(dateTime, type, channelNames, source, text, textColorName)
    { }

    public string CreateEventXml(List<WaveDistribution> spikeDistributions, List<ScanDesc> spikeMatches)
    {
      AnalEvent analEvent = new AnalEvent();
      analEvent.type = this.type;
      analEvent.source = this.source;

      string chNames = "";
      foreach (string ch in this.channels)
      {
        chNames += ch + ", ";
      }
      // TrimEnd removes the trailing ", " left by the loop: channels {"C3","C4"} build "C3, C4, "
      // and end as "C3, C4". An empty channel array gives "".
      analEvent.chName = chNames.TrimEnd(new char[] { ',', ' ' });

      EdtAnalyzer analyzer = this.Tag as EdtAnalyzer;
      // Without an EdtAnalyzer in Tag, scan and time are not set here.
      if (analyzer != null)
      {
        DataClock clock = analyzer.DataSource.Clock;
        analEvent.scan = (UInt64)clock.DateTimeToScan(DateTime);
        TimeSpan t = DateTime.Subtract(clock.StartDateTime);
        analEvent.time = t.TotalSeconds;
      }

      analEvent.text = "Seizure " + text;

      analEvent.body.saveToRev = true;
      analEvent.body.whereToShow = WhereToShowEnum.Everywhere;
      analEvent.body.AddParam("EDT multi channel seizure type", text);
      int maxNumberOfSpikes = 0;
      string maxChannelName = "";
      // The strict > keeps the first channel on a tie. An empty list, or one where every channel
      // has zero scans, leaves the count at 0 and the name "".
      foreach (WaveDistribution wd in spikeDistributions)
      {
        if (wd.Scans.Count > maxNumberOfSpikes)
        {
          maxNumberOfSpikes = wd.Scans.Count;
          maxChannelName = wd.ChannelName;
        }
      }
      string str = "Maximum amount of " + maxNumberOfSpikes + " spikes detected in channel";
      analEvent.body.AddParam(str, maxChannelName);
      analEvent.body.AddParam("Spike matches", spikeMatches.Count.ToString());

      return analEvent.SerializeXml();
    }

  }
}
