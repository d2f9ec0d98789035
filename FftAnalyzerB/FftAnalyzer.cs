/*
 * A COM-visible FFT analyzer that plugs into the run-analyzer framework and computes spectra over
 * one scan range of an EEG exam. Calls on the IRunAnalyzerEvents interface are forwarded to the
 * matching public events, which the hosting client handles. OpenAnalyzer prepares the form, the
 * status bar and the settings. StartAnalyzer, when idle, builds the CsaDataMatrix. FeedData builds
 * a result on the first buffer of a run, pushes each buffer into the calculator, and finalizes the
 * result once the range is covered. m_startScan, m_endScan and m_startTime are shared by setup,
 * start and feed and decide where a run begins and ends.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using EegAnalyzersB;
using FenreLin.BData;

namespace FftAnalyzerB
{
	

	/// <summary>
	/// The class exposes no interface of its own (ClassInterfaceType.None). COM clients subscribe
	/// to IRunAnalyzerEvents as the source interface and create it through the ProgId.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true),
	Guid("EB6114DD-3169-4e11-85F3-411C4EC0F0C8"),
	ComSourceInterfaces("EegAnalyzersB.Interfaces.IRunAnalyzerEvents, EegAnalyzersB"),
	ProgId("FenreLin.Analyzers.FftAnalyzerB")]
	public class FftAnalyzer : EegAnalyzer, EegAnalyzersB.Interfaces.IRunAnalyzerEvents
	{
		/// <summary>
		/// The settings file is looked up in the executable's directory by both OpenAnalyzer and
		/// CloseAnalyzer.
		/// </summary>
		const string XML_FILE_NAME = "FftOptions.xml";

		/// <summary>
		/// Starts as defaults, but OpenAnalyzer replaces it with whatever LoadSettings returns.
		/// </summary>
		private FftSettings m_fftSettings = new FftSettings();
		private FftForm m_form;
		/// <summary>
		/// Null until StartAnalyzer runs in the IDLE state. FeedData, FreqSteps and FreqRangeHz all
		/// dereference it, so a run must be started before data is fed.
		/// </summary>
		private CsaDataMatrix m_csaDataMatrix;
		private Panel m_outputPanel;
		private uint m_currentFftScan;
		/// <summary>
		/// Holds the outcome of the check in OpenAnalyzer. When false, OpenAnalyzer returns 0
		/// before the form exists.
		/// </summary>
		private bool m_TrialStatusOK;
		/// <summary>
		/// An extra Fmin panel added to the run toolbar's status bar; StartAnalyzer rewrites its
		/// text.
		/// </summary>
		private StatusBarPanel statusBarPanelFmin;

		#region Delegates: events that client may implement

		public event EegAnalyzersB.Interfaces.OnGetExamTechInfoDelegate				OnGetExamTechInfo;
		public event EegAnalyzersB.Interfaces.OnGetExamPatientInfoDelegate			OnGetExamPatientInfo;
		public event EegAnalyzersB.Interfaces.OnGetPatientInfoDelegate				OnGetPatientInfo;
	
		public event EegAnalyzersB.Interfaces.OnStartPlayDelegate					OnStartPlay;
		public event EegAnalyzersB.Interfaces.OnStopPlayDelegate					OnStopPlay;
		public event EegAnalyzersB.Interfaces.OnReadyForFeedDelegate				OnReadyForFeed;

		public event EegAnalyzersB.Interfaces.OnGotoScanDelegate					OnGotoScan;
		public event EegAnalyzersB.Interfaces.OnGetPositionDelegate					OnGetPosition;
	
		public event EegAnalyzersB.Interfaces.OnSetEventsToFeedDelegate				OnSetEventsToFeed;
		public event EegAnalyzersB.Interfaces.OnGiveFocusToClientDelegate			OnGiveFocusToClient;
		public event EegAnalyzersB.Interfaces.OnSetActionsListDelegate				OnSetActionsList;
		public event EegAnalyzersB.Interfaces.OnEegEventDetectedDelegate			OnEegEventDetected;
		public event EegAnalyzersB.Interfaces.OnEegEventsDeleteDelegate				OnEegEventsDelete;
		public event EegAnalyzersB.Interfaces.OnGetNextEegEventResetDelegate		OnGetNextEegEventReset;
		public event EegAnalyzersB.Interfaces.OnGetNextEegEventDelegate				OnGetNextEegEvent;

		public event EegAnalyzersB.Interfaces.OnGetSelectionScansDelegate			OnGetSelectionScans;
		public event EegAnalyzersB.Interfaces.OnSetSelectionScansDelegate			OnSetSelectionScans;

		public event EegAnalyzersB.Interfaces.OnSetupClientDelegate					OnSetupClient;

		#endregion

		#region IRunAnalyzerEvents Members

		/// <summary>
		/// Each forwarder below first sets any out value to an empty string. A missing subscriber
		/// then yields "" rather than an unassigned value.
		/// </summary>
		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGetExamTechInfo(out string examTechInfoXmlString)
		{
			examTechInfoXmlString = "";

			if (OnGetExamTechInfo != null)
			{
				OnGetExamTechInfo(out examTechInfoXmlString); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGetExamPatientInfo(out string examPatientInfoXmlString)
		{
			examPatientInfoXmlString = "";

			if (OnGetExamPatientInfo != null)
			{
				OnGetExamPatientInfo(out examPatientInfoXmlString); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGetPatientInfo(out string patientInfoXmlString)
		{
			patientInfoXmlString = "";

			if (OnGetPatientInfo != null)
			{
				OnGetPatientInfo(out patientInfoXmlString); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnStartPlay(int nEpoch, short feedMode)
		{
			if (OnStartPlay != null)
			{
				OnStartPlay(nEpoch, feedMode); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnStopPlay()
		{
			if (OnStopPlay != null)
			{
				OnStopPlay(); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnReadyForFeed()
		{
			if (OnReadyForFeed != null)
			{
				OnReadyForFeed(); 
			}
		}

		/// <summary>
		/// Unlike most forwarders, navigation with no subscriber is reported in a message box
		/// instead of being silently ignored.
		/// </summary>
		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGotoScan(uint scan)
		{
			if (OnGotoScan != null)
			{
				OnGotoScan(scan);
				return;
			}

			MessageBox.Show("OnGotoScan == null", Name);
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGetPosition(out uint scan, out double timeMsec)
		{
			// These defaults are what callers see when no handler is attached.
			scan = MAXSCAN;
			timeMsec = Double.MaxValue;
			
			if (OnGetPosition != null)
			{
				OnGetPosition(out scan, out timeMsec);
				return;
			}

			MessageBox.Show("OnGetPosition == null", Name);
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnSetEventsToFeed(string eventTypes)
		{
			if (OnSetEventsToFeed != null)
			{
				OnSetEventsToFeed(eventTypes);
			}
		}
		
		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGiveFocusToClient()
		{
			if (OnGiveFocusToClient != null)
			{
				OnGiveFocusToClient(); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnSetActionsList(string actions)
		{
			if (OnSetActionsList != null)
			{
				OnSetActionsList(actions); 
			}
		}

		/// <summary>
		/// Is called when some eeg event is detected by EEG analyzer. 
		/// </summary>
		/// <param name="eventXml"> is an xml string that contains EegEvents array passed to analyzer.
		/// This must correspond with exam file this analyzer is analyzing. </param>
		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnEegEventDetected(string eventXml)
		{
			if (OnEegEventDetected != null)
			{
				OnEegEventDetected(eventXml); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnEegEventsDelete(string eventTypes, uint scanFrom, uint scanTo)
		{
			if (OnEegEventsDelete != null)
			{
				OnEegEventsDelete(eventTypes, scanFrom, scanTo); 
			}
		}
		
		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGetNextEegEventReset(string eventTypes, uint scanFrom, uint scanTo)
		{
			if (OnGetNextEegEventReset != null)
			{
				OnGetNextEegEventReset(eventTypes, scanFrom, scanTo); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGetNextEegEvent(out string eventStringXml)
		{
			eventStringXml = "";

			if (OnGetNextEegEvent != null)
			{
				OnGetNextEegEvent(out eventStringXml); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnGetSelectionScans(out string selectionScansStr)
		{
			selectionScansStr = "";
			if (OnGetSelectionScans != null)
			{
				OnGetSelectionScans(out selectionScansStr);
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnSetSelectionScans(string selectionScansStr)
		{
			if (OnSetSelectionScans != null)
			{
				OnSetSelectionScans(selectionScansStr); 
			}
		}

		void EegAnalyzersB.Interfaces.IRunAnalyzerEvents.OnSetupClient(string setupStr)
		{
			if (OnSetupClient != null)
			{
				OnSetupClient(setupStr); 
			}
		}

		#endregion // IRunAnalyzerEvents Members

		public FftSettings FftSettings
		{
			get { return m_fftSettings; }
			set { m_fftSettings = value; }
		}

		/// <summary>
		/// XmlIgnore keeps these runtime-only members out of any XML serialization of the analyzer.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public CsaDataMatrix CsaDataMatrix
		{
			get { return m_csaDataMatrix; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public float[] FreqSteps
		{
			// Throws NullReferenceException if read before StartAnalyzer has created the matrix.
			get { return m_csaDataMatrix.FreqSteps; }
		}
		[System.Xml.Serialization.XmlIgnore]
		public float FreqRangeHz
		{
			get { return m_csaDataMatrix.FreqRangeHz; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public uint CurrentFftScan
		{
			get { return m_currentFftScan; }
			set { m_currentFftScan = value; }
		}

		public FftAnalyzer()
		{
			Name = "FFT Analyzer";
			// Routes the base class's event calls through the explicit forwarders above, so they
			// reach this object's public events.
			m_iRunAnalyzerEvents = this;
		}

		public override int OpenAnalyzer(int hWnd, int mode)
		{
            TrialManager trialManager = new TrialManager(Name, "SOFTWARE\\CLASSES\\CLSID\\{212C2AE8-DC56-48f0-947D-86DE275ED1D1}", "SOFTWARE\\CLASSES\\CLSID\\{26782540-7981-4c0a-AD9B-49711B5FD4CC}", 37985.0, 60);
			// The constructor arguments are passed through unchanged. A failed check makes
			// OpenAnalyzer return 0 with no form or settings set up.
			m_TrialStatusOK = trialManager.CheckTrialStatus();

			if (!m_TrialStatusOK)
				return 0;

			// Exam info must be in place before LoadSettings, which reads m_examTechInfo.fileName
			// to default the results folder.
			if (OnGetExamTechInfo != null)
			{
				string examTechInfoXmlString;
				OnGetExamTechInfo(out examTechInfoXmlString);
				SetExamTechInfo(examTechInfoXmlString);
			}

			m_form = new FftForm(this);
			m_mainForm = m_form;
			m_form.Analyzer = this;			
			m_outputPanel = m_form.FftPanel;

			#region Modify RunToolbar

			// The panel is configured between BeginInit and EndInit, so its properties are applied
			// together.
			statusBarPanelFmin = new StatusBarPanel();
			statusBarPanelFmin.BeginInit();
			RunToolbar.StatusBar.Panels.Add(statusBarPanelFmin);
			statusBarPanelFmin.Alignment = HorizontalAlignment.Right;
			statusBarPanelFmin.AutoSize = StatusBarPanelAutoSize.None;
			statusBarPanelFmin.Text = "Fmin";
			statusBarPanelFmin.ToolTipText = "Minimum frequency";
			statusBarPanelFmin.Width = 68;
			statusBarPanelFmin.EndInit();
			// Shifting Left by the panel width and growing Width by the same amount keeps the
			// status bar's right edge fixed while it gains room for the 68-pixel panel.
			RunToolbar.StatusBar.Left -= statusBarPanelFmin.Width;
			RunToolbar.StatusBar.Width += statusBarPanelFmin.Width;

			#endregion

			string pathXml = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), XML_FILE_NAME);
			m_fftSettings = LoadSettings(pathXml);

			// Registers two actions with the client. SetAction later receives strings of this
			// "type,scope" form.
			if (OnSetActionsList != null)
				OnSetActionsList("Run FFT,WholeExam;Selections,WholeExam");

			return base.OpenAnalyzer (hWnd, mode);
		}

		/// <summary>
		/// Settings are written back to the same file LoadSettings read, so dialog changes persist
		/// between sessions.
		/// </summary>
		public override void CloseAnalyzer()
		{
			string pathXml = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), XML_FILE_NAME);
			SaveSettings(pathXml);

			base.CloseAnalyzer();
		}

		/// <summary>
		/// FeedData should be called by client analyzer, iff the client analyzer is running.
		/// </summary>
		/// <param name="numberOfArrayElements">Number of array elements. 
		/// This is determined by number_of_channels x number_of_processed_scans.</param>
		/// <param name="dataArray">A float array that contains succesive channel data.</param>
		/// <param name="examScanNumber">A starting scan number of processed buffer.</param>
		/// <param name="timeSec">A starting time of processed buffer (s).</param>
		/// <returns></returns>
		public override int FeedData(int numberOfArrayElements, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] float[] dataArray, uint examScanNumber, double timeSec)
		{
			// The buffer interleaves all channels, so the scan count is elements divided by
			// channel count. For example, 2560 elements over 20 channels gives 128 scans. Integer
			// division drops any partial scan.
			uint nScans = (uint) (numberOfArrayElements / m_examTechInfo.Nchan);
            // Only the first calculator is used. If it is not an FftCalculator, the buffer is
            // refused with 0.
            FftCalculator fft = m_form.CalculatorsContainer.Calculators[0] as FftCalculator;
			if (fft == null)
				return 0;

			// MinValue marks the first buffer of a run. That buffer sets the scan range and
			// creates a fresh result.
			if (m_startTime == DateTime.MinValue)
			{
				List<uint> starts, ends;
				// With no selection there is nowhere to take the range from, so this buffer is
				// refused and m_startTime stays MinValue for the next one.
				if(ParseSelections(out starts, out ends) == 0)
					return 0;
				// The run's start time is the exam's begin time plus the buffer's offset in
				// seconds. It is used later in the result title.
				m_startTime = m_examTechInfo.BeginDateTime.AddSeconds(timeSec);

				// Only the first selection defines the range, even when more are returned.
				m_startScan = starts[0];
				m_endScan = ends[0];
									
				DataChannelInfo[] chInfos = m_dataSource.ChannelInfos;
				
				// count selected channels
				int nSelectedChannels = 0;
				foreach (DataChannelInfo chi in chInfos)
					if (chi.Selected)
						nSelectedChannels++;
				// With no channel selected, every channel takes part.
				if (nSelectedChannels == 0)  
					nSelectedChannels = chInfos.Length;
				
				// A real FFT of N points gives N/2+1 frequency bins. For example, N=512 gives 257.
				int nCalcFreq = m_csaDataMatrix.NumberOfPointsInFFT / 2 + 1;
				// Expressed as bins per hertz. For example, 257 bins over 128 Hz gives about
				// 2.008, which becomes the result channels' sample rate.
				double sampleRateCalc = (double)nCalcFreq / m_csaDataMatrix.FreqRangeHz;
				DataChannelInfo[] calcChannelInfo = new DataChannelInfo[nSelectedChannels];
				
				// set result channels as selected eeg channels
				for (int i = 0, j = 0; i < chInfos.Length; i++)
				{	
					// The second condition includes every channel in the fallback case where none
					// was selected. It is also true when all channels are selected.
					if (chInfos[i].Selected || nSelectedChannels == chInfos.Length)
					{
						DataChannelInfo chInfo = chInfos[i];
						DataChannelInfo cInfo = new DataChannelInfo(chInfo.Name, sampleRateCalc, typeof(float));
                        cInfo.Units = "Hz"; 
						calcChannelInfo[j++] = cInfo;
					}
				}

				// The result's vertical draw range runs from 0 to the configured Ymax.
				CalcResultDrawSettings drawSettings = new CalcResultDrawSettings(0, FftSettings.Ymax);
				fft.CreateResult(nCalcFreq, sampleRateCalc, calcChannelInfo, m_startTime, drawSettings); 
			}

			// The position is reported as the scan just after this buffer.
			CurrentScan = examScanNumber + nScans;
			m_state = RunAnalyzerState.PLAY;

			fft.FeedData(dataArray, nScans);
			// The same buffer goes to both the FFT calculator and the EEG display buffer.
			m_eegBuffer.AddData(dataArray, (int)nScans);
			m_scansAnalyzed += nScans;

			if (m_form.EegControl != null)
				m_form.EegControl.DrawEeg();

			// The result is finalized only when the analyzed count equals the range length
			// exactly. For example, start 1000 and end 3560 is completed by twenty 128-scan
			// buffers.
			if (m_scansAnalyzed == m_endScan - m_startScan)
			{
				uint scan;
				double timeMsec;
                fft.Calculate();
                // The client's current position supplies the end time shown in the title.
                OnGetPosition(out scan, out timeMsec);
				string fileName = Path.GetFileNameWithoutExtension(m_examTechInfo.fileName);
				// The title reads calculator title, exam file name without extension, start time,
				// and end time. The end time is the exam begin time plus the position in
				// milliseconds.
				fft.CurrentResult.Title = fft.Title + " - " + fileName + " - " + m_startTime.ToLongTimeString() + " - " + m_examTechInfo.BeginDateTime.AddMilliseconds(timeMsec).ToLongTimeString();
				fft.AddCurrentResultToListViewAndDraw();
				// Resetting to MinValue makes the next buffer start a new result.
				m_startTime = DateTime.MinValue;
			}
			return 1;
		}

		/// <summary>
		/// This function connect analyzer to dataSource and enable feeding data to analyzer. 
		/// Every time when client calls StartAnalyzer all buffered data is being cleared.
		/// </summary>
		/// <returns></returns>
		public override int StartAnalyzer()
		{
			// In COMMON mode with a known start, the data source is moved to the window start. The
			// end is set one epoch later, so 4 s at 256 Hz gives 1024 scans.
			if(m_startScan != MAXSCAN && AnalyzerMode == RunAnalyzerMode.COMMON) 
			{
			// set data source scan to start of eeg data window
				OnGotoScan(m_startScan); 
				m_endScan = m_startScan + (uint) (FftSettings.EpochLengthSec * m_examTechInfo.sampleRate);
			}
						
			if (RunAnalyzerState == RunAnalyzerState.IDLE)
			{
				// tell client to set mode to 'Selections'. A step before any run has no range, so it
				// selects nothing and keeps the epoch length.
				if (m_startScan != MAXSCAN)
				{
					OnSetSelectionScans(m_startScan + "," + m_endScan + ";");

					// The epoch length is recomputed from the range and truncated to whole
					// seconds. For example, 700 scans at 256 Hz give 2.73, stored as 2.
					FftSettings.EpochLengthSec = (int)((m_endScan - m_startScan) / m_examTechInfo.sampleRate);
				}

				if (m_form.EegControl != null)
					m_form.EegControl.Reset(m_eegBuffer);

				// create EegDataInfo struct for EegDataInfo information
				Exception exception = null;
				// Only used to look up each channel's original sample rate by name below.
				EegDataInfo eegDataInfo = EegDataInfo.GetEegDataInfoFromExamFile(m_examTechInfo.fileName, ref exception);
				DataChannelInfo[] channelInfos = new DataChannelInfo[m_examTechInfo.channels.Length];

				for (short i = 0; i < m_examTechInfo.channels.Length; i++)
				{
					Channel ch = m_examTechInfo.channels[i];
					DataChannelInfo dci = new DataChannelInfo(ch.name, ch.sampleRate, "uV", ch.uvPerBit, typeof(float));
					// A channel is selected when its chChecked entry is true.
					dci.Selected = m_examTechInfo.chChecked[i];
					// Channels not found in the exam file keep the sample rate from the exam info
					// alone.
					int index = eegDataInfo.GetChannelIndexByName(ch.name);
					if (index != -1)
					{
						dci.SampleRateOriginal = eegDataInfo.GetSampleRateForChannel(index);
					}
					channelInfos[i] = dci;
				}

                // The matrix is rebuilt on every idle start from the current settings, so option
                // changes take effect on the next run.
                m_csaDataMatrix = new CsaDataMatrix("EEGdata", "sec", FftSettings.EpochLengthSec, channelInfos, m_examTechInfo, FftSettings.NumberOfPointsInFFT, FftSettings.EpochLengthSec, FftSettings.FreqRangeHz, FftSettings.AverageWhenResampling);

				// Shows the lowest resolvable frequency, 2·range/N. For example, 128 Hz with N=512
				// gives 0.5 Hz, shown as "Fmin: 0.5000 Hz".
				double fMin = 2.0 * m_csaDataMatrix.FreqRangeHz / m_csaDataMatrix.NumberOfPointsInFFT;
				statusBarPanelFmin.Text = "Fmin: " + fMin.ToString("#0.0000") + " Hz";

				m_runToolbar.StatusBar.Invalidate();
			}

			int status = base.StartAnalyzer();
			
			// Any nonzero base status is reported as 1.
			if (status ==  0)
				return 0;

			return 1;
		}

		public override int StopAnalyzer()
		{
			return base.StopAnalyzer ();
		}

		#region Form and Tool Bar

		/// <summary>
		/// Play does not stream freely: it first fixes the scan range from the selection or the
		/// current position, then plays it.
		/// </summary>
		public override void StartPlayClick()
		{
			CalculateFFT();
		}

		/// <summary>
		/// F9 steps and F10 toggles between play and stop. Any other key returns 0 to signal it was
		/// not handled.
		/// </summary>
		public override int ProcessHotKey(string hotKeyString)
		{
			if (hotKeyString.CompareTo("F9") == 0)
			{
				StepClick();
			}
			else if (hotKeyString.CompareTo("F10") == 0)
			{
				if (RunAnalyzerState == RunAnalyzerState.PLAY)
				{
					StopPlayClick();
				}
				else
				{
					StartPlayClick();
				}
			}
			else
			{
				return 0;
			}
			return 1;
		}

		public override int SetAction(string actionStr)
		{
			// The action type is the text before the first comma, so "Run FFT,WholeExam" gives
			// "Run FFT". A string with no comma makes Substring throw. Unknown types are ignored
			// but still return 1.
			string type = actionStr.Substring(0, actionStr.IndexOf(","));

			if (type.CompareTo("Run FFT") == 0)
			{
				RunClick();
			}
			return 1;
		}

		public override void HelpClick()
		{
			// Opens the help document from the application directory in WordPad, with the path
			// quoted so spaces survive.
			WinApi.StartProcess("wordpad.exe", "\"" + GetApplicationDirectory() + "FFThelp.rtf\"", false);
		}

		#endregion

		#region Settings

		/// <summary>
		/// Three outcomes are possible: no file gives defaults, a file that fails to deserialize
		/// gives defaults after a message, and otherwise the stored settings are returned. In every
		/// case an empty results folder becomes the exam file's directory.
		/// </summary>
		public FftSettings LoadSettings(string fileNameXml)
		{
			FftSettings settings = new FftSettings();
			// With no file, defaults are returned, with SaveResultsFolder set to the exam file's
			// directory.
			if (!File.Exists(fileNameXml))
			{
				settings.SaveResultsFolder = Path.GetDirectoryName(m_examTechInfo.fileName);
				return settings;
			}

			// Opening the reader is outside the try, so only deserialization errors are caught
			// here.
			StreamReader reader = new StreamReader(fileNameXml);

			try
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof (FftSettings));
				settings = (FftSettings) serializer.Deserialize(reader);
			}
			catch(Exception ex)
			{
				string strMessage = "Cannot deserialize existing FftOptions.xml and will create new one.\n\n" +
					"Message: " + ex.Message + "\n" + 
					"Exception: " + (ex.InnerException != null ? ex.InnerException.Message : "") + "\n" +
					"Source: " + ex.Source + "\n" + 
					"Stack trace:\n" + (ex.StackTrace != null ? ex.StackTrace : "");
				MessageBox.Show(strMessage, "Load FFT settings");
				settings = new FftSettings();
			}
			finally
			{
				// The reader is closed whether or not deserialization succeeded.
				reader.Close();
			}

			// we set SaveResultsFolder to the exam file's directory for the 1st time
			if (settings.SaveResultsFolder == "")
			{
				settings.SaveResultsFolder = Path.GetDirectoryName(m_examTechInfo.fileName);
			}

			return settings;
		}

		/// <summary>
		/// Errors are shown in a message box and not thrown, so closing the analyzer continues even
		/// if saving fails.
		/// </summary>
		public void SaveSettings(string fileNameXml)
		{
			StreamWriter writer = null;
			try
			{
				writer = new StreamWriter(fileNameXml);
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof (FftSettings));
				serializer.Serialize(writer, m_fftSettings);
			}
			catch(Exception ex)
			{
				string strMessage = "Cannot serialize FftOptions.xml\n\n" +
					"Message: " + ex.Message + "\n" +
					"Exception: " + (ex.InnerException != null ? ex.InnerException.Message : "") + "\n" +
					"Source: " + ex.Source + "\n" +
					"Stack trace:\n" + (ex.StackTrace != null ? ex.StackTrace : "") + "\n";
					
				MessageBox.Show(strMessage, "Save FFT settings");							
			}
			if(writer != null)
				writer.Close();
		}
			
		#endregion

		public override void SetupClick()
		{
			List<uint> starts, ends;
			// An existing selection overrides the epoch length before the dialog opens, so the
			// dialog shows the selected range's whole-second length.
			if(ParseSelections(out starts, out ends) > 0)
			{
				m_startScan = starts[0];
				m_endScan = ends[0];
				FftSettings.EpochLengthSec = (int)((m_endScan - m_startScan) / m_examTechInfo.sampleRate);
			}

			FftOptions options = new FftOptions(this);

			OptionsDialog dlg = new OptionsDialog(this, RunAnalyzerState, OptionsDialogMode.WINDOWS);

			OptionsNode rootNode = new OptionsNode(options);
			dlg.AddLeafNode(rootNode);

			dlg.ShowDialog(m_form);
			// Changes are applied only on OK. Results then go to an FftAnalysis subfolder of the
			// results folder, with any trailing backslash trimmed first.
			if (dlg.DialogResult == DialogResult.OK)
			{
				dlg.Apply();
				m_form.CalculatorsContainer.Directory = m_fftSettings.SaveResultsFolder.TrimEnd('\\') + "\\FftAnalysis";
			}			
			dlg.Dispose();
			options.Dispose();
		}
		

		#region AnalyzerFunctions

		private void CalculateFFT()
		{
			List<uint> starts, ends;
			// With no selection, the window starts at the current position and lasts one epoch. It
			// is published back to the client as the selection, in the "start,end;" format.
			if(ParseSelections(out starts, out ends) == 0)
			{
				double timeMsec;
				IRunAnalyzerEvents.OnGetPosition(out m_startScan, out timeMsec);
				m_endScan = m_startScan + (uint)(FftSettings.EpochLengthSec * m_examTechInfo.sampleRate);
				OnSetSelectionScans(m_startScan + "," + m_endScan + ";");
			}
			else
			{
				m_startScan = starts[0];
				m_endScan = ends[0];
			}
			// The data source is positioned at the window start before playback, so FeedData's
			// first buffer begins there.
			IRunAnalyzerEvents.OnGotoScan(m_startScan);
			StartPlay();
		}

		private void StartPlay()
		{
			PlayEeg(-1, 1, true);
		}

		#endregion
	}
}
