/*
 * A Windows Forms control that edits one SeizureSettings object. SettingsToControl fills the boxes
 * from the settings, and ControlsToSettings parses them back into From/To ranges with fixed bounds
 * of 0 or 999. The constructor loads the settings, tags the control with the settings name and
 * fits the title label, and ChangeNodeLabel repeats that label fitting. Update_CheckedChanged
 * keeps each value box enabled only while its check box is ticked. The IOptionsModifiable members
 * create new numbered instances, expose a settable maximum and dispose the control on delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EegAnalyzersB;

namespace EdtAnalyzer
{
	/// <summary>
	/// Summary description for SeizureOptions.
	/// </summary>
	public class SeizureOptions : System.Windows.Forms.UserControl, IOptionsModifiable
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label SeizureTypeLabel;
		private System.Windows.Forms.CheckBox NofSpikesCheckBox;
		private System.Windows.Forms.TextBox textBoxNofSpikes;
		private System.Windows.Forms.TextBox textBoxPeriod;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox checkBoxVariance;
		private System.Windows.Forms.ComboBox comboBoxVariance;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxVariancePercent;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox checkBoxExcludeArtifacts;
		private System.Windows.Forms.TextBox textBoxArtifactRatio;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox textBoxSleep;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.TextBox textBoxRithmicity;
		private System.Windows.Forms.CheckBox checkBoxRithmicity;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private CheckBox checkBoxNofSpikeMatches;
		private TextBox textBoxNofSpikeMatchesPerSec;
		private TextBox textBoxNofSpikeMatchesChannelsPct;
        private CheckBox checkBoxSaveResults;
        private FolderBrowserDialog folderBrowserDialog;
        private TextBox textBoxResultsFolder;
        private Button buttonBrowse;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Counts the names made by this instance's CreateNew. Each new instance starts at 0, so
		/// its first call yields "Type1".
		/// </summary>
		int m_templateNameCount = 0;
		private ToolTip toolTip;
		private string m_templateName = "Type";
		/// <summary>
		/// Read and written through MaxLimit. Nothing in this class checks counts against it.
		/// </summary>
		private int m_maxCount = 10;

		/// <summary>
		/// Seizure options
		/// </summary>
		/// <param name="seizureSettings">settings</param>
		public SeizureOptions(SeizureSettings seizureSettings)
		{
			// Controls must exist before SettingsToControl writes to them, so this call comes
			// first.
			InitializeComponent();
			SettingsToControl(seizureSettings);
			this.Tag = seizureSettings.name;
			// The label is fitted only after SettingsToControl has set its text. The 4-pixel-high
			// groupBox1 is then moved to start 2 pixels right of the label's new edge.
			AutoSizeControl(this.SeizureTypeLabel, 2);
			groupBox1.Left = SeizureTypeLabel.Right + 2;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.SeizureTypeLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.NofSpikesCheckBox = new System.Windows.Forms.CheckBox();
            this.textBoxNofSpikes = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxPeriod = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBoxVariance = new System.Windows.Forms.CheckBox();
            this.comboBoxVariance = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxVariancePercent = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBoxExcludeArtifacts = new System.Windows.Forms.CheckBox();
            this.textBoxArtifactRatio = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textBoxSleep = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBoxRithmicity = new System.Windows.Forms.TextBox();
            this.checkBoxRithmicity = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.checkBoxNofSpikeMatches = new System.Windows.Forms.CheckBox();
            this.textBoxNofSpikeMatchesPerSec = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxNofSpikeMatchesChannelsPct = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.checkBoxSaveResults = new System.Windows.Forms.CheckBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.textBoxResultsFolder = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // SeizureTypeLabel
            // 
            this.SeizureTypeLabel.Location = new System.Drawing.Point(0, 7);
            this.SeizureTypeLabel.Name = "SeizureTypeLabel";
            this.SeizureTypeLabel.Size = new System.Drawing.Size(80, 16);
            this.SeizureTypeLabel.TabIndex = 90;
            this.SeizureTypeLabel.Text = "Seizure Type 1";
            this.SeizureTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(88, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(392, 4);
            this.groupBox1.TabIndex = 89;
            this.groupBox1.TabStop = false;
            this.groupBox1.Tag = "";
            // 
            // NofSpikesCheckBox
            // 
            this.NofSpikesCheckBox.Location = new System.Drawing.Point(8, 109);
            this.NofSpikesCheckBox.Name = "NofSpikesCheckBox";
            this.NofSpikesCheckBox.Size = new System.Drawing.Size(264, 21);
            this.NofSpikesCheckBox.TabIndex = 91;
            this.NofSpikesCheckBox.Text = "Number of consecutive spikes is not less than";
            this.NofSpikesCheckBox.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
            // 
            // textBoxNofSpikes
            // 
            this.textBoxNofSpikes.Location = new System.Drawing.Point(264, 109);
            this.textBoxNofSpikes.Name = "textBoxNofSpikes";
            this.textBoxNofSpikes.Size = new System.Drawing.Size(28, 20);
            this.textBoxNofSpikes.TabIndex = 92;
            this.textBoxNofSpikes.Text = "3";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(176, 20);
            this.label5.TabIndex = 93;
            this.label5.Text = "Moving detction period length is";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPeriod
            // 
            this.textBoxPeriod.Location = new System.Drawing.Point(184, 32);
            this.textBoxPeriod.Name = "textBoxPeriod";
            this.textBoxPeriod.Size = new System.Drawing.Size(28, 20);
            this.textBoxPeriod.TabIndex = 94;
            this.textBoxPeriod.Text = "10";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(216, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 20);
            this.label1.TabIndex = 95;
            this.label1.Text = "sec";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(0, 136);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(408, 4);
            this.groupBox2.TabIndex = 96;
            this.groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(0, 176);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(408, 4);
            this.groupBox3.TabIndex = 97;
            this.groupBox3.TabStop = false;
            // 
            // checkBoxVariance
            // 
            this.checkBoxVariance.Location = new System.Drawing.Point(8, 148);
            this.checkBoxVariance.Name = "checkBoxVariance";
            this.checkBoxVariance.Size = new System.Drawing.Size(192, 21);
            this.checkBoxVariance.TabIndex = 98;
            this.checkBoxVariance.Text = "Variance of inter-spike interval is";
            this.checkBoxVariance.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
            // 
            // comboBoxVariance
            // 
            this.comboBoxVariance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVariance.Items.AddRange(new object[] {
            "less",
            "greater"});
            this.comboBoxVariance.Location = new System.Drawing.Point(200, 148);
            this.comboBoxVariance.Name = "comboBoxVariance";
            this.comboBoxVariance.Size = new System.Drawing.Size(64, 21);
            this.comboBoxVariance.TabIndex = 99;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(270, 150);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 16);
            this.label2.TabIndex = 100;
            this.label2.Text = "than";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxVariancePercent
            // 
            this.textBoxVariancePercent.Location = new System.Drawing.Point(307, 148);
            this.textBoxVariancePercent.Name = "textBoxVariancePercent";
            this.textBoxVariancePercent.Size = new System.Drawing.Size(28, 20);
            this.textBoxVariancePercent.TabIndex = 101;
            this.textBoxVariancePercent.Text = "40";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(339, 150);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(26, 16);
            this.label3.TabIndex = 102;
            this.label3.Text = "%";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxExcludeArtifacts
            // 
            this.checkBoxExcludeArtifacts.Location = new System.Drawing.Point(8, 229);
            this.checkBoxExcludeArtifacts.Name = "checkBoxExcludeArtifacts";
            this.checkBoxExcludeArtifacts.Size = new System.Drawing.Size(176, 21);
            this.checkBoxExcludeArtifacts.TabIndex = 103;
            this.checkBoxExcludeArtifacts.Text = "Exclude artifacts greater than";
            this.checkBoxExcludeArtifacts.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
            // 
            // textBoxArtifactRatio
            // 
            this.textBoxArtifactRatio.Location = new System.Drawing.Point(186, 229);
            this.textBoxArtifactRatio.Name = "textBoxArtifactRatio";
            this.textBoxArtifactRatio.Size = new System.Drawing.Size(28, 20);
            this.textBoxArtifactRatio.TabIndex = 104;
            this.textBoxArtifactRatio.Text = "10";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(216, 231);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(176, 16);
            this.label4.TabIndex = 105;
            this.label4.Text = "times the mean spike amplitude";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 268);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 16);
            this.label6.TabIndex = 106;
            this.label6.Text = "Sleep";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(0, 216);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(408, 4);
            this.groupBox4.TabIndex = 107;
            this.groupBox4.TabStop = false;
            // 
            // textBoxSleep
            // 
            this.textBoxSleep.Location = new System.Drawing.Point(48, 266);
            this.textBoxSleep.Name = "textBoxSleep";
            this.textBoxSleep.Size = new System.Drawing.Size(28, 20);
            this.textBoxSleep.TabIndex = 108;
            this.textBoxSleep.Text = "10";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(80, 266);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(144, 20);
            this.label7.TabIndex = 109;
            this.label7.Text = "sec after seizure detected";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(0, 256);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(408, 4);
            this.groupBox5.TabIndex = 110;
            this.groupBox5.TabStop = false;
            // 
            // textBoxRithmicity
            // 
            this.textBoxRithmicity.Location = new System.Drawing.Point(136, 189);
            this.textBoxRithmicity.Name = "textBoxRithmicity";
            this.textBoxRithmicity.Size = new System.Drawing.Size(28, 20);
            this.textBoxRithmicity.TabIndex = 112;
            this.textBoxRithmicity.Text = "3";
            // 
            // checkBoxRithmicity
            // 
            this.checkBoxRithmicity.Location = new System.Drawing.Point(8, 189);
            this.checkBoxRithmicity.Name = "checkBoxRithmicity";
            this.checkBoxRithmicity.Size = new System.Drawing.Size(124, 21);
            this.checkBoxRithmicity.TabIndex = 111;
            this.checkBoxRithmicity.Text = "Rithmicity less  than";
            this.checkBoxRithmicity.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Location = new System.Drawing.Point(0, 56);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(408, 4);
            this.groupBox6.TabIndex = 113;
            this.groupBox6.TabStop = false;
            // 
            // groupBox7
            // 
            this.groupBox7.Location = new System.Drawing.Point(0, 96);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(408, 4);
            this.groupBox7.TabIndex = 114;
            this.groupBox7.TabStop = false;
            // 
            // checkBoxNofSpikeMatches
            // 
            this.checkBoxNofSpikeMatches.Location = new System.Drawing.Point(8, 68);
            this.checkBoxNofSpikeMatches.Name = "checkBoxNofSpikeMatches";
            this.checkBoxNofSpikeMatches.Size = new System.Drawing.Size(80, 21);
            this.checkBoxNofSpikeMatches.TabIndex = 115;
            this.checkBoxNofSpikeMatches.Text = "More than";
            this.checkBoxNofSpikeMatches.CheckedChanged += new System.EventHandler(this.Update_CheckedChanged);
            // 
            // textBoxNofSpikeMatchesPerSec
            // 
            this.textBoxNofSpikeMatchesPerSec.Location = new System.Drawing.Point(80, 68);
            this.textBoxNofSpikeMatchesPerSec.Name = "textBoxNofSpikeMatchesPerSec";
            this.textBoxNofSpikeMatchesPerSec.Size = new System.Drawing.Size(24, 20);
            this.textBoxNofSpikeMatchesPerSec.TabIndex = 116;
            this.textBoxNofSpikeMatchesPerSec.Text = "8";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(104, 70);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(184, 16);
            this.label8.TabIndex = 117;
            this.label8.Text = "spike matches/sec in not less than";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxNofSpikeMatchesChannelsPct
            // 
            this.textBoxNofSpikeMatchesChannelsPct.Location = new System.Drawing.Point(280, 68);
            this.textBoxNofSpikeMatchesChannelsPct.Name = "textBoxNofSpikeMatchesChannelsPct";
            this.textBoxNofSpikeMatchesChannelsPct.Size = new System.Drawing.Size(24, 20);
            this.textBoxNofSpikeMatchesChannelsPct.TabIndex = 118;
            this.textBoxNofSpikeMatchesChannelsPct.Text = "50";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(304, 70);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 16);
            this.label9.TabIndex = 119;
            this.label9.Text = "% of channels each";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxSaveResults
            // 
            this.checkBoxSaveResults.Location = new System.Drawing.Point(11, 292);
            this.checkBoxSaveResults.Name = "checkBoxSaveResults";
            this.checkBoxSaveResults.Size = new System.Drawing.Size(135, 21);
            this.checkBoxSaveResults.TabIndex = 120;
            this.checkBoxSaveResults.Text = "Save results to folder:";
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // textBoxResultsFolder
            // 
            this.textBoxResultsFolder.Location = new System.Drawing.Point(152, 292);
            this.textBoxResultsFolder.Name = "textBoxResultsFolder";
            this.textBoxResultsFolder.Size = new System.Drawing.Size(179, 20);
            this.textBoxResultsFolder.TabIndex = 121;
            this.textBoxResultsFolder.MouseHover += new System.EventHandler(this.textBoxResultsFolder_MouseHover);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(339, 292);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(63, 21);
            this.buttonBrowse.TabIndex = 122;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // SeizureOptions
            // 
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxResultsFolder);
            this.Controls.Add(this.checkBoxSaveResults);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.textBoxNofSpikeMatchesChannelsPct);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textBoxNofSpikeMatchesPerSec);
            this.Controls.Add(this.checkBoxNofSpikeMatches);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.textBoxRithmicity);
            this.Controls.Add(this.checkBoxRithmicity);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxSleep);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxArtifactRatio);
            this.Controls.Add(this.checkBoxExcludeArtifacts);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxVariancePercent);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxVariance);
            this.Controls.Add(this.checkBoxVariance);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxPeriod);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxNofSpikes);
            this.Controls.Add(this.NofSpikesCheckBox);
            this.Controls.Add(this.SeizureTypeLabel);
            this.Controls.Add(this.groupBox1);
            this.Name = "SeizureOptions";
            this.Size = new System.Drawing.Size(408, 328);
            this.Tag = "SeizureType";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
		/// <summary>
		/// get seisure settings from controls
		/// </summary>
		/// <param name="seizureSettings">settings</param>
		public void ControlsToSettings(SeizureSettings seizureSettings)
		{
            // Non-numeric or empty text makes the Convert calls throw. A negative value throws for
            // the unsigned fields. Fields assigned before the failing one have already been
            // changed by then. Doubles are parsed with the current culture.
            seizureSettings.name = this.SeizureTypeLabel.Text;
			seizureSettings.intervalSec = Convert.ToUInt32(textBoxPeriod.Text);
            seizureSettings.numberOfSpikeMatchesPerSec.on = checkBoxNofSpikeMatches.Checked;
            // The text box sets only the lower bound. To is overwritten with 999 on every call.
            seizureSettings.numberOfSpikeMatchesPerSec.From = Convert.ToDouble(textBoxNofSpikeMatchesPerSec.Text);
            seizureSettings.numberOfSpikeMatchesPerSec.To = 999;
            seizureSettings.matchingChannelsThresholdPct = Convert.ToUInt32(textBoxNofSpikeMatchesChannelsPct.Text);
			seizureSettings.numberOfSpikes.on = NofSpikesCheckBox.Checked;
			seizureSettings.numberOfSpikes.From = Convert.ToDouble(textBoxNofSpikes.Text);
			seizureSettings.numberOfSpikes.To = 999;
			seizureSettings.interSpikeIntervalVariance.on = checkBoxVariance.Checked;
			// "less" with 40 gives From=0, To=40. "greater" with 40 gives From=40, To=999. Any
			// other text, such as the empty text of a drop-down list with nothing selected, also
			// takes the else branch.
			if (comboBoxVariance.Text == "less")
			{
				seizureSettings.interSpikeIntervalVariance.From = 0;
				seizureSettings.interSpikeIntervalVariance.To = Convert.ToDouble(textBoxVariancePercent.Text);
			}
			else
			{
				seizureSettings.interSpikeIntervalVariance.From = Convert.ToDouble(textBoxVariancePercent.Text);
				seizureSettings.interSpikeIntervalVariance.To = 999;
			}
			seizureSettings.rithmicity.on = checkBoxRithmicity.Checked;
			// Only the upper bound comes from the box here; From is always 0.
			seizureSettings.rithmicity.To = Convert.ToDouble(textBoxRithmicity.Text);
			seizureSettings.rithmicity.From = 0;
			seizureSettings.artefactRatio.on = checkBoxExcludeArtifacts.Checked;
			seizureSettings.artefactRatio.From = Convert.ToDouble(textBoxArtifactRatio.Text);
			seizureSettings.artefactRatio.To = 999;
			seizureSettings.sleepSec = Convert.ToUInt32(textBoxSleep.Text);
            seizureSettings.saveResults = checkBoxSaveResults.Checked;
            seizureSettings.resultsFolder = textBoxResultsFolder.Text;
		}

		/// <summary>
		/// Load controls from settings
		/// </summary>
		/// <param name="seizureSettings">settings</param>
		public void SettingsToControl(SeizureSettings seizureSettings)
		{
			// Inverse of ControlsToSettings. Only From is shown for spike matches, spike count and
			// artifacts, so their To values are not displayed.
			this.SeizureTypeLabel.Text = seizureSettings.name;
			textBoxPeriod.Text = Convert.ToString(seizureSettings.intervalSec);
            checkBoxNofSpikeMatches.Checked = seizureSettings.numberOfSpikeMatchesPerSec.on;
            textBoxNofSpikeMatchesPerSec.Text = Convert.ToString(seizureSettings.numberOfSpikeMatchesPerSec.From);
            textBoxNofSpikeMatchesChannelsPct.Text = Convert.ToString(seizureSettings.matchingChannelsThresholdPct);
			NofSpikesCheckBox.Checked = seizureSettings.numberOfSpikes.on;
			textBoxNofSpikes.Text = Convert.ToString(seizureSettings.numberOfSpikes.From);
			checkBoxVariance.Checked = seizureSettings.interSpikeIntervalVariance.on;
			// The direction is inferred from From alone. For example, "greater" with 0 is saved as
			// From=0, To=999, and it reloads as "less" with 999.
			if (seizureSettings.interSpikeIntervalVariance.From == 0)
			{
				// On a DropDownList, setting Text selects the item with that text.
				comboBoxVariance.Text = "less";
				textBoxVariancePercent.Text = Convert.ToString(seizureSettings.interSpikeIntervalVariance.To);
			}
			else
			{
				comboBoxVariance.Text = "greater";
				textBoxVariancePercent.Text = Convert.ToString(seizureSettings.interSpikeIntervalVariance.From);
			}
			checkBoxRithmicity.Checked = seizureSettings.rithmicity.on;
			textBoxRithmicity.Text = Convert.ToString(seizureSettings.rithmicity.To);
			checkBoxExcludeArtifacts.Checked = seizureSettings.artefactRatio.on;
			textBoxArtifactRatio.Text = Convert.ToString((seizureSettings.artefactRatio.From));
			textBoxSleep.Text = Convert.ToString(seizureSettings.sleepSec);
            checkBoxSaveResults.Checked = seizureSettings.saveResults;
            textBoxResultsFolder.Text = seizureSettings.resultsFolder;

			// Setting Checked raises CheckedChanged only when the value actually changes. This
			// direct call makes the enabled states match the loaded values in every case. The
			// handler ignores both of its arguments.
			Update_CheckedChanged(null, null);
		}

		/// <summary>
		/// Measures the text in the control's own font and adds the padding on each side. For
		/// example, a 70x13 measurement with padding 2 gives a client size of 74x17.
		/// </summary>
		void AutoSizeControl(Control control, int textPadding)
		{
			// The Graphics object is created here and disposed manually after use.
			Graphics graphics = control.CreateGraphics();
			Size stringSize = graphics.MeasureString(control.Text, control.Font).ToSize();
			control.ClientSize = new Size(stringSize.Width + textPadding * 2, stringSize.Height + textPadding * 2);
			graphics.Dispose();
		}

		private void Update_CheckedChanged(object sender, System.EventArgs e)
		{
			// The period applies to the four detection criteria only. Artifact exclusion alone
			// leaves the period box disabled.
			this.textBoxPeriod.Enabled = NofSpikesCheckBox.Checked || checkBoxNofSpikeMatches.Checked
                || checkBoxVariance.Checked || checkBoxRithmicity.Checked;

            textBoxNofSpikeMatchesPerSec.Enabled = checkBoxNofSpikeMatches.Checked;
            textBoxNofSpikeMatchesChannelsPct.Enabled = checkBoxNofSpikeMatches.Checked;
			textBoxNofSpikes.Enabled = NofSpikesCheckBox.Checked;
			comboBoxVariance.Enabled = checkBoxVariance.Checked;
			textBoxVariancePercent.Enabled = checkBoxVariance.Checked;
			textBoxRithmicity.Enabled = checkBoxRithmicity.Checked;
			textBoxArtifactRatio.Enabled = checkBoxExcludeArtifacts.Checked;
		}

		/// <summary>
		/// parentNode is ignored. Tag is kept equal to the label text, as it is in the constructor.
		/// </summary>
		public void ChangeNodeLabel(TreeNode parentNode, String label)
		{
			this.SeizureTypeLabel.Text = label;
			this.Tag = label;
            AutoSizeControl(this.SeizureTypeLabel, 2);
            groupBox1.Left = SeizureTypeLabel.Right + 2;
		}

		/// <summary>
		/// nodePath is ignored; deleting just disposes this control.
		/// </summary>
		public void Delete(string[] nodePath)
		{
			Dispose();
		}

		public OptionsNode CreateNew(TreeNode node, String nodePath)
		{
			// Both arguments are ignored. The new control gets default settings named with this
			// instance's next number, e.g. "Type2" on the second call.
			++m_templateNameCount;
			String name = m_templateName + m_templateNameCount;
            return new OptionsNode(new SeizureOptions(new SeizureSettings(name)));
		}

		public int MaxLimit
		{
			get { return m_maxCount; }
			set { m_maxCount = value; }
		}

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // The folder box is changed only when the dialog returns OK; cancelling keeps the old
            // path.
            DialogResult result = folderBrowserDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.textBoxResultsFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void textBoxResultsFolder_MouseHover(object sender, EventArgs e)
        {
            // The tooltip text is refreshed on each hover, so it always shows the current path,
            // even one longer than the box.
            this.toolTip.SetToolTip(this.textBoxResultsFolder, this.textBoxResultsFolder.Text);
        }
	}
}
