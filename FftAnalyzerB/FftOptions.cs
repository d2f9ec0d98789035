/*
 * A Windows Forms user control that edits the FFT settings held by the analyzer passed to its
 * constructor. When the control loads, it copies each setting into a control, and a zero value is
 * shown as "auto". Apply reads the controls back into the same settings object, and any text that
 * does not parse becomes 0, so "auto" round-trips as 0. The spectral edge and artifact rejection
 * controls start hidden and Apply never reads them; their handlers only enable or disable
 * companion controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FftAnalyzerB {
	/// <summary>
	/// Apply is the member that carries out IOptionsAppliable, copying the edited values into the
	/// analyzer.
	/// </summary>
	public class FftOptions : UserControl, EegAnalyzersB.IOptionsAppliable {

		System.Windows.Forms.Label labelFreq;
		System.Windows.Forms.ComboBox comboBoxEpochLength;
		System.Windows.Forms.Label labelEpochLength;
		System.Windows.Forms.ComboBox comboBoxFrequency;
		System.ComponentModel.Container components;
		System.Windows.Forms.GroupBox groupBox1;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.CheckBox checkBoxSpecEdge;
		System.Windows.Forms.ComboBox comboBoxSpecEdgeValue;
		System.Windows.Forms.ComboBox comboBoxSpecEdgeMode;
		System.Windows.Forms.Label labelSpecEdgeValue;
		System.Windows.Forms.Label labelSpecEdgeMode;
		System.Windows.Forms.GroupBox groupBoxPrint;
		System.Windows.Forms.Label labelFolderPath;
		System.Windows.Forms.Label labelArtifact;
		System.Windows.Forms.GroupBox groupBox2;
		System.Windows.Forms.ComboBox comboBoxArtifactRejectionTraces;
		System.Windows.Forms.Label labelSaveResults;
		System.Windows.Forms.CheckBox checkBoxArtifactRejection;
		System.Windows.Forms.Label labelArtifactRejectionTraces;
		System.Windows.Forms.Label labelMinFrequency;
		System.Windows.Forms.ComboBox comboBoxMinFreq;
		System.Windows.Forms.Label labelYmax;
		System.Windows.Forms.ComboBox comboBoxYmax;
		System.Windows.Forms.Label labelSettings;
		System.Windows.Forms.GroupBox groupBoxSettings;
		System.Windows.Forms.TextBox textBoxFolderPath;
		System.Windows.Forms.Button buttonBrowse;
		System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		System.Windows.Forms.ComboBox comboBoxNPointsFFT;
		System.Windows.Forms.Label labelNPointsFFT;
		/// <summary>
		/// Load and Apply both work only through this analyzer's FftSettings, so it must be set
		/// before either runs.
		/// </summary>
		FftAnalyzer m_analyzer;
		
		private System.Windows.Forms.GroupBox groupBoxResampling;
		private System.Windows.Forms.RadioButton radioButtonNoAverage;
		private System.Windows.Forms.RadioButton radioButtonAverage;
		private System.Windows.Forms.CheckBox checkBoxShow0Hz;
		
		public FftOptions(FftAnalyzer analyzer) {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_analyzer = analyzer;
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class is disposed whether or not components existed.
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            this.comboBoxEpochLength = new System.Windows.Forms.ComboBox();
            this.labelEpochLength = new System.Windows.Forms.Label();
            this.labelFreq = new System.Windows.Forms.Label();
            this.comboBoxFrequency = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxSpecEdge = new System.Windows.Forms.CheckBox();
            this.comboBoxSpecEdgeValue = new System.Windows.Forms.ComboBox();
            this.comboBoxSpecEdgeMode = new System.Windows.Forms.ComboBox();
            this.labelSpecEdgeValue = new System.Windows.Forms.Label();
            this.labelSpecEdgeMode = new System.Windows.Forms.Label();
            this.groupBoxPrint = new System.Windows.Forms.GroupBox();
            this.labelSaveResults = new System.Windows.Forms.Label();
            this.labelFolderPath = new System.Windows.Forms.Label();
            this.labelArtifact = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelArtifactRejectionTraces = new System.Windows.Forms.Label();
            this.comboBoxArtifactRejectionTraces = new System.Windows.Forms.ComboBox();
            this.checkBoxArtifactRejection = new System.Windows.Forms.CheckBox();
            this.labelMinFrequency = new System.Windows.Forms.Label();
            this.comboBoxMinFreq = new System.Windows.Forms.ComboBox();
            this.labelYmax = new System.Windows.Forms.Label();
            this.comboBoxYmax = new System.Windows.Forms.ComboBox();
            this.labelSettings = new System.Windows.Forms.Label();
            this.groupBoxSettings = new System.Windows.Forms.GroupBox();
            this.textBoxFolderPath = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.comboBoxNPointsFFT = new System.Windows.Forms.ComboBox();
            this.labelNPointsFFT = new System.Windows.Forms.Label();
            this.groupBoxResampling = new System.Windows.Forms.GroupBox();
            this.radioButtonNoAverage = new System.Windows.Forms.RadioButton();
            this.radioButtonAverage = new System.Windows.Forms.RadioButton();
            this.checkBoxShow0Hz = new System.Windows.Forms.CheckBox();
            this.groupBoxResampling.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxEpochLength
            // 
            this.comboBoxEpochLength.Items.AddRange(new object[] {
            "auto",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23",
            "24",
            "25",
            "26",
            "27",
            "28",
            "29",
            "30"});
            this.comboBoxEpochLength.Location = new System.Drawing.Point(342, 46);
            this.comboBoxEpochLength.Name = "comboBoxEpochLength";
            this.comboBoxEpochLength.Size = new System.Drawing.Size(88, 21);
            this.comboBoxEpochLength.TabIndex = 0;
            // 
            // labelEpochLength
            // 
            this.labelEpochLength.Location = new System.Drawing.Point(339, 34);
            this.labelEpochLength.Name = "labelEpochLength";
            this.labelEpochLength.Size = new System.Drawing.Size(104, 12);
            this.labelEpochLength.TabIndex = 1;
            this.labelEpochLength.Text = "Epoch length (sec):";
            // 
            // labelFreq
            // 
            this.labelFreq.Location = new System.Drawing.Point(112, 34);
            this.labelFreq.Name = "labelFreq";
            this.labelFreq.Size = new System.Drawing.Size(119, 12);
            this.labelFreq.TabIndex = 2;
            this.labelFreq.Text = "Frequency range (Hz):";
            // 
            // comboBoxFrequency
            // 
            this.comboBoxFrequency.Items.AddRange(new object[] {
            "auto",
            "0.1",
            "0.5",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15",
            "16",
            "17",
            "18",
            "19",
            "20",
            "21",
            "22",
            "23",
            "24",
            "25",
            "26",
            "27",
            "28",
            "29",
            "30",
            "32",
            "60",
            "64",
            "120",
            "128"});
            this.comboBoxFrequency.Location = new System.Drawing.Point(116, 46);
            this.comboBoxFrequency.Name = "comboBoxFrequency";
            this.comboBoxFrequency.Size = new System.Drawing.Size(103, 21);
            this.comboBoxFrequency.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(64, 156);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(382, 4);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 152);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Spectral edge";
            this.label1.Visible = false;
            // 
            // checkBoxSpecEdge
            // 
            this.checkBoxSpecEdge.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBoxSpecEdge.Location = new System.Drawing.Point(44, 176);
            this.checkBoxSpecEdge.Name = "checkBoxSpecEdge";
            this.checkBoxSpecEdge.Size = new System.Drawing.Size(56, 20);
            this.checkBoxSpecEdge.TabIndex = 6;
            this.checkBoxSpecEdge.Text = "Show";
            this.checkBoxSpecEdge.Visible = false;
            this.checkBoxSpecEdge.CheckedChanged += new System.EventHandler(this.checkBoxSpecEdge_CheckedChanged);
            // 
            // comboBoxSpecEdgeValue
            // 
            this.comboBoxSpecEdgeValue.Items.AddRange(new object[] {
            "70",
            "80",
            "90",
            "95",
            "97"});
            this.comboBoxSpecEdgeValue.Location = new System.Drawing.Point(116, 176);
            this.comboBoxSpecEdgeValue.Name = "comboBoxSpecEdgeValue";
            this.comboBoxSpecEdgeValue.Size = new System.Drawing.Size(76, 21);
            this.comboBoxSpecEdgeValue.TabIndex = 7;
            this.comboBoxSpecEdgeValue.Visible = false;
            // 
            // comboBoxSpecEdgeMode
            // 
            this.comboBoxSpecEdgeMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSpecEdgeMode.Items.AddRange(new object[] {
            "Boxes",
            "Lines"});
            this.comboBoxSpecEdgeMode.Location = new System.Drawing.Point(228, 176);
            this.comboBoxSpecEdgeMode.Name = "comboBoxSpecEdgeMode";
            this.comboBoxSpecEdgeMode.Size = new System.Drawing.Size(76, 21);
            this.comboBoxSpecEdgeMode.TabIndex = 8;
            this.comboBoxSpecEdgeMode.Visible = false;
            // 
            // labelSpecEdgeValue
            // 
            this.labelSpecEdgeValue.Location = new System.Drawing.Point(116, 164);
            this.labelSpecEdgeValue.Name = "labelSpecEdgeValue";
            this.labelSpecEdgeValue.Size = new System.Drawing.Size(68, 12);
            this.labelSpecEdgeValue.TabIndex = 9;
            this.labelSpecEdgeValue.Text = "Value (%):";
            this.labelSpecEdgeValue.Visible = false;
            // 
            // labelSpecEdgeMode
            // 
            this.labelSpecEdgeMode.Location = new System.Drawing.Point(232, 164);
            this.labelSpecEdgeMode.Name = "labelSpecEdgeMode";
            this.labelSpecEdgeMode.Size = new System.Drawing.Size(68, 12);
            this.labelSpecEdgeMode.TabIndex = 10;
            this.labelSpecEdgeMode.Text = "Show with:";
            this.labelSpecEdgeMode.Visible = false;
            // 
            // groupBoxPrint
            // 
            this.groupBoxPrint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxPrint.Location = new System.Drawing.Point(66, 264);
            this.groupBoxPrint.Name = "groupBoxPrint";
            this.groupBoxPrint.Size = new System.Drawing.Size(380, 3);
            this.groupBoxPrint.TabIndex = 11;
            this.groupBoxPrint.TabStop = false;
            // 
            // labelSaveResults
            // 
            this.labelSaveResults.Location = new System.Drawing.Point(16, 260);
            this.labelSaveResults.Name = "labelSaveResults";
            this.labelSaveResults.Size = new System.Drawing.Size(68, 12);
            this.labelSaveResults.TabIndex = 12;
            this.labelSaveResults.Text = "Save results";
            // 
            // labelFolderPath
            // 
            this.labelFolderPath.Location = new System.Drawing.Point(41, 280);
            this.labelFolderPath.Name = "labelFolderPath";
            this.labelFolderPath.Size = new System.Drawing.Size(72, 12);
            this.labelFolderPath.TabIndex = 14;
            this.labelFolderPath.Text = "Folder path:";
            // 
            // labelArtifact
            // 
            this.labelArtifact.Location = new System.Drawing.Point(16, 208);
            this.labelArtifact.Name = "labelArtifact";
            this.labelArtifact.Size = new System.Drawing.Size(88, 12);
            this.labelArtifact.TabIndex = 15;
            this.labelArtifact.Text = "Artifact rejection";
            this.labelArtifact.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Location = new System.Drawing.Point(104, 212);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(342, 4);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "groupBox2";
            this.groupBox2.Visible = false;
            // 
            // labelArtifactRejectionTraces
            // 
            this.labelArtifactRejectionTraces.Location = new System.Drawing.Point(116, 220);
            this.labelArtifactRejectionTraces.Name = "labelArtifactRejectionTraces";
            this.labelArtifactRejectionTraces.Size = new System.Drawing.Size(96, 12);
            this.labelArtifactRejectionTraces.TabIndex = 17;
            this.labelArtifactRejectionTraces.Text = "Number of traces:";
            this.labelArtifactRejectionTraces.Visible = false;
            // 
            // comboBoxArtifactRejectionTraces
            // 
            this.comboBoxArtifactRejectionTraces.Items.AddRange(new object[] {
            "10",
            "20",
            "30",
            "40",
            "50"});
            this.comboBoxArtifactRejectionTraces.Location = new System.Drawing.Point(116, 232);
            this.comboBoxArtifactRejectionTraces.Name = "comboBoxArtifactRejectionTraces";
            this.comboBoxArtifactRejectionTraces.Size = new System.Drawing.Size(76, 21);
            this.comboBoxArtifactRejectionTraces.TabIndex = 18;
            this.comboBoxArtifactRejectionTraces.Visible = false;
            // 
            // checkBoxArtifactRejection
            // 
            this.checkBoxArtifactRejection.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBoxArtifactRejection.Location = new System.Drawing.Point(44, 232);
            this.checkBoxArtifactRejection.Name = "checkBoxArtifactRejection";
            this.checkBoxArtifactRejection.Size = new System.Drawing.Size(40, 16);
            this.checkBoxArtifactRejection.TabIndex = 19;
            this.checkBoxArtifactRejection.Text = "On";
            this.checkBoxArtifactRejection.Visible = false;
            this.checkBoxArtifactRejection.CheckedChanged += new System.EventHandler(this.checkBoxArtifactRejection_CheckedChanged);
            // 
            // labelMinFrequency
            // 
            this.labelMinFrequency.Location = new System.Drawing.Point(339, 82);
            this.labelMinFrequency.Name = "labelMinFrequency";
            this.labelMinFrequency.Size = new System.Drawing.Size(114, 14);
            this.labelMinFrequency.TabIndex = 21;
            this.labelMinFrequency.Text = "Min frequency (Hz):";
            // 
            // comboBoxMinFreq
            // 
            this.comboBoxMinFreq.Items.AddRange(new object[] {
            "auto",
            "0.01",
            "0.05",
            "0.1",
            "1.0",
            "1.5",
            "2.0",
            "2.5",
            "3.0",
            "5.0",
            "10.0"});
            this.comboBoxMinFreq.Location = new System.Drawing.Point(342, 94);
            this.comboBoxMinFreq.Name = "comboBoxMinFreq";
            this.comboBoxMinFreq.Size = new System.Drawing.Size(88, 21);
            this.comboBoxMinFreq.TabIndex = 22;
            // 
            // labelYmax
            // 
            this.labelYmax.Location = new System.Drawing.Point(40, 34);
            this.labelYmax.Name = "labelYmax";
            this.labelYmax.Size = new System.Drawing.Size(48, 12);
            this.labelYmax.TabIndex = 23;
            this.labelYmax.Text = "Ymax:";
            // 
            // comboBoxYmax
            // 
            this.comboBoxYmax.Items.AddRange(new object[] {
            "auto",
            "0.1",
            "0.5",
            "1.0",
            "1.5",
            "2.0",
            "5.0",
            "10.0",
            "20.0",
            "50.0",
            "90.0",
            "100.0",
            "200.0",
            "500.0",
            "1000.0",
            "2000.0",
            "5000.0",
            "10000.0"});
            this.comboBoxYmax.Location = new System.Drawing.Point(44, 46);
            this.comboBoxYmax.Name = "comboBoxYmax";
            this.comboBoxYmax.Size = new System.Drawing.Size(56, 21);
            this.comboBoxYmax.TabIndex = 24;
            // 
            // labelSettings
            // 
            this.labelSettings.Location = new System.Drawing.Point(16, 12);
            this.labelSettings.Name = "labelSettings";
            this.labelSettings.Size = new System.Drawing.Size(48, 12);
            this.labelSettings.TabIndex = 25;
            this.labelSettings.Text = "Settings";
            // 
            // groupBoxSettings
            // 
            this.groupBoxSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSettings.Location = new System.Drawing.Point(60, 16);
            this.groupBoxSettings.Name = "groupBoxSettings";
            this.groupBoxSettings.Size = new System.Drawing.Size(386, 3);
            this.groupBoxSettings.TabIndex = 26;
            this.groupBoxSettings.TabStop = false;
            // 
            // textBoxFolderPath
            // 
            this.textBoxFolderPath.Location = new System.Drawing.Point(43, 297);
            this.textBoxFolderPath.Name = "textBoxFolderPath";
            this.textBoxFolderPath.Size = new System.Drawing.Size(322, 20);
            this.textBoxFolderPath.TabIndex = 38;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(374, 295);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(71, 25);
            this.buttonBrowse.TabIndex = 39;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // comboBoxNPointsFFT
            // 
            this.comboBoxNPointsFFT.Items.AddRange(new object[] {
            "auto",
            "2",
            "4",
            "8",
            "16",
            "32",
            "64",
            "128",
            "256",
            "512",
            "1024",
            "2048",
            "4096",
            "8192",
            "16384",
            "32768",
            "65536",
            "131072",
            "262144",
            "524288",
            "1048576"});
            this.comboBoxNPointsFFT.Location = new System.Drawing.Point(229, 46);
            this.comboBoxNPointsFFT.Name = "comboBoxNPointsFFT";
            this.comboBoxNPointsFFT.Size = new System.Drawing.Size(88, 21);
            this.comboBoxNPointsFFT.TabIndex = 41;
            // 
            // labelNPointsFFT
            // 
            this.labelNPointsFFT.Location = new System.Drawing.Point(225, 34);
            this.labelNPointsFFT.Name = "labelNPointsFFT";
            this.labelNPointsFFT.Size = new System.Drawing.Size(100, 12);
            this.labelNPointsFFT.TabIndex = 40;
            this.labelNPointsFFT.Text = "# points in FFT:";
            // 
            // groupBoxResampling
            // 
            this.groupBoxResampling.Controls.Add(this.radioButtonNoAverage);
            this.groupBoxResampling.Controls.Add(this.radioButtonAverage);
            this.groupBoxResampling.Location = new System.Drawing.Point(43, 77);
            this.groupBoxResampling.Name = "groupBoxResampling";
            this.groupBoxResampling.Size = new System.Drawing.Size(110, 60);
            this.groupBoxResampling.TabIndex = 42;
            this.groupBoxResampling.TabStop = false;
            this.groupBoxResampling.Text = "Resampling";
            // 
            // radioButtonNoAverage
            // 
            this.radioButtonNoAverage.AutoSize = true;
            this.radioButtonNoAverage.Location = new System.Drawing.Point(6, 39);
            this.radioButtonNoAverage.Name = "radioButtonNoAverage";
            this.radioButtonNoAverage.Size = new System.Drawing.Size(81, 17);
            this.radioButtonNoAverage.TabIndex = 1;
            this.radioButtonNoAverage.TabStop = true;
            this.radioButtonNoAverage.Text = "No average";
            this.radioButtonNoAverage.UseVisualStyleBackColor = true;
            // 
            // radioButtonAverage
            // 
            this.radioButtonAverage.AutoSize = true;
            this.radioButtonAverage.Checked = true;
            this.radioButtonAverage.Location = new System.Drawing.Point(6, 19);
            this.radioButtonAverage.Name = "radioButtonAverage";
            this.radioButtonAverage.Size = new System.Drawing.Size(65, 17);
            this.radioButtonAverage.TabIndex = 0;
            this.radioButtonAverage.TabStop = true;
            this.radioButtonAverage.Text = "Average";
            this.radioButtonAverage.UseVisualStyleBackColor = true;
            // 
            // checkBoxShow0Hz
            // 
            this.checkBoxShow0Hz.AutoSize = true;
            this.checkBoxShow0Hz.Checked = true;
            this.checkBoxShow0Hz.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShow0Hz.Location = new System.Drawing.Point(229, 98);
            this.checkBoxShow0Hz.Name = "checkBoxShow0Hz";
            this.checkBoxShow0Hz.Size = new System.Drawing.Size(78, 17);
            this.checkBoxShow0Hz.TabIndex = 43;
            this.checkBoxShow0Hz.Text = "Show 0 Hz";
            this.checkBoxShow0Hz.UseVisualStyleBackColor = true;
            // 
            // FftOptions
            // 
            this.Controls.Add(this.checkBoxShow0Hz);
            this.Controls.Add(this.groupBoxResampling);
            this.Controls.Add(this.comboBoxNPointsFFT);
            this.Controls.Add(this.labelNPointsFFT);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxFolderPath);
            this.Controls.Add(this.groupBoxSettings);
            this.Controls.Add(this.labelSettings);
            this.Controls.Add(this.comboBoxYmax);
            this.Controls.Add(this.labelYmax);
            this.Controls.Add(this.comboBoxMinFreq);
            this.Controls.Add(this.labelMinFrequency);
            this.Controls.Add(this.checkBoxArtifactRejection);
            this.Controls.Add(this.comboBoxArtifactRejectionTraces);
            this.Controls.Add(this.labelArtifactRejectionTraces);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.labelArtifact);
            this.Controls.Add(this.labelFolderPath);
            this.Controls.Add(this.labelSaveResults);
            this.Controls.Add(this.groupBoxPrint);
            this.Controls.Add(this.labelSpecEdgeMode);
            this.Controls.Add(this.labelSpecEdgeValue);
            this.Controls.Add(this.comboBoxSpecEdgeMode);
            this.Controls.Add(this.comboBoxSpecEdgeValue);
            this.Controls.Add(this.checkBoxSpecEdge);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.comboBoxFrequency);
            this.Controls.Add(this.labelFreq);
            this.Controls.Add(this.labelEpochLength);
            this.Controls.Add(this.comboBoxEpochLength);
            this.Name = "FftOptions";
            this.Size = new System.Drawing.Size(462, 328);
            this.Tag = "FFT";
            this.Load += new System.EventHandler(this.Options_Load);
            this.groupBoxResampling.ResumeLayout(false);
            this.groupBoxResampling.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public void Apply() 
		{
			// Each value starts at 0 and keeps it when Convert throws, which happens for "auto",
			// empty text or other non-numeric input, so every unparsable entry means auto.
			float ymax = 0;
			try {
				ymax = Convert.ToSingle(comboBoxYmax.Text);
			} catch {}

			int epochLength = 0;
			try {
				// The text is parsed as a double and then truncated, so "2.7" becomes 2.
				epochLength = (int)Convert.ToDouble(comboBoxEpochLength.Text);
			} catch {}

			int nPointsFFT = 0;
			try {
				// Convert.ToInt32 rejects decimal text such as "256.0", which leaves 0, meaning
				// auto.
				nPointsFFT = Convert.ToInt32(comboBoxNPointsFFT.Text);
			} catch {}

			float frequencyRange = 0;
			try {
				frequencyRange = Convert.ToSingle(comboBoxFrequency.Text);
			} catch {}

			float minFreq = 0;
			try {
				minFreq = Convert.ToSingle(comboBoxMinFreq.Text);
			} catch {}

			m_analyzer.FftSettings.Ymax = ymax;
			// An epoch length other than 0 wins; otherwise it is derived from the min frequency as
			// 1/minFreq, rounded to 3 decimals (the float 0.1 gives 9.9999998) and then truncated.
			// For example, 0.01 Hz gives 100 s and 0.1 Hz 10 s. Any min frequency above 1 Hz
			// truncates to 0, which is the same as auto.
			m_analyzer.FftSettings.EpochLengthSec = epochLength!=0 ? epochLength : minFreq!=0 ? (int)Math.Round(1d/minFreq, 3) : 0;
			m_analyzer.FftSettings.NumberOfPointsInFFT = nPointsFFT;
			m_analyzer.FftSettings.FreqRangeHz = frequencyRange;
			try {
				m_analyzer.FftSettings.AverageWhenResampling = radioButtonAverage.Checked;
			} catch {
			}
			m_analyzer.FftSettings.SaveResultsFolder = textBoxFolderPath.Text;
			m_analyzer.FftSettings.Show0Hz = checkBoxShow0Hz.Checked;
		}

		/// <summary>
		/// Only the Enabled state of the value and mode controls follows the check box; nothing
		/// here reaches the settings.
		/// </summary>
		private void checkBoxSpecEdge_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkBoxSpecEdge.Checked) {
				labelSpecEdgeValue.Enabled = true;
				comboBoxSpecEdgeValue.Enabled = true;
				labelSpecEdgeMode.Enabled = true;
				comboBoxSpecEdgeMode.Enabled = true;
			} else {
				labelSpecEdgeValue.Enabled = false;
				comboBoxSpecEdgeValue.Enabled = false;
				labelSpecEdgeMode.Enabled = false;
				comboBoxSpecEdgeMode.Enabled = false;
			}
		}

		private void Options_Load(object sender, System.EventArgs e)
		{
			comboBoxNPointsFFT.Text = m_analyzer.FftSettings.NumberOfPointsInFFT==0 ? "auto" : m_analyzer.FftSettings.NumberOfPointsInFFT.ToString();
			comboBoxEpochLength.Text = m_analyzer.FftSettings.EpochLengthSec==0 ? "auto" : m_analyzer.FftSettings.EpochLengthSec.ToString();
			// No minimum frequency is stored, so it is shown as the reciprocal of the epoch
			// length; for example, 4 s shows 0.25. After this, both boxes are non-zero, and Apply
			// keeps the epoch length.
			comboBoxMinFreq.Text = m_analyzer.FftSettings.EpochLengthSec==0 ? "auto" : (1.0f/m_analyzer.FftSettings.EpochLengthSec).ToString();
			comboBoxFrequency.Text = m_analyzer.FftSettings.FreqRangeHz==0 ? "auto" : m_analyzer.FftSettings.FreqRangeHz.ToString();
			// Both radio buttons share the resampling group box, so checking one unchecks the
			// other.
			if (m_analyzer.FftSettings.AverageWhenResampling) {
				radioButtonAverage.Checked = true;
			} else {
				radioButtonNoAverage.Checked = true;
			}
			comboBoxYmax.Text = m_analyzer.FftSettings.Ymax==0 ? "auto" : m_analyzer.FftSettings.Ymax.ToString();
			textBoxFolderPath.Text = m_analyzer.FftSettings.SaveResultsFolder;
			checkBoxShow0Hz.Checked = m_analyzer.FftSettings.Show0Hz;
		}

		private void checkBoxArtifactRejection_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkBoxArtifactRejection.Checked) {
				labelArtifactRejectionTraces.Enabled = true;
				comboBoxArtifactRejectionTraces.Enabled = true;
			} else {
				labelArtifactRejectionTraces.Enabled = false;
				comboBoxArtifactRejectionTraces.Enabled = false;
			}
		}

		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			// The dialog opens at the current path, and the text box changes only when the user
			// confirms with OK.
			folderBrowserDialog.SelectedPath = textBoxFolderPath.Text;
			DialogResult result = folderBrowserDialog.ShowDialog();
			if (result==DialogResult.OK) {
				textBoxFolderPath.Text = folderBrowserDialog.SelectedPath;
			}
		}



	}
}
