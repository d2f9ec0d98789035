using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EegAnalyzersB.Interfaces;
using FenreLin.BData;

namespace EegAnalyzersB
{
	/// <summary>
	/// Base class of the analyzer plug-ins. The host opens the analyzer, plays the exam into it
	/// (StartAnalyzer, FeedData, StopAnalyzer) and receives its callbacks through
	/// IRunAnalyzerEvents.
	/// </summary>
	[ComVisible(false)]
	public class EegAnalyzer
	{
		/// <summary>
		/// No scan: the position is not known.
		/// </summary>
		public const uint MAXSCAN = uint.MaxValue;

		protected IRunAnalyzerEvents m_iRunAnalyzerEvents = null;
		protected Form m_mainForm = null;
		protected Panel m_screenEegPanel = null;
		protected ExamTechInfo m_examTechInfo = null;
		protected ExamDataSource m_dataSource = null;
		protected DataProcessor m_node = null;
		protected DataBufferT m_eegBuffer = null;
		protected RunToolbar m_runToolbar = null;
		protected RunAnalyzerState m_state = RunAnalyzerState.Stopped;
		protected uint m_scansAnalyzed = 0;
		protected uint m_startScan = MAXSCAN;
		protected uint m_endScan = MAXSCAN;
		protected DateTime m_startTime = DateTime.MinValue;
		protected double m_speed = 0;
		protected string m_eventTypesToFeed = "";
		protected double m_eegBufferSizeInSec = 10;

		private string m_name = "";
		private RunAnalyzerMode m_analyzerMode = RunAnalyzerMode.Analysis;
		private uint m_currentScan = MAXSCAN;
		private uint m_nextFeedScan = MAXSCAN;
		private ExamComponent m_examComponent = null;

		public event EventGeneratedHandler OnEventGenerated;

		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public IRunAnalyzerEvents IRunAnalyzerEvents
		{
			get { return m_iRunAnalyzerEvents; }
		}

		public ExamTechInfo ExamTechInfo
		{
			get { return m_examTechInfo; }
		}

		public ExamComponent ExamComponent
		{
			get { return m_examComponent; }
			set { m_examComponent = value; }
		}

		public RunAnalyzerState RunAnalyzerState
		{
			get { return m_state; }
			set { m_state = value; }
		}

		public RunAnalyzerMode AnalyzerMode
		{
			get { return m_analyzerMode; }
		}

		/// <summary>
		/// The exam scan just past the last data fed, or MAXSCAN before any feed.
		/// </summary>
		public uint CurrentScan
		{
			get { return m_currentScan; }
			set { m_currentScan = value; }
		}

		public double Speed
		{
			get { return m_speed; }
		}

		public RunToolbar RunToolbar
		{
			get { return m_runToolbar; }
			set { m_runToolbar = value; }
		}

		public ExamDataSource DataSource
		{
			get { return m_dataSource; }
		}

		public INode Node
		{
			get { return m_node; }
		}

		public double EegSampleRate
		{
			get { return m_examTechInfo.sampleRate; }
		}

		public double EegBufferSizeInSec
		{
			get { return m_eegBufferSizeInSec; }
		}

		/// <summary>
		/// The folder of the analyzer assemblies, with a trailing separator.
		/// </summary>
		public static string GetApplicationDirectory()
		{
			return Path.GetDirectoryName(typeof(EegAnalyzer).Assembly.Location) + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// The 10-20 electrodes a channel name refers to: "Fp1-F3" gives Fp1 and F3, "C3-A1" and
		/// "C3" give C3 alone. A part that is no scalp electrode gives "".
		/// </summary>
		public static void ChannelNameToElectrodeNames(string channelName, ref string label, ref string referentialLabel)
		{
			string[] parts = channelName.Split('-');
			label = HeadControl.ElectrodeName(parts[0]);
			referentialLabel = parts.Length > 1 ? HeadControl.ElectrodeName(parts[1]) : "";
		}

		/// <summary>
		/// Shows the analyzer's form inside the host window given by hWnd, or as its own window when
		/// the handle is no window of this program.
		/// </summary>
		public virtual int OpenAnalyzer(int hWnd, int mode)
		{
			m_analyzerMode = (RunAnalyzerMode)mode;
			Control hostWindow = Control.FromHandle(new IntPtr(hWnd));
			if (hostWindow != null)
			{
				m_mainForm.TopLevel = false;
				m_mainForm.Dock = DockStyle.Fill;
				hostWindow.Controls.Add(m_mainForm);
			}
			m_mainForm.Show();
			return 1;
		}

		public virtual void CloseAnalyzer()
		{
			if (m_mainForm == null)
				return;
			m_mainForm.Close();
			m_mainForm.Dispose();
			m_mainForm = null;
		}

		/// <summary>
		/// Takes the host's tech info XML and builds the data source of the exam from it. Returns 1
		/// when accepted, 0 otherwise.
		/// </summary>
		public int SetExamTechInfo(string examTechInfoXml)
		{
			ExamTechInfo examTechInfo = ExamTechInfo.DeserializeXml(examTechInfoXml);
			if (examTechInfo == null)
				return 0;
			m_examTechInfo = examTechInfo;
			DataChannelInfo[] channelInfos = new DataChannelInfo[examTechInfo.channels.Length];
			for (int i = 0; i < channelInfos.Length; i++)
			{
				Channel ch = examTechInfo.channels[i];
				channelInfos[i] = new DataChannelInfo(ch.name, ch.sampleRate, "uV", ch.uvPerBit, typeof(float));
				channelInfos[i].Selected = i < examTechInfo.chChecked.Length && examTechInfo.chChecked[i];
			}
			m_dataSource = new ExamDataSource(new DataClock(), channelInfos);
			uint bufferSize;
			double sampleRate;
			SetupDataSourceClock(out bufferSize, out sampleRate);
			m_eegBuffer = new DataBufferT(m_eegBufferSizeInSec);
			m_eegBuffer.Clock = m_dataSource.Clock;
			for (int i = 0; i < channelInfos.Length; i++)
				m_eegBuffer.AddDataChannel(new DataChannel(bufferSize, i, channelInfos[i]));
			return 1;
		}

		/// <summary>
		/// Sets the data source clock from the tech info: scan 0 at the exam start.
		/// </summary>
		protected void SetupDataSourceClock(out uint bufferSize, out double sampleRate)
		{
			sampleRate = m_examTechInfo.sampleRate;
			bufferSize = (uint)Math.Ceiling(m_eegBufferSizeInSec * sampleRate);
			m_dataSource.Clock.StartDateTime = m_examTechInfo.BeginDateTime;
			m_dataSource.Clock.MasterSampleRate = sampleRate;
			m_dataSource.Clock.CurrentScan = 0;
		}

		/// <summary>
		/// Connects the analyzer to the data source and enables feeding; buffered data is cleared.
		/// </summary>
		public virtual int StartAnalyzer()
		{
			if (m_dataSource == null)
				return 0;
			m_scansAnalyzed = 0;
			m_nextFeedScan = MAXSCAN;
			m_eegBuffer.Reset();
			if (m_node != null)
			{
				m_node.StopRequested -= Node_StopRequested;
				m_node.StopRequested += Node_StopRequested;
			}
			if (m_eventTypesToFeed != "")
				m_iRunAnalyzerEvents.OnSetEventsToFeed(m_eventTypesToFeed);
			SetRunState(RunAnalyzerState.Running);
			return 1;
		}

		public virtual int StopAnalyzer()
		{
			SetRunState(RunAnalyzerState.Stopped);
			return 1;
		}

		private void SetRunState(RunAnalyzerState state)
		{
			m_state = state;
			if (m_runToolbar != null)
				m_runToolbar.SetRunState(state);
		}

		private void Node_StopRequested(object sender, EventArgs e)
		{
			StopPlayClick();
		}

		/// <summary>
		/// Takes numberOfArrayElements samples, interleaved per channel, that start at exam scan
		/// scanNumber, and passes them to the node. Data that does not follow the last feed starts
		/// the node's processing anew at its scan.
		/// </summary>
		public virtual int FeedData(int numberOfArrayElements, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] float[] dataArray,
			uint scanNumber, double timeMsec)
		{
			if (m_state != RunAnalyzerState.Running || m_node == null)
				return 0;
			uint nScans = (uint)(numberOfArrayElements / m_dataSource.ChannelInfos.Length);
			if (scanNumber != m_nextFeedScan)
				m_node.StartProcessing(m_dataSource.Clock.GetDateTime(scanNumber));
			m_nextFeedScan = scanNumber + nScans;
			m_dataSource.Clock.CurrentScan = m_nextFeedScan;
			CurrentScan = m_nextFeedScan;
			m_node.ProcessData(dataArray, nScans);
			m_scansAnalyzed += nScans;
			DrawStep();
			return 1;
		}

		/// <summary>
		/// Seconds of EEG analyzed per second of processing, counted from m_startScan and
		/// m_startTime.
		/// </summary>
		public double GetSpeed(uint scansAnalyzed)
		{
			double seconds = (DateTime.Now - m_startTime).TotalSeconds;
			if (seconds <= 0)
				return m_speed;
			return (scansAnalyzed - m_startScan) / (double)m_examTechInfo.sampleRate / seconds;
		}

		/// <summary>
		/// Asks the host to play nEpoch epochs (-1: to the end) in the given FeedModes; with
		/// readyForFeed the host is told that feeding may begin.
		/// </summary>
		public void PlayEeg(int nEpoch, short feedMode, bool readyForFeed)
		{
			m_iRunAnalyzerEvents.OnStartPlay(nEpoch, feedMode);
			if (readyForFeed)
				m_iRunAnalyzerEvents.OnReadyForFeed();
		}

		/// <summary>
		/// Reads the host's selections, "from,to;" each. Returns their number.
		/// </summary>
		public int ParseSelections(out List<uint> froms, out List<uint> tos)
		{
			froms = new List<uint>();
			tos = new List<uint>();
			string selections;
			m_iRunAnalyzerEvents.OnGetSelectionScans(out selections);
			foreach (string selection in (selections ?? "").Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] bounds = selection.Split(',');
				uint from, to;
				if (bounds.Length == 2 && uint.TryParse(bounds[0].Trim(), out from) && uint.TryParse(bounds[1].Trim(), out to))
				{
					froms.Add(from);
					tos.Add(to);
				}
			}
			return froms.Count;
		}

		public string GetAnalyzerName()
		{
			return Name;
		}

		public void GiveFocusToClient()
		{
			m_iRunAnalyzerEvents.OnGiveFocusToClient();
		}

		public void StopPlayClick()
		{
			m_iRunAnalyzerEvents.OnStopPlay();
		}

		public void RunClick()
		{
			StartPlayClick();
		}

		public virtual void StartPlayClick()
		{
			PlayEeg(-1, (short)FeedModes.all, true);
		}

		public virtual void StepClick()
		{
			PlayEeg(m_examTechInfo.epochsPerSecond, (short)FeedModes.all, true);
		}

		public virtual void ResetClick()
		{
			ResetAnalyzer();
		}

		public virtual void ResetAnalyzer()
		{
			m_scansAnalyzed = 0;
			m_speed = 0;
			m_nextFeedScan = MAXSCAN;
			m_currentScan = MAXSCAN;
			if (m_eegBuffer != null)
				m_eegBuffer.Reset();
		}

		public virtual void SetupClick()
		{
		}

		public virtual void HelpClick()
		{
		}

		/// <summary>
		/// Returns 1 when the key was handled, 0 to leave it to the host.
		/// </summary>
		public virtual int ProcessHotKey(string hotKeyString)
		{
			return 0;
		}

		public virtual int SetAction(string actionStr)
		{
			return 0;
		}

		/// <summary>
		/// Called after each block of data to update the analyzer's display.
		/// </summary>
		public virtual void DrawStep()
		{
		}

		public virtual void ScreenEegSizeChanged(Panel panel)
		{
		}
	}
}
