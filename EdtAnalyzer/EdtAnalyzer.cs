/*
 * Runs an EEG spike and seizure detector as a COM-visible analyzer plug-in that the host drives
 * through the EegAnalyzer base class and that talks back to the host through IRunAnalyzerEvents.
 * OpenAnalyzer loads the settings profiles, builds the form and an ExamComponent whose EdtFilter
 * holds the per-channel detection state. Start, step, stop and reset calls then move the run
 * through Whole, Step and WholeSelections play modes, where WholeSelections plays a selected
 * stretch to calculate a custom background. SetupClick edits a cloned EdtSettings through an
 * OptionsDialog, and the IOptionsProfiles methods act only on that clone until OK swaps it in and
 * saves it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using EegAnalyzersB;
using EegAnalyzersB.Interfaces;
using EegControls;
using FenreLin.BData;
using PulseGenPluginB;

namespace EdtAnalyzer
{
	/// <summary>
	/// Exposed to COM under the listed ProgId and Guid, with IRunAnalyzerEvents as the event
	/// source; ClassInterfaceType.None means COM clients see only the interfaces the class
	/// implements.
	/// </summary>
	[ComVisible(true)]
	[ComSourceInterfaces("EegAnalyzersB.Interfaces.IRunAnalyzerEvents, EegAnalyzersB")]
	[ClassInterface(ClassInterfaceType.None)] 
	[ProgId("FenreLin.Analyzers.EdtAnalyzerB")]
	[Guid("F0A077A0-8F9E-41b6-B01A-531B2B4BC334")]
	public class EdtAnalyzer : EegAnalyzer, IRunAnalyzerEvents, IOptionsProfiles
	{
		/// <summary>
		/// One event per IRunAnalyzerEvents callback; the host's event sinks attach here, and the
		/// explicit interface methods below raise them.
		/// </summary>
		public event OnGetExamTechInfoDelegate OnGetExamTechInfo;
		public event OnGetExamPatientInfoDelegate OnGetExamPatientInfo;
		public event OnGetPatientInfoDelegate OnGetPatientInfo;
		public event OnStartPlayDelegate OnStartPlay;
		public event OnStopPlayDelegate OnStopPlay;
		public event OnReadyForFeedDelegate OnReadyForFeed;
		public event OnGotoScanDelegate OnGotoScan;
		public event OnGetPositionDelegate OnGetPosition;
		public event OnSetEventsToFeedDelegate OnSetEventsToFeed;
		public event OnGiveFocusToClientDelegate OnGiveFocusToClient;
		public event OnSetActionsListDelegate OnSetActionsList;
		public event OnEegEventDetectedDelegate OnEegEventDetected;
		public event OnEegEventsDeleteDelegate OnEegEventsDelete;
		public event OnGetNextEegEventResetDelegate OnGetNextEegEventReset;
		public event OnGetNextEegEventDelegate OnGetNextEegEvent;
		public event OnGetSelectionScansDelegate OnGetSelectionScans;
		public event OnSetSelectionScansDelegate OnSetSelectionScans;
		public event OnSetupClientDelegate OnSetupClient;

		/// <summary>
		/// Each explicit IRunAnalyzerEvents method forwards to the same-named event when it has
		/// subscribers. Out strings are preset to "" first, so a caller gets an empty string when
		/// nobody listens.
		/// </summary>
		void IRunAnalyzerEvents.OnGetExamTechInfo(out string examTechInfoXmlString)
		{
			examTechInfoXmlString = "";
			if (OnGetExamTechInfo != null)
				OnGetExamTechInfo(out examTechInfoXmlString);
		}

		void IRunAnalyzerEvents.OnGetExamPatientInfo(out string examPatientInfoXmlString)
		{
			examPatientInfoXmlString = "";
			if (OnGetExamPatientInfo != null)
				OnGetExamPatientInfo(out examPatientInfoXmlString);
		}

		void IRunAnalyzerEvents.OnGetPatientInfo(out string patientInfoXmlString)
		{
			patientInfoXmlString = "";
			if (OnGetPatientInfo != null)
				OnGetPatientInfo(out patientInfoXmlString);
		}

		void IRunAnalyzerEvents.OnStartPlay(int nEpoch, short feedMode)
		{
			if (OnStartPlay != null)
				OnStartPlay(nEpoch, feedMode);
		}

		void IRunAnalyzerEvents.OnStopPlay()
		{
			if (OnStopPlay != null)
				OnStopPlay();
		}

		void IRunAnalyzerEvents.OnReadyForFeed()
		{
			if (OnReadyForFeed != null)
				OnReadyForFeed();
		}

		/// <summary>
		/// With no subscriber the jump cannot happen, so a message box is shown instead of failing
		/// silently.
		/// </summary>
		void IRunAnalyzerEvents.OnGotoScan(uint scan)
		{
			if (OnGotoScan != null)
			{
				OnGotoScan(scan);
			}
			else 
				MessageBox.Show("OnGotoScan == null",ProductName);
		}

		/// <summary>
		/// Defaults are MAXSCAN and double.MaxValue, so with no subscriber the caller sees "no
		/// position" rather than scan 0.
		/// </summary>
		void IRunAnalyzerEvents.OnGetPosition(out uint scan, out double timeMsec)
		{
			scan = MAXSCAN;
			timeMsec = double.MaxValue;
			if (OnGetPosition != null)
			{
				OnGetPosition(out scan, out timeMsec);
			}
			else 
				MessageBox.Show("OnGetScanPosition == null",ProductName);
		}


		void IRunAnalyzerEvents.OnSetEventsToFeed(string eventTypes)
		{

			if (OnSetEventsToFeed != null)
				OnSetEventsToFeed(eventTypes);
		}

		void IRunAnalyzerEvents.OnGiveFocusToClient()
		{
			if (OnGiveFocusToClient != null)
				OnGiveFocusToClient();
		}

		void IRunAnalyzerEvents.OnSetActionsList(string actions)
		{
			if (OnSetActionsList != null)
				OnSetActionsList(actions);
		}

		void IRunAnalyzerEvents.OnEegEventDetected(string eventXml)
		{
			if (OnEegEventDetected != null)
				OnEegEventDetected(eventXml);
		}

		void IRunAnalyzerEvents.OnEegEventsDelete(string eventTypes, uint scanFrom,
			uint scanTo)
		{
			if (OnEegEventsDelete != null)
				OnEegEventsDelete(eventTypes,scanFrom,scanTo);
		}

		void IRunAnalyzerEvents.OnGetNextEegEventReset(string eventTypes, uint scanFrom,
			uint scanTo)
		{
			if (OnGetNextEegEventReset != null)
				OnGetNextEegEventReset(eventTypes,scanFrom,scanTo);
		}

		void IRunAnalyzerEvents.OnGetNextEegEvent(out string eventStringXml)
		{
			eventStringXml = "";
			if (OnGetNextEegEvent != null)
				OnGetNextEegEvent(out eventStringXml);
		}

		void IRunAnalyzerEvents.OnGetSelectionScans(out string selectionScansStr)
		{
			selectionScansStr = "";
			if (OnGetSelectionScans != null)
				OnGetSelectionScans(out selectionScansStr);
		}

		void IRunAnalyzerEvents.OnSetSelectionScans(string selectionScansStr)
		{
			if (OnSetSelectionScans != null)
				OnSetSelectionScans(selectionScansStr);
		}

		void IRunAnalyzerEvents.OnSetupClient(string setupStr)
		{
			if (OnSetupClient != null)
				OnSetupClient(setupStr);
		}

		/// <summary>
		/// Read from the EdtFilter, so this is valid only after CreateExamComponent has installed
		/// it.
		/// </summary>
		public FenreLin.BData.DataChannels DataChannels
		{
			get 
			{
				return ((EdtFilter)ExamComponent.Analyzer.Filter).DataChannels;
			}
		}

		/// <summary>
		/// These settings accessors read the current profile at each call, so they follow profile
		/// switches and the settings swap done in SetupClick.
		/// </summary>
		public ThresholdSettingsUV ThresholdSettingsUV
		{
			get 
			{
				return m_edtSettings.CurrentProfile.m_thresholdSettingsUV;
			}
		}
		public ThresholdSettingsMsec ThresholdSettingsMsec
		{
			get 
			{
				return m_edtSettings.CurrentProfile.m_thresholdSettingsMsec;
			}
		}
		
		public BackgroundSettings BackgroundSettings
		{
			get 
			{
				return m_edtSettings.CurrentProfile.m_bgSettings;
			}
		}

		public WaveTrainSettings WaveTrainSettings
		{
			get 
			{
				return m_edtSettings.CurrentProfile.m_wtSettings;
			}
		}

		public	HeadmapSettings HeadmapSettings
		{
			get 
			{
				return EdtSettings.CurrentProfile.m_headmapSettings;
			}
		}

		public EdtDataGraphSettings GraphSettings
		{
			get 
			{
				return EdtSettings.CurrentProfile.m_graphSettings;
			}
		}

		public List<SpikeSettings> Spikes
		{
			get 
			{
				return EdtSettings.CurrentProfile.m_spikes;
			}
		}

		public List<SeizureSettings> Seizures
		{
			get 
			{
				return EdtSettings.CurrentProfile.m_seizures;
			}
		}

		public const string ProductName = "EEG Spike and Seizure Detector";
		public const string SourceName  = "Spike and Seizure Detector";

		/// <summary>
		/// Setting m_iRunAnalyzerEvents to this makes base-class calls through that interface land
		/// in the forwarding methods above. Settings live in edt.config.xml in the application
		/// directory.
		/// </summary>
		public EdtAnalyzer()
		{
			Name = SourceName;
			m_iRunAnalyzerEvents = this;
			m_applicationDirectory = EegAnalyzer.GetApplicationDirectory();
			m_configPath = m_applicationDirectory + "edt.config.xml";
		}

		private EdtForm m_edtForm          = null;
		private OptionsDialog m_optionsDialog   = null;
		/// <summary>
		/// Replaced in OpenAnalyzer by the loaded or default settings, and by the edited clone when
		/// the options dialog closes with OK.
		/// </summary>
		private EdtSettings m_edtSettings  = new EdtSettings();
		/// <summary>
		/// Holds a clone only while the options dialog is in use; the profile methods at the end of
		/// the class work on it and would fail once it is null.
		/// </summary>
		private EdtSettings m_edtSettingsCopy = null;
		private string m_configPath = "";
		private string m_applicationDirectory = "";

		/// <summary>
		/// Remembers the dialog's ProfilesShown state between SetupClick calls.
		/// </summary>
		private bool m_profilesShown = false;

		public EdtSettings EdtSettings
		{
			get { return m_edtSettings; }
			set { m_edtSettings = value; }
		}

		public EdtSettings EdtSettingsCopy
		{
			get { return m_edtSettingsCopy; }
			set { m_edtSettingsCopy = value; }
		}

		public ElectrodeArray Electrodes
		{
			get { return m_Electrodes; }
			set { m_Electrodes = value; }
		}

		private ElectrodeArray m_Electrodes = null;

		private bool m_TrialStatusOK = false;

		private static char[] charsToTrim = new char[] {'\r', '\n', '\u0007', '\t', ' ', '-'};
		/// <summary>
		/// Static, so it is shared by every instance; only GenerateEdtEvent changes it.
		/// </summary>
		private static long shift = 500;

		/// <summary>
		/// The order matters: the exam component must exist before SetupDataGraph and Reset, since
		/// both cast ExamComponent.Analyzer.Filter to EdtFilter. Reset then builds the channel
		/// array and electrodes.
		/// </summary>
		public override int OpenAnalyzer(int hWnd, int mode)
		{
			TrialManager trialMgr = new TrialManager(ProductName, @"SOFTWARE\CLASSES\CLSID\{4F8F81DE-281E-40cd-B739-8120712E3DB7}"
				, @"SOFTWARE\CLASSES\CLSID\{59508260-8203-45c7-9861-B6943D3F132E}"
				, 37985, 60);
			// When the trial check fails, 0 is returned before any settings, form or base opening
			// happen.
			m_TrialStatusOK = trialMgr.CheckTrialStatus();
			if (!m_TrialStatusOK)
				return 0;

			m_edtSettings = EdtSettings.Load(m_configPath);
			// A missing or unreadable config falls back to default settings.
			if (m_edtSettings == null)
				m_edtSettings = EdtSettings.CreateDefault();
			m_edtForm = new EdtForm(this);
			m_mainForm = m_edtForm;
			m_screenEegPanel = m_edtForm.EegPanel;
			m_edtForm.Analyzer = this;
			if (OnSetActionsList != null)
				OnSetActionsList("Run Spike and Seizure detection,WholeExam;Step Spike and Seizure detection,Selections,WholeExam");
			if (OnGetExamTechInfo != null)
			{
				string examTechInfoXml = "";
				OnGetExamTechInfo(out examTechInfoXml);
				int ret = SetExamTechInfo(examTechInfoXml);
				// The component is built only when the host supplies tech info that
				// SetExamTechInfo accepts with 1.
				if (ret == 1)
				{
					CreateExamComponent();
					SetupDataGraph();
					Reset();
				}
			}
			return base.OpenAnalyzer(hWnd, mode);
		}
	
		public override void CloseAnalyzer()
		{
			// Stopping comes before closing the writers, so the run ends before its output files
			// are closed.
			StopAnalyzer();
			CloseWriters();
			base.CloseAnalyzer();
		}

		public override int FeedData(int numberOfArrayElements,[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0)] float[] dataArray, 
			uint scanNumber, double timeMsec)
		{
			// The scan count and clock are captured before the base feed so that GetSpeed can
			// measure this call; a return of 0 skips the speed update.
			m_startScan = m_scansAnalyzed;
			m_startTime = DateTime.Now;

			int retVal = base.FeedData(numberOfArrayElements, dataArray, scanNumber, timeMsec);

			if (retVal == 0)
				return retVal;

			m_speed = this.GetSpeed(m_scansAnalyzed);

			return retVal;
		}

		PlayModes m_PlayMode = PlayModes.Whole;

		public override int StartAnalyzer()
		{
			// In Analysis mode, Step and Whole runs first set the position. With a custom
			// background already calculated and no current scan, play starts at the filter's
			// StartScan, the position saved in CalculateBackground; otherwise a known current scan
			// is re-sent to the host.
			if (m_PlayMode == PlayModes.Step || m_PlayMode == PlayModes.Whole)
			{
				if (AnalyzerMode == RunAnalyzerMode.Analysis)
				{
					EdtProfile profile = this.EdtSettings.GetCurrentProfile();
					EdtFilter filter = (EdtFilter) ExamComponent.Analyzer.Filter;
					if (filter.BgCalculated && profile.m_bgSettings.bgMode == BackgroundModes.Custom)
					{
						if (CurrentScan == MAXSCAN)
							IRunAnalyzerEvents.OnGotoScan(filter.StartScan);
					}
					else if (CurrentScan != MAXSCAN)
					{
						IRunAnalyzerEvents.OnGotoScan(CurrentScan);
					}

					// Channel selection, montage change and navigation stay disabled during
					// analysis; StopAnalyzer and ResetAnalyzer turn them back on.
					IRunAnalyzerEvents.OnSetupClient("ChannelSelection=disable;Channel selection disabled. Reset analysis to enable.");
					IRunAnalyzerEvents.OnSetupClient("MontageChange=disable;Montage change disabled. Reset analysis to enable.");
					IRunAnalyzerEvents.OnSetupClient("ExamNavigation=disable");

					m_eventTypesToFeed = "Tech_Comment;Doctor_Comment;Time_Gap;Seizure";
				}
			}

			if (RunAnalyzerState == RunAnalyzerState.Stopped)
			{
                // Only a stopped run is reset. Writers and actions are set up for real detection
                // runs, but not for the WholeSelections background pass.
                this.ExamComponent.Analyzer.Filter.ResetProcessing(new DateTime());
				if (m_PlayMode != PlayModes.WholeSelections)
				{
					SetupWriters();
					SetupActions();
				}
			}
			int ret  = base.StartAnalyzer();
			if (ret == 0) return 0;
			return 1;
		}
	
		/// <summary>
		/// Navigation is re-enabled in every mode.
		/// </summary>
		public override int StopAnalyzer()
		{
			IRunAnalyzerEvents.OnSetupClient("ExamNavigation=enable");
			switch (m_PlayMode)
			{
				// The WholeSelections path ends a background pass without calling
				// base.StopAnalyzer. It marks the background as calculated, clears the wave
				// finders, returns to the saved StartScan, and switches back to Whole mode so that
				// the next play is a detection run.
				case PlayModes.WholeSelections:
				{
					EdtFilter filter = (EdtFilter)ExamComponent.Analyzer.Filter;
					filter.BgCalculated = true;
					filter.ChannelEdtArray.ResetWaveFinders();
					RunAnalyzerState = RunAnalyzerState.Stopped;
					IRunAnalyzerEvents.OnGotoScan(filter.StartScan);
					CurrentScan = filter.StartScan;
					m_PlayMode = PlayModes.Whole;
					filter.ChannelEdtArray.SetTrainsOnsetScan(CurrentScan);
					m_runToolbar.SetRunState(RunAnalyzerState.Stopped);
					RunAnalyzerState = RunAnalyzerState.Stopped;
					return 1;
				}
				case PlayModes.Step:
				case PlayModes.StepSelections:
				default:
					// Other modes stop normally, and every action of the current profile's
					// reactions is terminated.
					base.StopAnalyzer();
					foreach (FenreLin.BData.Reaction reaction in this.EdtSettings.GetCurrentProfile().Reactions)
						foreach (FenreLin.BData.Action action in reaction.Actions)
							action.Terminate();
					return 1;
			}	
		}

		private void Step()
		{
			EdtProfile profile = this.EdtSettings.GetCurrentProfile();
			EdtFilter filter = (EdtFilter) ExamComponent.Analyzer.Filter;
			// Stepping is allowed only when the background is not custom or has already been
			// calculated.
			if (filter.BgCalculated || profile.m_bgSettings.bgMode != BackgroundModes.Custom)
			{
				if (m_iRunAnalyzerEvents != null)
				{
					if (m_PlayMode == PlayModes.Step)
					{
						// The tech info is fetched once and cached; its epochsPerSecond sets how
						// much data each step plays.
						if (m_examTechInfo == null)
						{
							string examTechInfoXml = "";
							m_iRunAnalyzerEvents.OnGetExamTechInfo(out examTechInfoXml);
							m_examTechInfo = ExamTechInfo.DeserializeXml(examTechInfoXml);
						}
						PlayEeg(m_examTechInfo.epochsPerSecond, (short)FeedModes.all, true);
					}
				}
			}
			else
			{
				MessageBox.Show("Must calculate background first: use 'Calculate Background' button in 'Background options'.", ProductName);
			}
		}

		private void StartPlay()
		{
			EdtProfile profile = this.EdtSettings.GetCurrentProfile();
			EdtFilter filter = (EdtFilter) ExamComponent.Analyzer.Filter;
			// With the background ready or not needed, only Whole mode plays the full exam. While
			// a custom background is still missing, only WholeSelections plays, and it feeds just
			// the selected scans for the background pass; any other mode gets the message.
			if (filter.BgCalculated || profile.m_bgSettings.bgMode != BackgroundModes.Custom)
			{
				if (m_PlayMode == PlayModes.Whole)
				{
					PlayEeg(-1, (short)FeedModes.all, true);
				}
			}
			else
			{
				if (m_PlayMode == PlayModes.WholeSelections)
				{
					PlayEeg(-1, (short)FeedModes.selections, true);
				}
				else
				{
					MessageBox.Show("Must calculate background first: use 'Calculate Background' button in 'Background options'.", ProductName);
				}
			}
		}


		public override void StepClick()
		{
			m_PlayMode = PlayModes.Step;
			Step();
		}
		public override void StartPlayClick()
		{
			m_PlayMode = PlayModes.Whole;
			StartPlay();
		}

		public override void HelpClick()
		{
			WinApi.StartProcess("wordpad.exe", "\"" + GetApplicationDirectory() + "SSDHelp.rtf\"", false);
		}

		/// <summary>
		/// F9 steps, and F10 toggles between running and stopped. Any other key returns 0 to report
		/// it as unhandled.
		/// </summary>
		public override int ProcessHotKey(string hotKeyString)
		{
			if (hotKeyString.CompareTo("F9") == 0)
				StepClick();
			else if (hotKeyString.CompareTo("F10") == 0)
			{
				if (RunAnalyzerState == RunAnalyzerState.Running)
					StopPlayClick();
				else StartPlayClick();
			}
			else return 0;
			return 1;
        }

        public override int SetAction(string actionStr) {
            // actionStr must contain a comma, or Substring receives -1 and throws. For example,
            // "Run Spike and Seizure detection,WholeExam" yields the name before the comma, which
            // starts a run.
            string actionName = actionStr.Substring(0, actionStr.IndexOf(","));
            if (actionName.CompareTo("Run Spike and Seizure detection") == 0)
                RunClick();
            else if (actionName.CompareTo("Step Spike and Seizure detection") == 0)
                StepClick();
            return 1;
        }
        
        /// <summary>
        /// Reset rebuilds the channel array and electrodes, and then the wave finders of that new
        /// array are cleared. Stored events are deleted, though DeleteEvents skips this while
        /// running. Finally the client features disabled in StartAnalyzer are re-enabled.
        /// </summary>
        public override void ResetAnalyzer()
		{
			base.ResetAnalyzer();
			Reset();
			EdtFilter filter = (EdtFilter) ExamComponent.Analyzer.Filter;
			filter.ChannelEdtArray.ResetWaveFinders();
			DeleteEvents();
			ExamComponent.Analyzer.AnalRecord.Buffer.Events.Reset();
			ExamComponent.Analyzer.AnalRecord.Buffer.Reset();
			IRunAnalyzerEvents.OnSetupClient("ChannelSelection=enable");
			IRunAnalyzerEvents.OnSetupClient("MontageChange=enable");
			IRunAnalyzerEvents.OnSetupClient("ExamNavigation=enable");
		}

		/// <summary>
		/// The data graph's current state is stored in the profile. If there is both a threshold
		/// line and a seizure definition, the first threshold is forced to the first seizure's
		/// spike-matches-per-second From value and applied back to the graph before the settings
		/// are saved.
		/// </summary>
		public void SaveSettings()
		{
			this.EdtSettings.CurrentProfile.m_graphSettings.DataGraphSettings =
				FenreLin.BData.DataGraphSettings.CreateFromDataGraph(ExamComponent.Analyzer.DataGraph);

			if (this.EdtSettings.CurrentProfile.m_graphSettings.DataGraphSettings.Thresholds.Items.Count > 0 &&
				this.EdtSettings.CurrentProfile.m_seizures.Count > 0)
			{
				this.EdtSettings.CurrentProfile.m_graphSettings.DataGraphSettings.Thresholds.Items[0].Value =
					this.EdtSettings.CurrentProfile.m_seizures[0].numberOfSpikeMatchesPerSec.From;
				this.ExamComponent.Analyzer.DataGraph.ApplySettings(this.EdtSettings.CurrentProfile.m_graphSettings.DataGraphSettings, false);
			}

			this.EdtSettings.Save(m_configPath);
		}

		/// <summary>
		/// Needs m_Electrodes set by Reset. It lists the enabled electrodes with their values, then
		/// a Speed row; "##.##" rounds to two decimals, so 12.3456 shows as 12.35.
		/// </summary>
		public void OutputToControlOnEventPanel()
		{
			if (m_Electrodes.Electrodes.Length == 0) return;
			this.m_edtForm.ListViewOutput.Items.Clear();
			ListViewItem listViewItem=null;
			double val;
			foreach(Electrode el in m_Electrodes.Electrodes)
			{
				if (el.Enabled) 
				{
					val = el.Value;
					listViewItem = new ListViewItem(el.Name);
					listViewItem.SubItems.Add(val.ToString());
					m_edtForm.ListViewOutput.Items.Add(listViewItem);
				}
			}
			listViewItem = new ListViewItem("Speed");
			listViewItem.SubItems.Add(Speed.ToString("##.##"));
			m_edtForm.ListViewOutput.Items.Add(listViewItem);
		}

		/// <summary>
		/// Works only in custom background mode. The current host position becomes the filter's
		/// StartScan, which StopAnalyzer returns to after the pass.
		/// </summary>
		public void CalculateBackground()
		{
			EdtProfile profile = this.EdtSettings.GetCurrentProfile();
			if (profile.m_bgSettings.bgMode == BackgroundModes.Custom)
			{
				double timeMsec;
				uint scan;
				this.IRunAnalyzerEvents.OnGetPosition(out scan, out timeMsec);
				((EdtFilter) this.ExamComponent.Analyzer.Filter).StartScan = scan;
				double sampleRate = ExamTechInfo.sampleRate;
				uint startScan = 0, endScan = 0;
				List<uint> froms;
				List<uint> tos;
				int numSel = this.ParseSelections(out froms, out tos);
				// With no selection, the stored seconds are turned into scans. At 256 samples per
				// second, a start of 10 s becomes scan 2560. The user is asked only when both
				// stored values are non-zero; otherwise the code goes on with the computed scans.
				if (numSel < 1)
				{
					startScan = (uint)(profile.m_bgSettings.bgStartSec * sampleRate);
					endScan = (uint)(profile.m_bgSettings.bgEndSec * sampleRate);
					if (profile.m_bgSettings.bgStartSec != 0 && profile.m_bgSettings.bgEndSec != 0)
					{
						DialogResult res = MessageBox.Show("No EEG for background calculation selected.\n\n" + 
							"Do you want to use the same selections you used before\n" +
							"from " +  profile.m_bgSettings.bgStartSec + " sec to " +
							profile.m_bgSettings.bgEndSec + " sec?",
							ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
							MessageBoxDefaultButton.Button1);
						switch (res)
						{
							case DialogResult.Yes:
								// Yes re-selects the stored range in the host as "start,end;".
								this.IRunAnalyzerEvents.OnSetSelectionScans(startScan.ToString() + "," + 
									endScan.ToString() + ";");
								break;
							case DialogResult.No:
								MessageBox.Show("Please, select EEG and try again.", ProductName);
								return;
							case DialogResult.Cancel:
								return;
						}
					}
				}
				else
				{
					// Only the first selection is used, and its bounds are saved back in whole
					// seconds, truncated: scan 2600 at 256 Hz is stored as 10 s.
					startScan = froms[0];
					endScan = tos[0];
					profile.m_bgSettings.bgStartSec = (uint)(startScan/sampleRate);
					profile.m_bgSettings.bgEndSec = (uint)(endScan/sampleRate);
				}
				this.IRunAnalyzerEvents.OnGotoScan(startScan);
				// Play runs in WholeSelections mode, so StartPlay feeds only the selections, and
				// StopAnalyzer then completes the background.
				m_PlayMode = PlayModes.WholeSelections;
				StartPlay();
			}
		}

		public void DeleteEvents()
		{
			// Deletion is skipped while running. The range from 0 to uint.MaxValue covers every
			// scan for the listed event types.
			if (RunAnalyzerState == RunAnalyzerState.Running) return;

			IRunAnalyzerEvents.OnEegEventsDelete("Wave;Spike;Seizure;Analyzer_Event", 0, uint.MaxValue);
		}

		public override void SetupClick()
		{
			// The dialog edits a clone, so Cancel leaves the live settings untouched; OK swaps the
			// clone in, saves it and rebuilds the component and graph.
			EdtSettingsCopy = (EdtSettings) this.EdtSettings.Clone();
			this.m_optionsDialog = new OptionsDialog(this, RunAnalyzerState, OptionsDialogMode.Profiles);
			m_optionsDialog.ProfilesShown = m_profilesShown;
			
			EdtProfile edtProfile = EdtSettingsCopy.GetCurrentProfile();
			// Falls back to the first profile when no current profile is set.
			if (edtProfile == null)
				edtProfile = EdtSettingsCopy.GetProfileAt(0);

			double[] currentThresholdsUV = null;
			double[] currentThresholdsMsec = null;
			ChannelEdtArray chArray = ((EdtFilter) this.ExamComponent.Analyzer.Filter).ChannelEdtArray;
			// Per-channel thresholds currently in use by the wave finders are passed to the dialog
			// for display; they stay null before the channel array exists.
			if (chArray != null)
			{
                currentThresholdsUV = new double[chArray.Count];
				currentThresholdsMsec = new double[chArray.Count];
				for (int i = 0; i < currentThresholdsUV.Length; i++)
				{
                    currentThresholdsUV[i] = chArray[i].MainWaveTrain.WaveFinder.ThresholdUV;
					currentThresholdsMsec[i] = chArray[i].MainWaveTrain.WaveFinder.ThresholdMsec;
				}
			}
			
			ProfileToOptionsDialog(edtProfile, this.m_optionsDialog, currentThresholdsUV, currentThresholdsMsec, this);

			try
			{
				m_optionsDialog.ShowDialog(this.m_edtForm);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, ProductName);
			}

			if (this.m_optionsDialog.DialogResult == DialogResult.OK)
			{
				this.EdtSettings = EdtSettingsCopy;
				this.SaveSettings();
				UpdateExamComponent();
				SetupDataGraph();
			}
			else
				EdtSettingsCopy = null;
			m_profilesShown = m_optionsDialog.ProfilesShown;
			this.m_optionsDialog.Dispose();
			this.m_optionsDialog = null;
		}

		/// <summary>
		/// Clearing BgCalculated after the base reset means a custom background must be
		/// recalculated before Step or Run will play.
		/// </summary>
		public override void ResetClick()
		{
			m_edtForm.HeadControl.Reset(m_Electrodes);
			base.ResetClick();
			EdtFilter filter = (EdtFilter) ExamComponent.Analyzer.Filter;
			filter.BgCalculated = false;
		}

		/// <summary>
		/// Returns early when the dialog already shows a profile with that name. Otherwise it
		/// rebuilds six top-level branches in a fixed order (wave, background, headmap, spikes,
		/// seizures, actions) that CreateProfileFromOptionsDialog reads back by index.
		/// </summary>
		private static void ProfileToOptionsDialog(EdtProfile edtProfile, OptionsDialog optionsDialog,
			double[] currentThresholdsUV, double[] currentThresholdsMsec,
			EdtAnalyzer edtAnalyzer)
		{
			if (edtProfile.m_name == optionsDialog.ProfileName) return;

			optionsDialog.Clear();
			optionsDialog.ProfileName = edtProfile.m_name;
			
			OptionsNode branch, waveNode, bgNode, headmapNode;
			OptionsNode sNode, spikeNode, seizureNode;
			OptionsNode actionNode;
			SpikeSettings spikeSettings;
			SeizureSettings seizureSettings;
			SpikeOptions spikeOptions;
			SeizureOptions seizureOptions;

			ActionOptions actionOptions;
			WaveThresholdOptions waveThresholdOptions;
			WaveAdvancedOptions waveAdvancedOptions;
			BackgroundOptions backgroundOptions;
			HeadmapOptions headmapOptions;

			branch = new OptionsNode("Wave Settings");

			waveThresholdOptions = new WaveThresholdOptions(edtProfile.m_thresholdSettingsUV, edtProfile.m_thresholdSettingsMsec,
				currentThresholdsUV, currentThresholdsMsec, ((EdtFilter) edtAnalyzer.ExamComponent.Analyzer.Filter).ChannelEdtArray);

			waveNode = new OptionsNode(waveThresholdOptions);
			branch.Nodes.Add(waveNode);

			waveAdvancedOptions = new WaveAdvancedOptions(edtProfile.m_wtSettings);
			waveNode = new OptionsNode(waveAdvancedOptions);
			branch.Nodes.Add(waveNode);

			optionsDialog.AddBranchNode(branch);
			

			branch = new OptionsNode("Background");
			backgroundOptions = new BackgroundOptions(edtProfile.m_bgSettings, edtAnalyzer);
			bgNode = new OptionsNode(backgroundOptions);
			branch.Nodes.Add(bgNode);

			optionsDialog.AddBranchNode(branch);

			branch = new OptionsNode("Headmap Settings");
			headmapOptions = new HeadmapOptions(edtProfile.m_headmapSettings);
			headmapNode = new OptionsNode(headmapOptions);
			branch.Nodes.Add(headmapNode);

			optionsDialog.AddBranchNode(branch);

			// The branch node carries a blank SpikeOptions and a Created context menu, while each
			// existing spike becomes a renameable, deletable child; seizures below follow the same
			// pattern.
			sNode = new OptionsNode("Spikes", new SpikeOptions(new SpikeSettings("Spikes")));
			sNode.MenuType = ContextMenuType.Created;
			for (int i = 0; i < edtProfile.m_spikes.Count; i++)
			{
				spikeSettings = edtProfile.m_spikes[i];
				spikeOptions = new SpikeOptions(spikeSettings);
				spikeNode = new OptionsNode(spikeOptions);
				spikeNode.LabelEdit = true;
				spikeNode.MenuType = ContextMenuType.Deleted;
				sNode.Nodes.Add(spikeNode);
			}
			optionsDialog.AddBranchNode(sNode);

			sNode = new OptionsNode("Seizures", new SeizureOptions(new SeizureSettings("Seizures")));
			sNode.MenuType = ContextMenuType.Created;
			for (int i = 0; i < edtProfile.m_seizures.Count; i++)
			{
				seizureSettings = edtProfile.m_seizures[i];
				seizureOptions = new SeizureOptions(seizureSettings);
				seizureNode = new OptionsNode(seizureOptions);
				seizureNode.LabelEdit = true;
				seizureNode.MenuType = ContextMenuType.Deleted;
				sNode.Nodes.Add(seizureNode);
			}
			optionsDialog.AddBranchNode(sNode);


			sNode = new OptionsNode("Actions");
			foreach (FenreLin.BData.Reaction re in edtProfile.Reactions)
			{
				// Reactions are copied, so dialog edits do not reach the profile's own Reaction
				// objects.
				actionOptions = new ActionOptions(re.CreateCopy());
				actionNode = new OptionsNode(actionOptions);
				sNode.Nodes.Add(actionNode);
			}
			optionsDialog.AddBranchNode(sNode);
		}

		/// <summary>
		/// Reads the tree by position. Branch 0 holds the threshold and advanced wave nodes, 1
		/// background, 2 headmap, 3 spikes, 4 seizures and 5 actions. Any change to the node order
		/// in ProfileToOptionsDialog must be mirrored here.
		/// </summary>
		private static EdtProfile CreateProfileFromOptionsDialog(OptionsDialog optionsDialog)
		{
			EdtProfile edtProfile = new EdtProfile();
			edtProfile.m_name = optionsDialog.ProfileName;

			OptionsNode sNode = null;
			sNode = (OptionsNode) optionsDialog.TreeView.Nodes[0].Nodes[0];
			WaveThresholdOptions waveThresholdOptions = (WaveThresholdOptions) sNode.Tag;
			ThresholdSettingsUV thresholdSettingsUV = new ThresholdSettingsUV();
			ThresholdSettingsMsec thresholdSettingsMsec = new ThresholdSettingsMsec();
			waveThresholdOptions.ControlsToSettings(thresholdSettingsUV, thresholdSettingsMsec);
			edtProfile.m_thresholdSettingsUV = thresholdSettingsUV;
			edtProfile.m_thresholdSettingsMsec = thresholdSettingsMsec;

			sNode = (OptionsNode) optionsDialog.TreeView.Nodes[0].Nodes[1];
			WaveAdvancedOptions waveAdvancedOptions = (WaveAdvancedOptions) sNode.Tag;
			WaveTrainSettings wtSettings = new WaveTrainSettings();
			waveAdvancedOptions.ControlsToSettings(wtSettings);
			edtProfile.m_wtSettings = wtSettings;

			sNode = (OptionsNode) optionsDialog.TreeView.Nodes[1].Nodes[0];
			BackgroundOptions backgroundOptions = (BackgroundOptions) sNode.Tag;
			BackgroundSettings bgSettings = new BackgroundSettings();
			backgroundOptions.ControlsToSettings(bgSettings);
			edtProfile.m_bgSettings = bgSettings;

			sNode = (OptionsNode) optionsDialog.TreeView.Nodes[2].Nodes[0];
			HeadmapOptions headmapOptions = (HeadmapOptions) sNode.Tag;
			HeadmapSettings headmapSettings = new HeadmapSettings();
			headmapOptions.ControlsToSettings(headmapSettings);
			edtProfile.m_headmapSettings = headmapSettings;
	
			SpikeOptions spikeOptions;
			SpikeSettings spikeSettings;
			// Only child nodes are read, so the blank settings on the Spikes and Seizures branch
			// nodes do not become profile entries.
			foreach (OptionsNode gNode in optionsDialog.TreeView.Nodes[3].Nodes)
			{
				sNode = gNode;
				spikeOptions = (SpikeOptions) sNode.Tag;
				spikeSettings = new SpikeSettings();
				spikeOptions.ControlsToSettings(spikeSettings);
				edtProfile.m_spikes.Add(spikeSettings);
			}
			SeizureOptions seizureOptions;
			SeizureSettings seizureSettings;
			foreach (OptionsNode eNode in optionsDialog.TreeView.Nodes[4].Nodes)
			{
				sNode = eNode;
				seizureOptions = (SeizureOptions) sNode.Tag;
				seizureSettings = new SeizureSettings();
				seizureOptions.ControlsToSettings(seizureSettings);
				edtProfile.m_seizures.Add(seizureSettings);
			}

			{
				ActionOptions actionOptions;
				int actionIndex = 5;
				edtProfile.Reactions = new List<FenreLin.BData.Reaction>();
				foreach (OptionsNode gNode in optionsDialog.TreeView.Nodes[actionIndex].Nodes)
				{
					sNode = gNode;
					actionOptions = (ActionOptions) sNode.Tag;
					// The controls are written into the option's own Reaction first, and then a
					// copy is stored in the profile.
					actionOptions.ControlsToSettings();
					edtProfile.Reactions.Add(actionOptions.Reaction.CreateCopy());
				}
			}

			return edtProfile;
		}

		/// <summary>
		/// Each call replaces the channel array, so any per-channel detection state is discarded,
		/// and the electrodes and headmap are rebuilt to match.
		/// </summary>
		private void Reset()
		{
			((EdtFilter) ExamComponent.Analyzer.Filter).ChannelEdtArray = new ChannelEdtArray(this);

			m_Electrodes = CreateElectrodes();

			m_edtForm.SetElectrodes(m_Electrodes);

		}

		/// <summary>
		/// Used after settings change: it re-applies the filter state and graphs to the existing
		/// component and refreshes the filter's data channels, without rebuilding the component.
		/// </summary>
		private void UpdateExamComponent()
		{
			ExamComponent.Analyzer.SetFilterState(DataSource);
			m_node = ExamComponent.Analyzer.Filter;
			EdtProfile profile = m_edtSettings.CurrentProfile;
			ExamComponent.SetupDataGraphs(profile.m_graphSettings.DataGraphSettings, true);
			((EdtFilter) ExamComponent.Analyzer.Filter).SetDataChannels();
		}
	
		private void CreateExamComponent()
		{
			EdtProfile profile = m_edtSettings.CurrentProfile;
			uint bufferSize                            = 0;
			double sampleRate                          = 0;
			// The old components are removed before the new one is created, so the container holds
			// only this one.
			SetupDataSourceClock(out bufferSize, out sampleRate);
			this.m_edtForm.ExamContainer.RemoveAllExamComponents();

			string examName                        = profile.m_name;
			string ext                             = ".edt";

			ExamComponent = new ExamComponent(new ExamComponentSettings(examName, profile.m_graphSettings.BufferSizeSec));
			ExamComponent.Analyzer.AnalWriter = new EdtDataWriter(examName, ext, profile);
			ExamComponent.Analyzer.Filter    = new EdtFilter(this);

			// Registers the "Seizure" event type, drawn in magenta, for seizure events.
			ExamComponent.AddUserEventType(new FenreLin.BData.EventType("Seizure", new SolidBrush(Color.Magenta), 
				new Pen(Color.Magenta, 2)));

			ExamComponent.Analyzer.SetFilterState(DataSource);
            m_node = ExamComponent.Analyzer.Filter;
            
			ExamComponent.SetupDataGraphs(profile.m_graphSettings.DataGraphSettings, true);
			ExamComponent.SetAnalysisView();

			this.m_edtForm.ExamContainer.AddExamComponentToItems(ExamComponent);
			this.m_edtForm.ExamContainer.SetupLayout();
			// Events raised through OnEventGenerated are routed to the filter's GenerateEvent.
			OnEventGenerated += new EventGeneratedHandler(ExamComponent.Analyzer.Filter.GenerateEvent);
			
			((EdtFilter) ExamComponent.Analyzer.Filter).ChannelEdtArray = new ChannelEdtArray(this);
		}

		private void CloseWriters()
		{
			EdtDataWriter edtWriter = ExamComponent.Analyzer.AnalWriter as EdtDataWriter;
			if (edtWriter != null)
				edtWriter.Close();
		}

		/// <summary>
		/// The first seizure with saveResults decides whether and where output is written. An empty
		/// folder falls back to the exam file's directory. The writer is reopened in a
		/// "SpikeMatches" subfolder, so folder X gives X\SpikeMatches\, created fresh and without
		/// time per scan.
		/// </summary>
		private void SetupWriters()
		{
			EdtProfile profile = m_edtSettings.CurrentProfile;
			bool matchingChannelsSend = false;
			string folder = "";
			foreach (SeizureSettings seizure in profile.m_seizures)
			{
				if (seizure.saveResults)
				{
					matchingChannelsSend = true;
					folder = seizure.resultsFolder;
					break;
				}
			}
			if (matchingChannelsSend)
			{
				if (folder == "")
					folder = System.IO.Path.GetDirectoryName(ExamTechInfo.fileName);
				string extension = "";

				FenreLin.BData.DataWriter writer = ExamComponent.Analyzer.AnalWriter;
				if (writer != null)
				{
					if (writer.Opened)
					{
						writer.Close();
					}
					extension = "SpikeMatches";
					string path = folder + @"\" + extension + @"\";
					writer.DataFormatInfo.IncludeTimeWithEachScan =
						FenreLin.BData.DataFormatInfo.IncludeTimeWithEachScanMode.TimeNever;
					// open file
					if (!writer.Open(path, extension, FileMode.Create))
					{
						// On failure the user sees the path and the writer's exception, and the
						// run still goes on without the file.
						string errorMsg = "Cannot open result files in directory: '" + path + "'" + "\n\n" + writer.Exception.Message;
						MessageBox.Show(errorMsg, Name);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the threshold lines: one red line per seizure whose spike-match rate check is
		/// on with a positive From. The line is added only if the matching-channel percentage
		/// covers at least 2 channels; 20% of 19 channels gives 3, which is enough.
		/// </summary>
		private void SetupDataGraph()
		{
			FenreLin.BData.DataGraphT dataGraph = ExamComponent.Analyzer.DataGraph;
			dataGraph.Thresholds.Clear();
			uint numChannels;
			foreach (SeizureSettings se in this.Seizures)
			{
				if (se.numberOfSpikeMatchesPerSec.on && se.numberOfSpikeMatchesPerSec.From > 0)
				{
					numChannels = (uint) (se.matchingChannelsThresholdPct * ((EdtFilter) this.ExamComponent.Analyzer.Filter).ChannelEdtArray.Count / 100);
					if (numChannels >= 2)
						dataGraph.Thresholds.AddItem(se.numberOfSpikeMatchesPerSec.From, Color.Red, 1);
				}
			}
		}
		
		/// <summary>
		/// Each channel name yields up to two electrode names. Each is added once, in the order
		/// first seen, with Contains relying on Electrode's Equals.
		/// </summary>
		private ElectrodeArray CreateElectrodes()
		{
			ChannelEdtArray edtArray = ((EdtFilter) ExamComponent.Analyzer.Filter).ChannelEdtArray;
			ArrayList arrayList   = new ArrayList();
			for (int i = 0; i < edtArray.Count; i++)
			{
				DataChannelInfo channelInfo = edtArray[i].DataChannel.ChannelInfo;
				string channelName          = channelInfo.Name;
				string labelStr             = "";
				string referentialLabel     = "";

				EegAnalyzer.ChannelNameToElectrodeNames(channelName, ref labelStr, ref referentialLabel);

				// First time see it in linked ear mode?
				if (labelStr != "")
				{
					Electrode el = new Electrode(labelStr);
					if (!arrayList.Contains(el))
						arrayList.Add(el);
				}

				// Second time, see it in referential mode?
				if (referentialLabel != "")
				{
					Electrode el = new Electrode(referentialLabel);
					if (!arrayList.Contains(el))
						arrayList.Add(el);
				}

			}

			return new ElectrodeArray((Electrode[]) arrayList.ToArray(typeof(Electrode)));
		}
		
		public void SetupActions()
		{
			string fileName = ExamTechInfo.fileName;
			foreach (FenreLin.BData.Reaction reaction in this.EdtSettings.GetCurrentProfile().Reactions)
			{
				foreach (FenreLin.BData.Action action in reaction.Actions)
				{
					if (action.Selected)
						action.Setup(fileName);
					else
						action.Reset(fileName);
					
				}
			}
		}

		/// <summary>
		/// For each channel that has spikes, the spike count is written to its electrode and to its
		/// referential electrode, and both are enabled. When several channels share an electrode,
		/// the last one visited sets the value. The headmap and list are redrawn afterwards.
		/// </summary>
		public override void DrawStep()
		{
			if (((EdtFilter) ExamComponent.Analyzer.Filter).ChannelEdtArray == null)
				return;
			List<ChannelEdt> channelEdtArray = ((EdtFilter) ExamComponent.Analyzer.Filter).ChannelEdtArray;
			ArrayList spikes;
			foreach (ChannelEdt channelEdt in channelEdtArray)
			{
				spikes = channelEdt.SpikeTrain.ObjectTrain;
				if (spikes.Count > 0)
				{
					string name = channelEdt.DataChannel.ChannelInfo.Name;
					string label = "";
					string referentialLabel = "";
					EegAnalyzer.ChannelNameToElectrodeNames(name, ref label, ref referentialLabel);
					if (referentialLabel != "")
					{
						foreach (Electrode el in m_Electrodes.Electrodes)
						{
							if (el.Name == referentialLabel) 
							{
								el.Value = spikes.Count;
								el.Enabled = true;
								break;
							}
						}
					}
					if (label != "")
					{
						foreach (Electrode el in m_Electrodes.Electrodes)
						{
							if (el.Name == label) 
							{
								el.Value = spikes.Count;
								el.Enabled = true;
								break;
							}
						}
					}
				}
			}
			this.m_edtForm.HeadControl.DrawStep();
			OutputToControlOnEventPanel();
		}

		public override void ScreenEegSizeChanged(Panel panel)
		{
		}

		/// <summary>
		/// Only acts while running. It sends a fixed "Seizure" event at the current scan with fixed
		/// parameters. The parity of shift picks the orientation: from 500, the first call gives
		/// 833, which is odd, so "down" in red; the next gives 1166, which is even, so "up" in
		/// green.
		/// </summary>
		public void GenerateEdtEvent()
		{
			if (this.RunAnalyzerState != RunAnalyzerState.Running) return;
			AnalEvent ev = new AnalEvent();
			ev.type = "Seizure";
			ev.source = SourceName;
			ev.chName = "C3";
			ev.scan = CurrentScan;
			shift += 333;
			ev.time = 0;
			ev.text = GetAnalyzerName();
			ev.text += " event";
			
			ev.body.AddParam("HalfDur  ", "200");
			ev.body.AddParam("Amplitude", "111");
			if (shift % 2 == 0)
			{
				ev.body.orientation = "up";
				ev.body.draw.SetDrawLine(Color.Green, 3, 10);
			}
			else
			{
				ev.body.orientation = "down";
				ev.body.draw.SetDrawLine(Color.Red, 3, 10);
			}

			string evXml = ev.SerializeXml();
			IRunAnalyzerEvents.OnEegEventDetected(evXml);
		}

		/// <summary>
		/// Restarts the host's event iterator over all scans and pulls events until an empty string
		/// comes back. With no subscriber the preset "" ends the loop after one call.
		/// </summary>
		public void RequestEvents()
		{
			if (this.RunAnalyzerState == RunAnalyzerState.Running)
				return;

			IRunAnalyzerEvents.OnGetNextEegEventReset("All_Events", 0, uint.MaxValue);
			string eventStr;
			do
			{
				eventStr = "";
				IRunAnalyzerEvents.OnGetNextEegEvent(out eventStr);
			} while (eventStr != "");
		}


		/// <summary>
		/// Returns null past the last profile, which lets callers enumerate profiles by increasing
		/// index.
		/// </summary>
		public string GetProfileNameAt(int index)
		{
			if (index >= EdtSettingsCopy.m_profiles.Count) return null;
			return EdtSettingsCopy.GetProfileAt(index).m_name;
		}

		/// <summary>
		/// An unknown name is ignored. Otherwise the dialog is rebuilt from that profile, which
		/// then becomes the copy's current profile.
		/// </summary>
		public void ProfileToOptions(string profileName, OptionsDialog optionsDialog)
		{
			EdtProfile profile = EdtSettingsCopy.GetProfileByName(profileName);
			if (profile != null)
			{
				double[] currentThresholdsUV = null;
				double[] currentThresholdsMsec = null;
				ChannelEdtArray chArray = ((EdtFilter) this.ExamComponent.Analyzer.Filter).ChannelEdtArray;
				if (chArray != null)
				{
					currentThresholdsUV = new double[chArray.Count];
					currentThresholdsMsec = new double[chArray.Count];
					for (int i = 0; i < currentThresholdsUV.Length; i++)
					{
						currentThresholdsUV[i] = chArray[i].MainWaveTrain.WaveFinder.ThresholdUV;
						currentThresholdsMsec[i] = chArray[i].MainWaveTrain.WaveFinder.ThresholdMsec;
					}
				}

				ProfileToOptionsDialog(profile, optionsDialog, currentThresholdsUV, currentThresholdsMsec,
					this);
					
				EdtSettingsCopy.CurrentProfile = profile;
			}
		}

		/// <summary>
		/// These profile operations all change EdtSettingsCopy only, and take effect when
		/// SetupClick gets OK.
		/// </summary>
		public void AddProfile(OptionsDialog optionsDialog)
		{
			EdtProfile profile = CreateProfileFromOptionsDialog(optionsDialog);
			EdtSettingsCopy.AddProfile(profile);
			EdtSettingsCopy.CurrentProfile = profile;
		}

		public bool ReplaceProfile(OptionsDialog optionsDialog)
		{
			EdtProfile profile = CreateProfileFromOptionsDialog(optionsDialog);
			return EdtSettingsCopy.ReplaceProfile(profile);
		}

		public bool RemoveProfile(String name)
		{
			return EdtSettingsCopy.RemoveProfile(name);
		}

		public bool RenameProfile(string oldName, string newName)
		{
			return EdtSettingsCopy.RenameProfile(oldName, newName);
		}
	}
}
