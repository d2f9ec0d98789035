/*
 * Holds the analyzer's XML-persisted settings, a scan-ordered object buffer used during detection,
 * and the window that hosts the analyzer's panels. EdtSettings keeps a list of named profiles plus
 * shared action and event-type lists, and it tracks the current profile by both index and name.
 * Load, Save and Clone keep that index and name consistent. Train collects objects stamped with a
 * scan number, drops those before its onset when it chugs forward, and hands objects out through a
 * ready index once enough later scans have been examined. EdtForm lays out the controls and
 * forwards resize, mouse and closing events to the analyzer it is built with.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FenreLin.BData;
using EegAnalyzersB;
using PulseGenPluginB;

namespace EdtAnalyzer {
	/// <summary>
	/// EEG Analyzer settings which are saved and loaded as XML
	/// </summary>

	[ComVisible(false)]
	[XmlRoot("EdtSettings")]
	public class EdtSettings : ICloneable {
		/// <summary>
		/// Name of the selected profile; Load and GetCurrentProfile resolve the current profile
		/// from this name.
		/// </summary>
		[XmlElement("CurrentProfileName")]
		public string m_currentProfileName = "ABC";

		[XmlArray("Profiles")]
		[XmlArrayItem("Profile", typeof(EdtProfile))]
		public List<EdtProfile> m_profiles = new List<EdtProfile>();

		/// <summary>
		/// Position of the selected profile in m_profiles, or -1 when there are no profiles.
		/// </summary>
		int m_currentProfileIndex = -1; // invalid
		public int CurrentProfileIndex {
			// Corrects itself when the stored index no longer fits the list, for example after
			// removals: it falls back to 0 if any profile exists, otherwise to -1.
			get {
				if (m_currentProfileIndex != -1 && m_currentProfileIndex < m_profiles.Count)
					return m_currentProfileIndex;
				// index of current profile is out of boundaries, e.g. because profiles were removed
				if (m_profiles.Count > 0)
					m_currentProfileIndex = 0;
				else
					m_currentProfileIndex = -1; // indicates current profile is not initialized
				return m_currentProfileIndex;
			}
			// Out-of-range values, including -1 while profiles exist, are ignored and leave the
			// current index unchanged. The index is reset to -1 only when the list is empty.
			set {
				if (value != -1 && value < m_profiles.Count)
					m_currentProfileIndex = value;
				else if (m_profiles.Count == 0)
					m_currentProfileIndex = -1;
			}
		}

		[XmlIgnore]
		public EdtProfile CurrentProfile {
			get {
				int index = CurrentProfileIndex;
				if (index != -1 && index < m_profiles.Count)
					return m_profiles[index];
				else
					return null;
			}
			// A profile whose name is not yet present is appended and selected; otherwise the
			// existing entry with that name is selected, not the passed object. The stored name is
			// updated in both cases.
			set {
				if (value == null) {
					CurrentProfileIndex = -1;
					return;
				}
				EdtProfile p = GetProfileByName(value.m_name);
				if (p == null) {  // there is no such profile -> so add it
					AddProfile(value);
					CurrentProfileIndex = m_profiles.Count - 1;
				} else {
					CurrentProfileIndex = m_profiles.IndexOf(p);
				}
				m_currentProfileName = value.m_name;
			}
		}

		List<FenreLin.BData.Action> m_actions = new List<FenreLin.BData.Action>();
		[XmlArray("Actions"),
		XmlArrayItem("StopAction", typeof(StopAction)),
		XmlArrayItem("SoundAction", typeof(SoundAction)),
		XmlArrayItem("PulseGeneratorAction", typeof(PulseGeneratorAction)),
		XmlArrayItem("EventAction", typeof(EventAction)),
		XmlArrayItem("BeepAction", typeof(BeepAction)),
		]
		public List<FenreLin.BData.Action> Actions {
			get { return m_actions; }
			set { m_actions = value; }
		}

		List<EventType> m_eventTypes = new List<EventType>();
		public List<EventType> EventTypes {
			get { return m_eventTypes; }
			set { m_eventTypes = value; }
		}

		public EdtSettings() {
		}

		public EdtProfile GetProfileByName(string profileName) {
			foreach (EdtProfile edtProfile in m_profiles) {
				if (edtProfile.m_name == profileName)
					return edtProfile;
			}
			return null;
		}

		/// <summary>
		/// Matches by stored name rather than by index. If no profile has that name, the first
		/// profile becomes current and its name is written back.
		/// </summary>
		public EdtProfile GetCurrentProfile() {
			EdtProfile profile = GetProfileByName(m_currentProfileName);
			if (profile == null && m_profiles.Count > 0) {
				profile = m_profiles[0];
				m_currentProfileName = profile.m_name;
			}
			return profile;
		}

		public EdtProfile GetProfileAt(int index) {
			return m_profiles[index];
		}

		public void AddProfile(EdtProfile edtProfile) {
			m_profiles.Add(edtProfile);
		}

		/// <summary>
		/// Matches by name and replaces only the first match in place, so the current index keeps
		/// pointing at the same slot.
		/// </summary>
		public bool ReplaceProfile(EdtProfile edtProfile) {
			for (int i = 0; i < m_profiles.Count; i++) {
				EdtProfile profile = m_profiles[i];
				if (profile.m_name == edtProfile.m_name) {
					m_profiles[i] = edtProfile;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns right after Remove, so the foreach never continues over the list it has just
		/// modified.
		/// </summary>
		public bool RemoveProfile(string profileName) {
			foreach (EdtProfile edtProfile in m_profiles) {
				if (edtProfile.m_name == profileName) {
					m_profiles.Remove(edtProfile);
					return true;
				}
			}
			return false;
		}

		public bool RenameProfile(string oldName, string newName) {
			foreach (EdtProfile edtProfile in m_profiles) {
				// Keeps m_currentProfileName in step, so a renamed current profile is still found
				// by name.
				if (edtProfile.m_name == oldName) {
					if (m_currentProfileName == oldName)
						m_currentProfileName = newName;
					edtProfile.m_name = newName;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Builds one default profile with the built-in actions and event types. The profile's
		/// CreateDefault is given the settings only after both lists are filled.
		/// </summary>
		public static EdtSettings CreateDefault() {
			EdtProfile profile = new EdtProfile();

			EdtSettings edtSettings = new EdtSettings();
			edtSettings.Actions = new List<FenreLin.BData.Action>(new FenreLin.BData.Action[]{
				new PulseGeneratorAction("Stimulation", new PulseGeneratorSettings()),
				new BeepAction("Beep", new BeepSettings()),
				new SoundAction("Sound", new SoundSettings()),
				new EventAction("Event", new EventSettings()),
				new StopAction("Stop")
			});
			edtSettings.EventTypes = new List<EventType>(new EventType[]{
				new EventType ("Wave", EventScope.Channel),
				new EventType ("Spike", EventScope.Channel),
				new EventType ("Seizure", EventScope.Channels),
				new EventType ("Doctor_Comment", EventScope.Channel),
			});

			profile.CreateDefault(edtSettings);

			edtSettings.m_profiles.Add(profile);
			// The profile is already in the list, so this finds it by name and sets index 0 and
			// the current name.
			edtSettings.CurrentProfile = profile;
			return edtSettings;
		}

		public void Clear() {
			m_profiles.Clear();
		}

		/// <summary>
		/// Returns null when the file is missing or no profiles result. A deserialization error
		/// shows a warning and substitutes CreateDefault.
		/// </summary>
		public static EdtSettings Load( string path) {
			if (!File.Exists(path))
				return null;
			StreamReader file = new StreamReader(path);
			EdtSettings settings = null;
			try {
				AnalSerializer xmlSerializer = new AnalSerializer( typeof(EdtSettings));
				settings = (EdtSettings)xmlSerializer.LoadXml(file);
			}
			catch (Exception ex) {
				if (settings == null)
					settings = CreateDefault();
				MessageBox.Show(ex.Message, "Load EDT settings",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally {
				file.Close();
			}
			if (settings.m_profiles.Count == 0)
				return null;
			EdtProfile currentProfile = null;
			// Restores the selection by name, because the current index is not rebuilt from the
			// stored name during loading; if no profile matches, the first one is used.
			foreach (EdtProfile profile in settings.m_profiles) {
				if (profile.m_name == settings.m_currentProfileName) {
					currentProfile = profile;
					break;
				}
			}
			settings.CurrentProfile = currentProfile != null ? currentProfile : settings.GetProfileAt(0);
			return settings;
		}

		public void Save(string path) {
			// Nothing is written when there are no profiles, so an existing file at the path is
			// left as it was.
			if (m_profiles.Count == 0)
				return;
			StreamWriter writer = new StreamWriter(path);
			try {
				AnalSerializer xmlSerializer = new AnalSerializer( typeof(EdtSettings));
				xmlSerializer.SaveXml( this, writer);
			}
			catch(Exception ex) {
				MessageBox.Show(ex.Message, "Save EDT settings",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			writer.Close();
		}

		/// <summary>
		/// Closing the writer also closes the stream passed in, so the caller cannot go on using
		/// that stream afterwards.
		/// </summary>
		public void Save(Stream stream) {
			StreamWriter writer = new StreamWriter( stream);
			AnalSerializer xmlSerializer = new AnalSerializer( typeof(EdtSettings));
			try {
				xmlSerializer.SaveXml( this, writer);
			}
			catch(Exception ex) {
				MessageBox.Show(ex.Message, "Save EDT settings",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			writer.Close();
		}

		#region ICloneable Members

		/// <summary>
		/// Deep copy: profiles, actions and event types are each copied through their own copy
		/// methods.
		/// </summary>
		public object Clone() {
			EdtSettings settings = new EdtSettings();
			settings.m_currentProfileName = (m_currentProfileName == null) ? null : string.Copy(m_currentProfileName);
			foreach (EdtProfile profile in m_profiles) {
				EdtProfile newProfile = (EdtProfile)profile.Clone();
				settings.AddProfile(newProfile);
			}
			// This runs after the profiles are added, because the index setter ignores any value
			// at or beyond the current list count.
			settings.CurrentProfileIndex = CurrentProfileIndex;

			settings.Actions = new List<FenreLin.BData.Action>();
			foreach(FenreLin.BData.Action action in m_actions) {
				settings.Actions.Add(action.CreateCopy());
			}
			settings.EventTypes = new List<EventType>();
			foreach(EventType eventType in m_eventTypes) {
				settings.EventTypes.Add((EventType)eventType.CreateCopy());
			}
			return settings;
		}

		#endregion
	}

	/// <summary>
	/// Train and chug concept of spike analying.
	/// Many times part of EEG get a definition none -> head -> body -> tail.
	/// In this case train holds all items (objects) in this train and able to search throw 
	/// the history till the train start. 
	/// When the train endges, train gets cleared to preserve strong definition power.
	/// But in some cases we can skip to the next interesting part without clearing the older but 
	/// still interesting data - to do it we use chug operator. "Chug" shifts the train but without
	/// losing data (and also forgetting it).
	/// </summary>
	[ComVisible(false)]
	public class Train {
		/// <summary>
		/// Bounded FIFO of parameters; AddParamToHistory keeps at most m_trainParamHistorySize
		/// entries.
		/// </summary>
		protected ArrayList m_trainParamHistory;

		protected uint m_trainLengthScan;
		protected uint m_chugLengthScan;
		protected uint m_trainParamHistorySize;

		/// <summary>
		/// UInt32.MaxValue acts as the "onset not set" marker that SetTrainOnsetScanIfNotSet and
		/// Reset check and restore.
		/// </summary>
		protected ulong m_trainOnsetScan = UInt32.MaxValue;
		/// <summary>
		/// Index in m_objectTrain of the next object that GetNextReady will hand out; DropOld
		/// shifts it when leading objects are removed.
		/// </summary>
		protected int m_readyIndex;
		protected uint m_readyAfterScans;
		protected uint m_readyBeforeScans;
		/// <summary>
		/// Last scan examined so far; GetNextReady compares object scans against it.
		/// </summary>
		protected ulong m_lastExamScan = HalfWave.UNDEFINED_SCAN;

		protected ArrayList m_objectTrain = new ArrayList(20);
		public ArrayList ObjectTrain { get { return m_objectTrain; } }
		/// <summary>
		/// Integer division, so a train of 500 scans with 100-scan chugs gives 5, and 550 scans
		/// also gives 5.
		/// </summary>
		public uint LengthChugs { get { return m_trainLengthScan / m_chugLengthScan; } }
		public uint ChugLengthScans { get { return m_chugLengthScan; } }
		public ulong LastExamScan { set { m_lastExamScan = value; } }
		public ulong TrainOnsetScan {
			get { return m_trainOnsetScan; }
			set { m_trainOnsetScan = value; }
		}

		public Train(uint trainLengthScan, uint chugLengthScan, uint trainParamHistorySize) {
			m_trainLengthScan = trainLengthScan;
			m_chugLengthScan = chugLengthScan;
			m_trainParamHistorySize = trainParamHistorySize;
			m_trainParamHistory = new ArrayList((int)m_trainParamHistorySize);
		}

		public void Add(object o) {
			m_objectTrain.Add(o);
		}

		public void AddArray(ArrayList arrayList) {
			m_objectTrain.AddRange(arrayList);
		}

		/// <summary>
		/// Removes leading objects whose scan lies before the onset. The loop stops at the first
		/// object at or after the onset, so objects are expected in ascending scan order.
		/// </summary>
		public void DropOld() {
			if (m_objectTrain.Count <= 0)
				return;

			int toDropIndex = 0;
			while(toDropIndex < m_objectTrain.Count &&
				((IScan)m_objectTrain[toDropIndex]).Scan < m_trainOnsetScan) {
				toDropIndex++;
			}
			if (toDropIndex < m_objectTrain.Count)
				m_objectTrain.RemoveRange(0, toDropIndex);
			else
				m_objectTrain.Clear();

			// Keeps the ready index on the same object after the removal. If that object was
			// itself dropped, the index clamps to the new front.
			m_readyIndex -= toDropIndex;
			if (m_readyIndex < 0)
				m_readyIndex = 0;
		}

		/// <summary>
		/// With onset 1000 and length 500, the end is reached once the examined scan is 1499 or
		/// later.
		/// </summary>
		public bool EndIsReached(ulong lastExamScan) {
			if (lastExamScan < m_trainOnsetScan + m_trainLengthScan - 1)
				return false;
			return true;
		}

		/// <summary>
		/// Moves the onset forward one chug length and drops only the objects that now precede it,
		/// so later data stays in the train.
		/// </summary>
		public void Chug() {
			m_trainOnsetScan += m_chugLengthScan;
			DropOld();
		}

		public void SetTrainOnsetScanIfNotSet(uint onsetScan) {
			if (m_trainOnsetScan == UInt32.MaxValue)
				TrainOnsetScan = onsetScan;
		}

		/// <summary>
		/// With a history size of 3, adding a fourth parameter first removes the oldest one.
		/// </summary>
		public void AddParamToHistory(object param) {
			if (m_trainParamHistory.Count == m_trainParamHistorySize)
				m_trainParamHistory.RemoveAt(0);
			m_trainParamHistory.Add(param);
		}

		// REAADY conditions
		public void SetReadyConditions(uint scansBefore, uint scansAfter) {
			m_readyBeforeScans = scansBefore;
			m_readyAfterScans = scansAfter;
		}

		/// <summary>
		/// An object becomes ready only when at least m_readyAfterScans scans after it have been
		/// examined. For example, an object at scan 200 with 50 after-scans returns null while the
		/// last examined scan is 240 and is returned once it reaches 250.
		/// </summary>
		public object GetNextReady() {
			if (m_readyIndex >= m_objectTrain.Count)
				return null;
			object readyObject = m_objectTrain[m_readyIndex];
			IScan halfWave = readyObject as IScan;

			if (halfWave.Scan + m_readyAfterScans > m_lastExamScan)
				return null;
			m_readyIndex++;
			return readyObject;
		}

		/// <summary>
		/// Counts from the ready object itself forward while scans stay within readyScan +
		/// m_readyAfterScans. With a ready scan of 100, 30 after-scans and scans 100, 110, 125,
		/// 140, the result is 3.
		/// </summary>
		public int GetWavesAfterReady() {
			if (m_readyIndex >= m_objectTrain.Count)
				return 0;
			ulong readyScan = (m_objectTrain[m_readyIndex] as IScan).Scan;
			int i;

			for (i = m_readyIndex; i < m_objectTrain.Count; i++) {
				IScan halfWave = m_objectTrain[i] as IScan;
				if (halfWave.Scan > readyScan + m_readyAfterScans)
					break;
			}
			return i - m_readyIndex;
		}

		/// <summary>
		/// Walks backward from the ready object and counts it too. With scans 40, 70, 90, 100, a
		/// ready index of 3 and 20 before-scans, the walk stops at 70 because 70 + 20 &lt; 100,
		/// giving 2.
		/// </summary>
		public int GetWavesBeforeReady() {
			if (m_readyIndex >= m_objectTrain.Count)
				return 0;
			ulong readyScan = (m_objectTrain[m_readyIndex] as IScan).Scan;
			int i;

			for (i = m_readyIndex; i >= 0; i--) {
				IScan halfWave = m_objectTrain[i] as IScan;
				if (halfWave.Scan + m_readyBeforeScans < readyScan)
					break;
			}
			return m_readyIndex - i;
		}

		/// <summary>
		/// A fresh history list is allocated instead of clearing it, and the onset returns to the
		/// unset marker so the next SetTrainOnsetScanIfNotSet takes effect.
		/// </summary>
		public void Reset() {
			m_objectTrain.Clear();
			m_readyIndex = 0;

			m_trainOnsetScan = UInt32.MaxValue;
			m_lastExamScan = HalfWave.UNDEFINED_SCAN;
			m_trainParamHistory = new ArrayList((int)m_trainParamHistorySize);
		}

		public virtual void CalculateParams() {
		}

	}

	[ComVisible(false)]
	public class EdtForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Panel eegPanel;
		private System.Windows.Forms.Panel graphPanel;
		private RunToolbar runToolbar;
		private HeadControl headControl;
		private System.Windows.Forms.Splitter splitterVert;

		private EdtAnalyzer m_edtAnalyzer;
		private FenreLin.BData.ExamContainer m_examContainer;
		public FenreLin.BData.ExamContainer ExamContainer { get { return m_examContainer; } }

		public EdtAnalyzer Analyzer {
			set { m_edtAnalyzer = value; }
		}

		public Panel EegPanel {
			get { return eegPanel; }
		}

		public Panel GraphPanel {
			get { return graphPanel; }
		}

		private System.Windows.Forms.TextBox textBoxHelp;

		private System.Windows.Forms.ColumnHeader columnHeaderChannel;
		private System.Windows.Forms.ColumnHeader columnHeaderSpikes;
		private System.Windows.Forms.ListView listViewOutput;
		public ListView ListViewOutput {
			get { return listViewOutput; }
		}

		public HeadControl HeadControl {
			get { return headControl; }
		}

		public void SetElectrodes(ElectrodeArray electrodes) {
			headControl.Reset(electrodes);
		}

		/// <summary>
		/// Links the toolbar and analyzer in both directions after InitializeComponent has created
		/// the toolbar.
		/// </summary>
		public EdtForm(EdtAnalyzer edtAnalyzer) {
			InitializeComponent();
			m_edtAnalyzer = edtAnalyzer;

			// unuseful in demo versions
			runToolbar.ButtonPrint.Visible = false;
			runToolbar.ButtonPrintPreview.Visible = false;

			textBoxHelp.Text = "\r\n" +
				"Demo version of Spike&Seizure Detector plug-in from FenreLin, Inc.\r\n\r\n" +

				"This plug-in program detects spikes and seizures in EEG.\r\n" +
				"Left panel shows in color spike distribution on the standard 10-20 scalp electrodes.\r\n" +
				"Right panel shows spike table for current spike train.\r\n" +
				"\r\n" +
				"To start detection select channels on the bottom EEG screen\r\n" +
				"using left mouse and press ‘Start’ button.\r\n" +
				"\r\n" +
				"To change settings use ‘Setup…’ button.\r\n" +
				"To change actions if event detected use ‘Action Settings’ tab in ‘Setup...’ dialog.";
			
			runToolbar.EegAnalyzer = edtAnalyzer;
			edtAnalyzer.RunToolbar = runToolbar;
		}

		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EdtForm));
			this.eegPanel = new System.Windows.Forms.Panel();
			this.headControl = new HeadControl();
			this.graphPanel = new System.Windows.Forms.Panel();
			this.listViewOutput = new System.Windows.Forms.ListView();
			this.columnHeaderChannel = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSpikes = new System.Windows.Forms.ColumnHeader();
			this.m_examContainer = new FenreLin.BData.ExamContainer();
			this.textBoxHelp = new System.Windows.Forms.TextBox();
			this.splitterVert = new System.Windows.Forms.Splitter();
			this.runToolbar = new EegAnalyzersB.RunToolbar();
			this.eegPanel.SuspendLayout();
			this.graphPanel.SuspendLayout();
			this.SuspendLayout();
				// 
				// eegPanel
				// 
			this.eegPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(248)))));
			this.eegPanel.Controls.Add(this.headControl);
			this.eegPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.eegPanel.Location = new System.Drawing.Point(0, 0);
			this.eegPanel.Name = "eegPanel";
			this.eegPanel.Size = new System.Drawing.Size(200, 352);
			this.eegPanel.TabIndex = 1;
			this.eegPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.eegPanel_Paint);
			this.eegPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.eegPanel_MouseUp);
			this.eegPanel.SizeChanged += new System.EventHandler(this.eegPanel_SizeChanged);
				// 
				// headControl
				// 
			this.headControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("headControl.BackgroundImage")));
			this.headControl.ColorHigh = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.headControl.ColorLow = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
			this.headControl.Location = new System.Drawing.Point(0, 0);
			this.headControl.Name = "headControl";
			this.headControl.Size = new System.Drawing.Size(200, 256);
			this.headControl.TabIndex = 3;
			this.headControl.ValueMax = 0;
				// 
				// graphPanel
				// 
			this.graphPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.graphPanel.Controls.Add(this.listViewOutput);
			this.graphPanel.Controls.Add(this.m_examContainer);
			this.graphPanel.Controls.Add(this.textBoxHelp);
			this.graphPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.graphPanel.Location = new System.Drawing.Point(204, 0);
			this.graphPanel.Name = "graphPanel";
			this.graphPanel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.graphPanel.Size = new System.Drawing.Size(784, 352);
			this.graphPanel.TabIndex = 4;
			this.graphPanel.Resize += new System.EventHandler(this.graphPanel_SizeChanged);
			this.graphPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.graphPanel_Paint);
			this.graphPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graphPanel_MouseUp);
				// 
				// listViewOutput
				// 
			this.listViewOutput.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					 this.columnHeaderChannel,
																					 this.columnHeaderSpikes});
			this.listViewOutput.Dock = System.Windows.Forms.DockStyle.Right;
			this.listViewOutput.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewOutput.Location = new System.Drawing.Point(616, 0);
			this.listViewOutput.Name = "listViewOutput";
			this.listViewOutput.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.listViewOutput.Size = new System.Drawing.Size(168, 352);
			this.listViewOutput.TabIndex = 0;
			this.listViewOutput.UseCompatibleStateImageBehavior = false;
			this.listViewOutput.View = System.Windows.Forms.View.Details;
				// 
				// columnHeaderChannel
				// 
			this.columnHeaderChannel.Text = "Channel name";
			this.columnHeaderChannel.Width = 98;
				// 
				// columnHeaderSpikes
				// 
			this.columnHeaderSpikes.Text = "# of spikes";
			this.columnHeaderSpikes.Width = 66;
				// 
				// m_examContainer
				// 
			this.m_examContainer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.m_examContainer.Location = new System.Drawing.Point(0, 0);
			this.m_examContainer.Name = "m_examContainer";
			this.m_examContainer.Size = new System.Drawing.Size(610, 352);
			this.m_examContainer.TabIndex = 2;
				// 
				// textBoxHelp
				// 
			this.textBoxHelp.AcceptsReturn = true;
			this.textBoxHelp.BackColor = System.Drawing.Color.Honeydew;
			this.textBoxHelp.Dock = System.Windows.Forms.DockStyle.Left;
			this.textBoxHelp.Location = new System.Drawing.Point(0, 0);
			this.textBoxHelp.Multiline = true;
			this.textBoxHelp.Name = "textBoxHelp";
			this.textBoxHelp.ReadOnly = true;
			this.textBoxHelp.Size = new System.Drawing.Size(193, 352);
			this.textBoxHelp.TabIndex = 7;
			this.textBoxHelp.Text = "Demo version of SpikeDetector plug-in from FenreLin, Inc.";
			this.textBoxHelp.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.textBoxHelp.WordWrap = false;
				// 
				// splitterVert
				// 
			this.splitterVert.Location = new System.Drawing.Point(200, 0);
			this.splitterVert.Name = "splitterVert";
			this.splitterVert.Size = new System.Drawing.Size(4, 352);
			this.splitterVert.TabIndex = 5;
			this.splitterVert.TabStop = false;
			this.splitterVert.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitterVert_MouseUp);
				// 
				// runToolbar
				// 
			this.runToolbar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.runToolbar.EegAnalyzer = null;
			this.runToolbar.Location = new System.Drawing.Point(0, 352);
			this.runToolbar.Name = "runToolbar";
			this.runToolbar.Size = new System.Drawing.Size(988, 24);
			this.runToolbar.TabIndex = 6;
				// 
				// EdtForm
				// 
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(988, 376);
			this.ControlBox = false;
			this.Controls.Add(this.graphPanel);
			this.Controls.Add(this.splitterVert);
			this.Controls.Add(this.eegPanel);
			this.Controls.Add(this.runToolbar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EdtForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Edt Form";
			this.Activated += new System.EventHandler(this.EdtForm_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EdtForm_Closing);
			this.eegPanel.ResumeLayout(false);
			this.graphPanel.ResumeLayout(false);
			this.graphPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		private void splitter1_SplitterMoved(object sender, SplitterEventArgs e) {
		}

		private void eegPanel_Paint(object sender, PaintEventArgs e) {
		}

		private void eegPanel_SizeChanged(object sender, System.EventArgs e) {
			Panel eegPanel = (Panel)sender;
			// Passes the resized panel on so the analyzer can adapt its drawing to the new size.
			m_edtAnalyzer.ScreenEegSizeChanged(eegPanel);
		}

		private void graphPanel_SizeChanged(object sender, System.EventArgs e) {
		}

		private void graphPanel_Paint(object sender, PaintEventArgs e) {
		}

		private void EdtForm_Activated(object sender, System.EventArgs e) {
		}



		private void splitterVert_MouseUp(object sender, MouseEventArgs e) {
			// Mouse releases on the splitter and the left panel hand keyboard focus back to the
			// analyzer's client.
			m_edtAnalyzer.GiveFocusToClient();
		}

		private void eegPanel_MouseUp(object sender, MouseEventArgs e) {
			m_edtAnalyzer.GiveFocusToClient();
		}

		/// <summary>
		/// A left click creates an event while analysis is running and requests events otherwise; a
		/// right click deletes events.
		/// </summary>
		private void graphPanel_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				if (m_edtAnalyzer.RunAnalyzerState == RunAnalyzerState.Analyzing) {
					m_edtAnalyzer.GenerateEdtEvent();
				} else {
					m_edtAnalyzer.RequestEvents();
				}
			} else if (e.Button == MouseButtons.Right) {
				m_edtAnalyzer.DeleteEvents();
			}
		}

		private void EdtForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Settings are saved every time the form closes.
			m_edtAnalyzer.SaveSettings();
		}
	}
}
