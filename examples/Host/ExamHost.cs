using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using EegAnalyzersB;
using EegAnalyzersB.Interfaces;

namespace Host
{
	/// <summary>
	/// An exam read from a text file: the sample rate in Hz on the first line, the channel names on
	/// the second, then one line of microvolt values per scan.
	/// </summary>
	public class Exam
	{
		private static readonly char[] s_separators = new char[] {' ', '\t', ','};

		public string FileName;
		public float SampleRate;
		public string[] ChannelNames;
		public List<float[]> Scans = new List<float[]>();

		public static Exam Load(string fileName)
		{
			// A file with fewer than two lines throws IndexOutOfRangeException at the header
			// reads.
			string[] lines = File.ReadAllLines(fileName);
			Exam exam = new Exam();
			exam.FileName = Path.GetFullPath(fileName);
			// Invariant culture keeps '.' as the decimal point on any locale; ',' is a separator,
			// so it can never be a decimal mark here.
			exam.SampleRate = float.Parse(lines[0].Trim(), CultureInfo.InvariantCulture);
			exam.ChannelNames = lines[1].Split(s_separators, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 2; i < lines.Length; i++)
			{
				string[] values = lines[i].Split(s_separators, StringSplitOptions.RemoveEmptyEntries);
				// Blank lines are skipped; row length is not checked against the channel count,
				// and Play expects each row to match it.
				if (values.Length == 0)
					continue;
				float[] scan = new float[values.Length];
				for (int j = 0; j < values.Length; j++)
					scan[j] = float.Parse(values[j], CultureInfo.InvariantCulture);
				exam.Scans.Add(scan);
			}
			return exam;
		}
	}

	/// <summary>
	/// Does the host program's part for one analyzer: answers its callbacks and plays the exam into
	/// it, a second a time, when the analyzer asks for play.
	/// </summary>
	public class ExamHost : IRunAnalyzerEvents
	{
		private EegAnalyzer m_analyzer;
		private Exam m_exam;
		private int m_playEpochs = 0;
		private short m_playFeedMode = 0;
		private bool m_playRequested = false;
		private bool m_stopRequested = false;
		private int m_nextEvent = 0;

		public DateTime BeginDateTime = new DateTime(2026, 1, 1, 8, 0, 0);
		public bool[] ChannelsChecked;
		public uint Position = 0;
		public string Selections = "";
		public string ActionsList = "";
		public string EventsToFeed = "";
		public List<string> Events = new List<string>();
		public List<string> SetupLog = new List<string>();
		public TextWriter Log = TextWriter.Null;

		/// <summary>
		/// Subscribes to the analyzer's events by their names, as the host does through COM.
		/// </summary>
		public ExamHost(EegAnalyzer analyzer, Exam exam)
		{
			m_analyzer = analyzer;
			m_exam = exam;
			ChannelsChecked = new bool[exam.ChannelNames.Length];
			for (int i = 0; i < ChannelsChecked.Length; i++)
				ChannelsChecked[i] = true;
			foreach (MethodInfo method in typeof(IRunAnalyzerEvents).GetMethods())
			{
				// Each interface method needs an analyzer event of the same name and a matching
				// signature; otherwise GetEvent returns null or CreateDelegate throws.
				EventInfo ev = analyzer.GetType().GetEvent(method.Name);
				ev.AddEventHandler(analyzer, Delegate.CreateDelegate(ev.EventHandlerType, this, method));
			}
		}

		public ExamTechInfo TechInfo()
		{
			ExamTechInfo info = new ExamTechInfo();
			info.fileName = m_exam.FileName;
			info.sampleRate = m_exam.SampleRate;
			info.epochsPerSecond = 1;
			info.Nchan = m_exam.ChannelNames.Length;
			info.BeginDateTime = BeginDateTime;
			info.channels = new Channel[info.Nchan];
			for (int i = 0; i < info.Nchan; i++)
			{
				info.channels[i] = new Channel();
				info.channels[i].name = m_exam.ChannelNames[i];
				info.channels[i].sampleRate = m_exam.SampleRate;
			}
			// The array is shared, not copied, so later changes to ChannelsChecked show up in the
			// next TechInfo call.
			info.chChecked = ChannelsChecked;
			return info;
		}

		public void OnGetExamTechInfo(out string examTechInfoXmlString)
		{
			StringWriter writer = new StringWriter();
			new XmlSerializer(typeof(ExamTechInfo)).Serialize(writer, TechInfo());
			examTechInfoXmlString = writer.ToString();
		}

		public void OnGetExamPatientInfo(out string examPatientInfoXmlString)
		{
			examPatientInfoXmlString = "";
		}

		public void OnGetPatientInfo(out string patientInfoXmlString)
		{
			patientInfoXmlString = "";
		}

		public void OnStartPlay(int nEpoch, short feedMode)
		{
			Log.WriteLine("play: " + (nEpoch < 0 ? "to the end" : nEpoch + " epoch(s)") + ", " + (FeedModes)feedMode);
			m_playEpochs = nEpoch;
			m_playFeedMode = feedMode;
			m_playRequested = true;
		}

		public void OnStopPlay()
		{
			Log.WriteLine("stop play");
			m_stopRequested = true;
		}

		public void OnReadyForFeed()
		{
			if (m_playRequested)
				Play();
		}

		public void OnGotoScan(uint scan)
		{
			Position = scan;
		}

		public void OnGetPosition(out uint scan, out double timeMsec)
		{
			scan = Position;
			// Example: scan 500 at 250 Hz gives 2000 ms.
			timeMsec = Position * 1000.0 / m_exam.SampleRate;
		}

		public void OnSetEventsToFeed(string eventTypes)
		{
			EventsToFeed = eventTypes;
		}

		public void OnGiveFocusToClient()
		{
		}

		public void OnSetActionsList(string actions)
		{
			Log.WriteLine("actions: " + actions);
			ActionsList = actions;
		}

		public void OnEegEventDetected(string eventXml)
		{
			Log.WriteLine("event: " + eventXml);
			Events.Add(eventXml);
		}

		/// <summary>
		/// Deletes the stored events of the given ';'-separated types whose scan is in the range.
		/// </summary>
		public void OnEegEventsDelete(string eventTypes, uint scanFrom, uint scanTo)
		{
			Log.WriteLine("delete events: " + eventTypes);
			List<string> types = new List<string>(eventTypes.Split(';'));
			Events.RemoveAll(delegate(string xml)
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.LoadXml(xml);
				// Every stored event must have scan and type elements, or SelectSingleNode returns
				// null and the delete throws.
				ulong scan = ulong.Parse(doc.SelectSingleNode("//scan").InnerText);
				return types.Contains(doc.SelectSingleNode("//type").InnerText) && scan >= scanFrom && scan <= scanTo;
			});
		}

		public void OnGetNextEegEventReset(string eventTypes, uint scanFrom, uint scanTo)
		{
			// The reset ignores its filters, so OnGetNextEegEvent returns every stored event in
			// order, then "" once they run out.
			m_nextEvent = 0;
		}

		public void OnGetNextEegEvent(out string eventStringXml)
		{
			eventStringXml = m_nextEvent < Events.Count ? Events[m_nextEvent++] : "";
		}

		public void OnGetSelectionScans(out string selectionScansStr)
		{
			selectionScansStr = Selections;
		}

		public void OnSetSelectionScans(string selectionScansStr)
		{
			Selections = selectionScansStr;
		}

		public void OnSetupClient(string setupStr)
		{
			Log.WriteLine("setup: " + setupStr);
			SetupLog.Add(setupStr);
		}

		/// <summary>
		/// Starts the analyzer, then plays the requested epochs (one second each) from the
		/// position, or over the first selection in selections mode (nothing when there is none),
		/// and stops the analyzer.
		/// </summary>
		private void Play()
		{
			// The flags are cleared first, so a stop from an earlier play cannot cut this one
			// short and a later ReadyForFeed does not replay it.
			m_playRequested = false;
			m_stopRequested = false;
			// When StartAnalyzer returns 0, nothing is fed and StopAnalyzer is not called.
			if (m_analyzer.StartAnalyzer() == 0)
				return;
			// The rate is truncated, so 250.7 Hz feeds 250-scan epochs.
			uint rate = (uint)m_exam.SampleRate;
			uint end = (uint)m_exam.Scans.Count;
			if (m_playFeedMode == (short)FeedModes.selections)
			{
				// Only the first "from,to" pair is used; with none, end equals Position and the
				// loop never runs.
				string[] bounds = Selections.Split(';')[0].Split(',');
				if (bounds.Length < 2)
					end = Position;
				else
				{
					Position = uint.Parse(bounds[0]);
					end = Math.Min(end, uint.Parse(bounds[1]));
				}
			}
			if (m_playEpochs >= 0)
				end = Math.Min(end, Position + (uint)m_playEpochs * rate);
			int nchan = m_exam.ChannelNames.Length;
			// A stop request is seen only between chunks.
			while (Position < end && !m_stopRequested)
			{
				// The last chunk may be short: with end 1600 and Position 1500 it holds 100 scans.
				uint nScans = Math.Min(rate, end - Position);
				// Data is interleaved scan by scan: channel c of scan i sits at i * nchan + c.
				float[] data = new float[nScans * nchan];
				for (int i = 0; i < nScans; i++)
					m_exam.Scans[(int)Position + i].CopyTo(data, i * nchan);
				uint scan = Position;
				Position += nScans;
				m_analyzer.FeedData(data.Length, data, scan, scan / (double)rate);
			}
			m_analyzer.StopAnalyzer();
		}
	}
}
