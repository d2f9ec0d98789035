using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EegAnalyzersB;

namespace EdtAnalyzer
{
	public class SpikeOptions : System.Windows.Forms.UserControl, IOptionsModifiable
	{
		private System.Windows.Forms.CheckBox SensibleFieldCheckBox;
		private System.Windows.Forms.Label MsecAfterLabel;
		private System.Windows.Forms.TextBox MsecAfter;
		private System.Windows.Forms.Label UseAfterLabel;
		private System.Windows.Forms.Label UseBeforeLabel;
		private System.Windows.Forms.Label MsecBeforeLabel;
		private System.Windows.Forms.TextBox MsecBefore;
		private System.Windows.Forms.CheckBox SlowerAfterSpikeCheckBox;
		private System.Windows.Forms.Label RiseTimeFromLabel;
		private System.Windows.Forms.Label DurationFromLabel;
		private System.Windows.Forms.Label PeakAmpFromLabel;
		private System.Windows.Forms.Label DurationMsecLabel;
		private System.Windows.Forms.TextBox DurationTo;
		private System.Windows.Forms.Label DurationToLabel;
		private System.Windows.Forms.TextBox DurationFrom;
		private System.Windows.Forms.Label DurationHeightLabel;
		private System.Windows.Forms.ComboBox DurationLevelComboBox;
		private System.Windows.Forms.CheckBox DurationCheckBox;
		private System.Windows.Forms.CheckBox FallBiggerRiseCheckBox;
		private System.Windows.Forms.Label RiseTimeMsecLabel;
		private System.Windows.Forms.TextBox RiseTimeTo;
		private System.Windows.Forms.Label RiseTimeToLabel;
		private System.Windows.Forms.TextBox RiseTimeFrom;
		private System.Windows.Forms.CheckBox RiseTimeCheckBox;
		private System.Windows.Forms.TextBox PeakAmpTo;
		private System.Windows.Forms.Label PeakAmpToLabel;
		private System.Windows.Forms.TextBox PeakAmpFrom;
		private System.Windows.Forms.CheckBox PeakAmpCheckBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label MeasureDurationLabel;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxFreqSlower;
		private System.Windows.Forms.Label SpikeTypeLabel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Per-instance counter used by CreateNew, so each control numbers the templates it creates
		/// on its own, starting from 1.
		/// </summary>
		int m_templateNameCount;
		string m_templateName = "Type";
		/// <summary>
		/// Only stored and returned through MaxLimit within this class.
		/// </summary>
		int m_maxCount = 10;

		public SpikeOptions(SpikeSettings spikeSettings)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Runs after InitializeComponent because it writes into the controls created there.
			SettingsToControl(spikeSettings);

            this.Tag = spikeSettings.name;

			AutoSizeControl(SpikeTypeLabel, 2);
			groupBox1.Left = SpikeTypeLabel.Right + 2;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SensibleFieldCheckBox = new System.Windows.Forms.CheckBox();
			this.MsecAfterLabel = new System.Windows.Forms.Label();
			this.MsecAfter = new System.Windows.Forms.TextBox();
			this.UseAfterLabel = new System.Windows.Forms.Label();
			this.UseBeforeLabel = new System.Windows.Forms.Label();
			this.MsecBeforeLabel = new System.Windows.Forms.Label();
			this.MsecBefore = new System.Windows.Forms.TextBox();
			this.SlowerAfterSpikeCheckBox = new System.Windows.Forms.CheckBox();
			this.RiseTimeFromLabel = new System.Windows.Forms.Label();
			this.DurationFromLabel = new System.Windows.Forms.Label();
			this.PeakAmpFromLabel = new System.Windows.Forms.Label();
			this.DurationMsecLabel = new System.Windows.Forms.Label();
			this.DurationTo = new System.Windows.Forms.TextBox();
			this.DurationToLabel = new System.Windows.Forms.Label();
			this.DurationFrom = new System.Windows.Forms.TextBox();
			this.DurationHeightLabel = new System.Windows.Forms.Label();
			this.DurationLevelComboBox = new System.Windows.Forms.ComboBox();
			this.DurationCheckBox = new System.Windows.Forms.CheckBox();
			this.FallBiggerRiseCheckBox = new System.Windows.Forms.CheckBox();
			this.RiseTimeMsecLabel = new System.Windows.Forms.Label();
			this.RiseTimeTo = new System.Windows.Forms.TextBox();
			this.RiseTimeToLabel = new System.Windows.Forms.Label();
			this.RiseTimeFrom = new System.Windows.Forms.TextBox();
			this.RiseTimeCheckBox = new System.Windows.Forms.CheckBox();
			this.PeakAmpTo = new System.Windows.Forms.TextBox();
			this.PeakAmpToLabel = new System.Windows.Forms.Label();
			this.PeakAmpFrom = new System.Windows.Forms.TextBox();
			this.PeakAmpCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.MeasureDurationLabel = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.SpikeTypeLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxFreqSlower = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// SensibleFieldCheckBox
			// 
			this.SensibleFieldCheckBox.Location = new System.Drawing.Point(16, 272);
			this.SensibleFieldCheckBox.Name = "SensibleFieldCheckBox";
			this.SensibleFieldCheckBox.Size = new System.Drawing.Size(192, 24);
			this.SensibleFieldCheckBox.TabIndex = 15;
			this.SensibleFieldCheckBox.Text = "Spike has sensible electrical field";
			// 
			// MsecAfterLabel
			// 
			this.MsecAfterLabel.Location = new System.Drawing.Point(136, 233);
			this.MsecAfterLabel.Name = "MsecAfterLabel";
			this.MsecAfterLabel.Size = new System.Drawing.Size(96, 16);
			this.MsecAfterLabel.TabIndex = 81;
			this.MsecAfterLabel.Text = "msec after spike";
			this.MsecAfterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MsecAfter
			// 
			this.MsecAfter.Location = new System.Drawing.Point(88, 233);
			this.MsecAfter.Name = "MsecAfter";
			this.MsecAfter.Size = new System.Drawing.Size(48, 20);
			this.MsecAfter.TabIndex = 14;
			// 
			// UseAfterLabel
			// 
			this.UseAfterLabel.Location = new System.Drawing.Point(64, 233);
			this.UseAfterLabel.Name = "UseAfterLabel";
			this.UseAfterLabel.Size = new System.Drawing.Size(24, 16);
			this.UseAfterLabel.TabIndex = 79;
			this.UseAfterLabel.Text = "Use";
			this.UseAfterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// UseBeforeLabel
			// 
			this.UseBeforeLabel.Location = new System.Drawing.Point(64, 208);
			this.UseBeforeLabel.Name = "UseBeforeLabel";
			this.UseBeforeLabel.Size = new System.Drawing.Size(24, 16);
			this.UseBeforeLabel.TabIndex = 78;
			this.UseBeforeLabel.Text = "Use";
			this.UseBeforeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// MsecBeforeLabel
			// 
			this.MsecBeforeLabel.Location = new System.Drawing.Point(136, 208);
			this.MsecBeforeLabel.Name = "MsecBeforeLabel";
			this.MsecBeforeLabel.Size = new System.Drawing.Size(96, 16);
			this.MsecBeforeLabel.TabIndex = 77;
			this.MsecBeforeLabel.Text = "msec before spike";
			this.MsecBeforeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MsecBefore
			// 
			this.MsecBefore.Location = new System.Drawing.Point(88, 208);
			this.MsecBefore.Name = "MsecBefore";
			this.MsecBefore.Size = new System.Drawing.Size(48, 20);
			this.MsecBefore.TabIndex = 13;
			// 
			// SlowerAfterSpikeCheckBox
			// 
			this.SlowerAfterSpikeCheckBox.Location = new System.Drawing.Point(16, 186);
			this.SlowerAfterSpikeCheckBox.Name = "SlowerAfterSpikeCheckBox";
			this.SlowerAfterSpikeCheckBox.Size = new System.Drawing.Size(112, 16);
			this.SlowerAfterSpikeCheckBox.TabIndex = 12;
			this.SlowerAfterSpikeCheckBox.Text = "EEG frequency is";
			this.SlowerAfterSpikeCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.SlowerAfterSpikeCheckBox.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
            // 
            // RiseTimeFromLabel
            // 
            this.RiseTimeFromLabel.Location = new System.Drawing.Point(96, 96);
			this.RiseTimeFromLabel.Name = "RiseTimeFromLabel";
			this.RiseTimeFromLabel.Size = new System.Drawing.Size(32, 16);
			this.RiseTimeFromLabel.TabIndex = 74;
			this.RiseTimeFromLabel.Text = "from";
			this.RiseTimeFromLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// DurationFromLabel
			// 
			this.DurationFromLabel.Location = new System.Drawing.Point(96, 67);
			this.DurationFromLabel.Name = "DurationFromLabel";
			this.DurationFromLabel.Size = new System.Drawing.Size(32, 20);
			this.DurationFromLabel.TabIndex = 73;
			this.DurationFromLabel.Text = "from";
			this.DurationFromLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// PeakAmpFromLabel
			// 
			this.PeakAmpFromLabel.Location = new System.Drawing.Point(200, 28);
			this.PeakAmpFromLabel.Name = "PeakAmpFromLabel";
			this.PeakAmpFromLabel.Size = new System.Drawing.Size(32, 24);
			this.PeakAmpFromLabel.TabIndex = 72;
			this.PeakAmpFromLabel.Text = "from";
			this.PeakAmpFromLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// DurationMsecLabel
			// 
			this.DurationMsecLabel.Location = new System.Drawing.Point(224, 67);
			this.DurationMsecLabel.Name = "DurationMsecLabel";
			this.DurationMsecLabel.Size = new System.Drawing.Size(32, 20);
			this.DurationMsecLabel.TabIndex = 71;
			this.DurationMsecLabel.Text = "msec";
			this.DurationMsecLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DurationTo
			// 
			this.DurationTo.Location = new System.Drawing.Point(192, 67);
			this.DurationTo.Name = "DurationTo";
			this.DurationTo.Size = new System.Drawing.Size(32, 20);
			this.DurationTo.TabIndex = 6;
			// 
			// DurationToLabel
			// 
			this.DurationToLabel.Location = new System.Drawing.Point(168, 67);
			this.DurationToLabel.Name = "DurationToLabel";
			this.DurationToLabel.Size = new System.Drawing.Size(16, 20);
			this.DurationToLabel.TabIndex = 69;
			this.DurationToLabel.Text = "to";
			this.DurationToLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DurationFrom
			// 
			this.DurationFrom.Location = new System.Drawing.Point(128, 67);
			this.DurationFrom.Name = "DurationFrom";
			this.DurationFrom.Size = new System.Drawing.Size(32, 20);
			this.DurationFrom.TabIndex = 5;
			// 
			// DurationHeightLabel
			// 
			this.DurationHeightLabel.Location = new System.Drawing.Point(280, 144);
			this.DurationHeightLabel.Name = "DurationHeightLabel";
			this.DurationHeightLabel.Size = new System.Drawing.Size(96, 16);
			this.DurationHeightLabel.TabIndex = 67;
			this.DurationHeightLabel.Text = "% of spike height";
			this.DurationHeightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DurationLevelComboBox
			// 
			this.DurationLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.DurationLevelComboBox.Items.AddRange(new object[] {
																	   "100",
																	   "90",
																	   "80",
																	   "70",
																	   "60",
																	   "50"});
			this.DurationLevelComboBox.Location = new System.Drawing.Point(216, 142);
			this.DurationLevelComboBox.Name = "DurationLevelComboBox";
			this.DurationLevelComboBox.Size = new System.Drawing.Size(64, 21);
			this.DurationLevelComboBox.TabIndex = 11;
			// 
			// DurationCheckBox
			// 
			this.DurationCheckBox.Location = new System.Drawing.Point(16, 67);
			this.DurationCheckBox.Name = "DurationCheckBox";
			this.DurationCheckBox.Size = new System.Drawing.Size(80, 20);
			this.DurationCheckBox.TabIndex = 4;
			this.DurationCheckBox.Text = "Duration";
			this.DurationCheckBox.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
			// 
			// FallBiggerRiseCheckBox
			// 
			this.FallBiggerRiseCheckBox.Location = new System.Drawing.Point(16, 120);
			this.FallBiggerRiseCheckBox.Name = "FallBiggerRiseCheckBox";
			this.FallBiggerRiseCheckBox.Size = new System.Drawing.Size(136, 16);
			this.FallBiggerRiseCheckBox.TabIndex = 10;
			this.FallBiggerRiseCheckBox.Text = "Fall time > Rise time";
			// 
			// RiseTimeMsecLabel
			// 
			this.RiseTimeMsecLabel.Location = new System.Drawing.Point(224, 97);
			this.RiseTimeMsecLabel.Name = "RiseTimeMsecLabel";
			this.RiseTimeMsecLabel.Size = new System.Drawing.Size(32, 16);
			this.RiseTimeMsecLabel.TabIndex = 63;
			this.RiseTimeMsecLabel.Text = "msec";
			this.RiseTimeMsecLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// RiseTimeTo
			// 
			this.RiseTimeTo.Location = new System.Drawing.Point(192, 96);
			this.RiseTimeTo.Name = "RiseTimeTo";
			this.RiseTimeTo.Size = new System.Drawing.Size(32, 20);
			this.RiseTimeTo.TabIndex = 9;
			// 
			// RiseTimeToLabel
			// 
			this.RiseTimeToLabel.Location = new System.Drawing.Point(168, 97);
			this.RiseTimeToLabel.Name = "RiseTimeToLabel";
			this.RiseTimeToLabel.Size = new System.Drawing.Size(16, 16);
			this.RiseTimeToLabel.TabIndex = 61;
			this.RiseTimeToLabel.Text = "to";
			this.RiseTimeToLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// RiseTimeFrom
			// 
			this.RiseTimeFrom.Location = new System.Drawing.Point(128, 96);
			this.RiseTimeFrom.Name = "RiseTimeFrom";
			this.RiseTimeFrom.Size = new System.Drawing.Size(32, 20);
			this.RiseTimeFrom.TabIndex = 8;
			// 
			// RiseTimeCheckBox
			// 
			this.RiseTimeCheckBox.Location = new System.Drawing.Point(16, 95);
			this.RiseTimeCheckBox.Name = "RiseTimeCheckBox";
			this.RiseTimeCheckBox.Size = new System.Drawing.Size(96, 16);
			this.RiseTimeCheckBox.TabIndex = 7;
			this.RiseTimeCheckBox.Text = "Rise time";
			this.RiseTimeCheckBox.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
			// 
			// PeakAmpTo
			// 
			this.PeakAmpTo.Location = new System.Drawing.Point(296, 30);
			this.PeakAmpTo.Name = "PeakAmpTo";
			this.PeakAmpTo.Size = new System.Drawing.Size(32, 20);
			this.PeakAmpTo.TabIndex = 3;
			// 
			// PeakAmpToLabel
			// 
			this.PeakAmpToLabel.Location = new System.Drawing.Point(272, 28);
			this.PeakAmpToLabel.Name = "PeakAmpToLabel";
			this.PeakAmpToLabel.Size = new System.Drawing.Size(16, 24);
			this.PeakAmpToLabel.TabIndex = 57;
			this.PeakAmpToLabel.Text = "to";
			this.PeakAmpToLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// PeakAmpFrom
			// 
			this.PeakAmpFrom.Location = new System.Drawing.Point(232, 30);
			this.PeakAmpFrom.Name = "PeakAmpFrom";
			this.PeakAmpFrom.Size = new System.Drawing.Size(32, 20);
			this.PeakAmpFrom.TabIndex = 2;
			// 
			// PeakAmpCheckBox
			// 
			this.PeakAmpCheckBox.Location = new System.Drawing.Point(16, 24);
			this.PeakAmpCheckBox.Name = "PeakAmpCheckBox";
			this.PeakAmpCheckBox.Size = new System.Drawing.Size(192, 32);
			this.PeakAmpCheckBox.TabIndex = 1;
			this.PeakAmpCheckBox.Text = "Peak amplitude/Background ratio";
			this.PeakAmpCheckBox.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(80, 14);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(408, 4);
			this.groupBox1.TabIndex = 83;
			this.groupBox1.TabStop = false;
			this.groupBox1.Tag = "";
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(0, 56);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(408, 4);
			this.groupBox2.TabIndex = 84;
			this.groupBox2.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point(0, 176);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(408, 4);
			this.groupBox3.TabIndex = 85;
			this.groupBox3.TabStop = false;
			// 
			// MeasureDurationLabel
			// 
			this.MeasureDurationLabel.Location = new System.Drawing.Point(0, 144);
			this.MeasureDurationLabel.Name = "MeasureDurationLabel";
			this.MeasureDurationLabel.Size = new System.Drawing.Size(208, 16);
			this.MeasureDurationLabel.TabIndex = 86;
			this.MeasureDurationLabel.Text = "Measure Duration and Rise/Fall times at";
			this.MeasureDurationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox4
			// 
			this.groupBox4.Location = new System.Drawing.Point(0, 264);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(408, 4);
			this.groupBox4.TabIndex = 87;
			this.groupBox4.TabStop = false;
			// 
			// SpikeTypeLabel
			// 
			this.SpikeTypeLabel.Location = new System.Drawing.Point(0, 8);
			this.SpikeTypeLabel.Name = "SpikeTypeLabel";
			this.SpikeTypeLabel.Size = new System.Drawing.Size(72, 16);
			this.SpikeTypeLabel.TabIndex = 88;
			this.SpikeTypeLabel.Text = "Spike Type 1";
			this.SpikeTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(208, 184);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 89;
			this.label1.Text = "after spike";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxFreqSlower
			// 
			this.comboBoxFreqSlower.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxFreqSlower.Items.AddRange(new object[] {
																	"slower",
																	"faster"});
			this.comboBoxFreqSlower.Location = new System.Drawing.Point(136, 184);
			this.comboBoxFreqSlower.Name = "comboBoxFreqSlower";
			this.comboBoxFreqSlower.Size = new System.Drawing.Size(64, 21);
			this.comboBoxFreqSlower.TabIndex = 90;
			// 
			// SpikeOptions
			// 
			this.Controls.Add(this.comboBoxFreqSlower);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.SpikeTypeLabel);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.MeasureDurationLabel);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.SensibleFieldCheckBox);
			this.Controls.Add(this.MsecAfterLabel);
			this.Controls.Add(this.MsecAfter);
			this.Controls.Add(this.UseAfterLabel);
			this.Controls.Add(this.UseBeforeLabel);
			this.Controls.Add(this.MsecBeforeLabel);
			this.Controls.Add(this.MsecBefore);
			this.Controls.Add(this.SlowerAfterSpikeCheckBox);
			this.Controls.Add(this.RiseTimeFromLabel);
			this.Controls.Add(this.DurationFromLabel);
			this.Controls.Add(this.PeakAmpFromLabel);
			this.Controls.Add(this.DurationMsecLabel);
			this.Controls.Add(this.DurationTo);
			this.Controls.Add(this.DurationToLabel);
			this.Controls.Add(this.DurationFrom);
			this.Controls.Add(this.DurationHeightLabel);
			this.Controls.Add(this.DurationLevelComboBox);
			this.Controls.Add(this.DurationCheckBox);
			this.Controls.Add(this.FallBiggerRiseCheckBox);
			this.Controls.Add(this.RiseTimeMsecLabel);
			this.Controls.Add(this.RiseTimeTo);
			this.Controls.Add(this.RiseTimeToLabel);
			this.Controls.Add(this.RiseTimeFrom);
			this.Controls.Add(this.RiseTimeCheckBox);
			this.Controls.Add(this.PeakAmpTo);
			this.Controls.Add(this.PeakAmpToLabel);
			this.Controls.Add(this.PeakAmpFrom);
			this.Controls.Add(this.PeakAmpCheckBox);
			this.Name = "SpikeOptions";
			this.Size = new System.Drawing.Size(408, 328);
			this.Tag = "Spike Type";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Component Designer generated code
		
		public void ControlsToSettings(SpikeSettings spikeSettings)
		{
			spikeSettings.name = SpikeTypeLabel.Text;
			spikeSettings.peakAmpBgRatio.on = this.PeakAmpCheckBox.Checked;
			spikeSettings.peakAmpBgRatio.From = Convert.ToDouble(this.PeakAmpFrom.Text);
			spikeSettings.peakAmpBgRatio.To = Convert.ToDouble(this.PeakAmpTo.Text);
			spikeSettings.durationMsec.on = this.DurationCheckBox.Checked;
			spikeSettings.durationMsec.From = Convert.ToDouble(this.DurationFrom.Text);
			spikeSettings.durationMsec.To = Convert.ToDouble(this.DurationTo.Text);
			spikeSettings.riseTimeMsec.on = this.RiseTimeCheckBox.Checked;
			spikeSettings.riseTimeMsec.From = Convert.ToDouble(this.RiseTimeFrom.Text);
			spikeSettings.riseTimeMsec.To = Convert.ToDouble(this.RiseTimeTo.Text);
			spikeSettings.durationLinePercentOfAmp = Convert.ToDouble(this.DurationLevelComboBox.SelectedItem);
			spikeSettings.fallLongerRise = this.FallBiggerRiseCheckBox.Checked;
			spikeSettings.slowerCondition.on = this.SlowerAfterSpikeCheckBox.Checked;
			// Any text other than "slower", including an empty one, is stored as false.
			if(comboBoxFreqSlower.Text == "slower")
			{
				spikeSettings.slowerAfterSpike=true;
			}
			else
			{
				spikeSettings.slowerAfterSpike=false;
			}
			spikeSettings.slowerCondition.before = Convert.ToDouble(this.MsecBefore.Text);
			spikeSettings.slowerCondition.after = Convert.ToDouble(this.MsecAfter.Text);
			spikeSettings.sensibleElectricalField = this.SensibleFieldCheckBox.Checked;
		}

		public void SettingsToControl(SpikeSettings spikeSettings)
		{
			this.SpikeTypeLabel.Text = spikeSettings.name;
			this.PeakAmpCheckBox.Checked = spikeSettings.peakAmpBgRatio.on;
			this.PeakAmpFrom.Text = spikeSettings.peakAmpBgRatio.From.ToString();
			this.PeakAmpTo.Text = spikeSettings.peakAmpBgRatio.To.ToString();
			this.DurationCheckBox.Checked = spikeSettings.durationMsec.on;
			this.DurationFrom.Text = spikeSettings.durationMsec.From.ToString();
			this.DurationTo.Text = spikeSettings.durationMsec.To.ToString();
			this.RiseTimeCheckBox.Checked = spikeSettings.riseTimeMsec.on;
			this.RiseTimeFrom.Text = spikeSettings.riseTimeMsec.From.ToString();
			this.RiseTimeTo.Text = spikeSettings.riseTimeMsec.To.ToString();
			// A value is selected only if its ToString matches a list entry exactly. For example,
			// 70.0 gives "70" and is selected, while 75 matches no entry.
			this.DurationLevelComboBox.SelectedItem = spikeSettings.durationLinePercentOfAmp.ToString();
			this.FallBiggerRiseCheckBox.Checked = spikeSettings.fallLongerRise;
			this.SlowerAfterSpikeCheckBox.Checked = spikeSettings.slowerCondition.on;
			this.MsecBefore.Text = spikeSettings.slowerCondition.before.ToString();
			this.MsecAfter.Text = spikeSettings.slowerCondition.after.ToString();
			if(spikeSettings.slowerAfterSpike==true)
			{
				// With the DropDownList style, setting Text selects the item with the same text.
				comboBoxFreqSlower.Text = "slower";
			}
			else
			{
				comboBoxFreqSlower.Text = "faster";
			}
			this.SensibleFieldCheckBox.Checked  = spikeSettings.sensibleElectricalField;
			
			// Setting Checked to its current value raises no CheckedChanged, so the handler is
			// called directly to sync the enabled states. It ignores its arguments, so nulls are
			// fine.
			Update_CheckedChanged(null, null);
		}

		/// <summary>
		/// Measures the text with GDI+, truncates the size to whole pixels and adds the padding on
		/// each side. For example, text of 60.7x13.2 with padding 2 gives a client size of 64x17.
		/// </summary>
		private void AutoSizeControl(Control control, int textPadding)
		{
			Graphics g;
			Size sz;
			g = control.CreateGraphics();
			sz = g.MeasureString(control.Text, control.Font).ToSize();
			control.ClientSize = new Size(sz.Width + textPadding*2,sz.Height + textPadding*2);
			g.Dispose();

		}

		/// <summary>
		/// Shared CheckedChanged handler for the four option checkboxes. Each checkbox gates its
		/// own From/To boxes, and the frequency checkbox also gates the slower/faster combo.
		/// </summary>
		private void Update_CheckedChanged(object sender, System.EventArgs e)
		{
			if(PeakAmpCheckBox.Checked==true)
			{
				PeakAmpFrom.Enabled = true;
				PeakAmpTo.Enabled = true;
			}
			else
			{
				PeakAmpFrom.Enabled = false;
				PeakAmpTo.Enabled = false;
			}
			if(DurationCheckBox.Checked==true)
			{
				DurationFrom.Enabled = true;
				DurationTo.Enabled = true;
			}
			else
			{
				DurationFrom.Enabled = false;
				DurationTo.Enabled = false;
			}
			if(RiseTimeCheckBox.Checked==true)
			{
				RiseTimeFrom.Enabled = true;
				RiseTimeTo.Enabled = true;
			}
			else
			{
				RiseTimeFrom.Enabled = false;
				RiseTimeTo.Enabled = false;
			}
			if(SlowerAfterSpikeCheckBox.Checked==true)
			{
				MsecBefore.Enabled=true;
				MsecAfter.Enabled=true;
				comboBoxFreqSlower.Enabled=true;
			}
			else
			{
				MsecBefore.Enabled=false;
				MsecAfter.Enabled=false;
				comboBoxFreqSlower.Enabled=false;
			}

		}

		/// <summary>
		/// Repeats the constructor's label steps so the label, Tag and separator position stay in
		/// step after a rename.
		/// </summary>
		public void ChangeNodeLabel(TreeNode parentNode, String label)
		{
			SpikeTypeLabel.Text = label;
            this.Tag = label;
            AutoSizeControl(SpikeTypeLabel, 2);
			groupBox1.Left = SpikeTypeLabel.Right + 2;
		}

		public void Delete(string[] nodePath)
		{
	 		// Disposing runs the Dispose override above, which releases components before the base
	 		// cleanup.
	 		this.Dispose();

		}

		public OptionsNode CreateNew(TreeNode node, String nodePath)
		{
			// The counter is incremented before it is used, so the first name is "Type1", the
			// second "Type2".
			m_templateNameCount++;
			String name = m_templateName + m_templateNameCount;

			// Builds a separate control from fresh default settings; the new control starts its
			// own counter at zero.
			UserControl spikeOptions = new SpikeOptions(new SpikeSettings(name));

			return new OptionsNode(spikeOptions);
		}


		#region IOptionsModifiable Members
		public int MaxLimit
		{
			get
			{
				return (m_maxCount);
			}
			set
			{
				m_maxCount = value;
			}
		}

		#endregion
	}
}
