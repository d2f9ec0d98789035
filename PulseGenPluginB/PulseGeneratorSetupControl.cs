/*
 * A WinForms user control that edits a PulseGeneratorSettings object in place. The owner assigns
 * the settings through the property, and the Load handler copies them into the controls and sets
 * whether the duration box is enabled. From then on, each checkbox, radio button, text box and
 * button handler writes its value straight into that same settings object and raises
 * SettingsChanged, so listeners see each edit as it happens. Numeric boxes are read with
 * double.Parse, and text that fails to parse leaves the field at 0 without raising the event. The
 * three group boxes are exposed to the owner as read-only properties.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.IO;

namespace PulseGenPluginB
{
	/// <summary>
	/// User control that contains all pulse generator settings
	/// to be placed on the plugin's setup dialog.
	/// </summary>
	public class PulseGeneratorSetupControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBoxLog;
		private System.Windows.Forms.CheckBox checkBoxBatteryErrors;
		private System.Windows.Forms.CheckBox checkBoxPulseErrors;
		private System.Windows.Forms.GroupBox groupBoxPacketTrain;
		private System.Windows.Forms.GroupBox groupBoxOnOff;
		private System.Windows.Forms.TextBox textBoxOffTimeSec;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxOnTimeSec;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBoxDuration;
		private System.Windows.Forms.TextBox textBoxDuration;
		private System.Windows.Forms.RadioButton radioButtonDurationTimes;
		private System.Windows.Forms.RadioButton radioButtonDurationMinutes;
		private System.Windows.Forms.RadioButton radioButtonDurationContinuous;
		private System.Windows.Forms.GroupBox groupBoxPulsePacket;
		private System.Windows.Forms.TextBox textBoxPulseFreqHz;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonNegativeFirst;
		private System.Windows.Forms.RadioButton radioButtonPositiveFirst;
		private System.Windows.Forms.TextBox textBoxPulseSecondHalfWidthMicroSec;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox textBoxPulseWidthMicroSec;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBoxWriteLog;
		private System.Windows.Forms.Button buttonBrowseLog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.TextBox textBoxCalibration;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button buttonCalibrate;
		private System.Windows.Forms.ToolTip toolTip;

		/// <summary>
		/// Settings changed event.
		/// </summary>
		[Category("PulseGenSetup Property changed")]
		[Description("Fired when settings are changed.")]
		public event EventHandler SettingsChanged;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckBox checkBoxShowPackets;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label labelCalibrationFactor;

		/// <summary>
		/// Shared with the owner by reference and edited in place. It must be set before the user
		/// touches any control, since the handlers write into it without checking for null.
		/// </summary>
		private PulseGeneratorSettings m_Settings;

		/// <summary>
		/// Pulse generator settings to be shown.
		/// </summary>
		public PulseGeneratorSettings PulseGeneratorSettings
		{
			// Stores the reference only. The controls are filled from it once, when Load runs
			// CopySettingsToForm, and are not refreshed by a later assignment.
			set { m_Settings = value; }
			get { return m_Settings; }
		}

		/// <summary>
		/// Returns group box that contains pulse packet setup.
		/// </summary>
		public GroupBox PulsePacketGroup
		{
			get { return this.groupBoxPulsePacket; }
		}
		/// <summary>
		/// Returns group box that contains pulse train setup.
		/// </summary>
		public GroupBox PacketTrainGroup
		{
			get { return this.groupBoxPacketTrain; }
		}

		/// <summary>
		/// Returns group box for log and error options.
		/// </summary>
		public GroupBox LogGroup
		{
			get { return this.groupBoxLog; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public PulseGeneratorSetupControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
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
			this.groupBoxLog = new System.Windows.Forms.GroupBox();
			this.buttonBrowseLog = new System.Windows.Forms.Button();
			this.checkBoxWriteLog = new System.Windows.Forms.CheckBox();
			this.checkBoxBatteryErrors = new System.Windows.Forms.CheckBox();
			this.checkBoxPulseErrors = new System.Windows.Forms.CheckBox();
			this.groupBoxPacketTrain = new System.Windows.Forms.GroupBox();
			this.groupBoxOnOff = new System.Windows.Forms.GroupBox();
			this.textBoxOffTimeSec = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.textBoxOnTimeSec = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBoxDuration = new System.Windows.Forms.GroupBox();
			this.textBoxDuration = new System.Windows.Forms.TextBox();
			this.radioButtonDurationTimes = new System.Windows.Forms.RadioButton();
			this.radioButtonDurationMinutes = new System.Windows.Forms.RadioButton();
			this.radioButtonDurationContinuous = new System.Windows.Forms.RadioButton();
			this.groupBoxPulsePacket = new System.Windows.Forms.GroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.buttonCalibrate = new System.Windows.Forms.Button();
			this.textBoxCalibration = new System.Windows.Forms.TextBox();
			this.textBoxPulseFreqHz = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radioButtonNegativeFirst = new System.Windows.Forms.RadioButton();
			this.radioButtonPositiveFirst = new System.Windows.Forms.RadioButton();
			this.textBoxPulseSecondHalfWidthMicroSec = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.textBoxPulseWidthMicroSec = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxShowPackets = new System.Windows.Forms.CheckBox();
			this.label8 = new System.Windows.Forms.Label();
			this.labelCalibrationFactor = new System.Windows.Forms.Label();
			this.groupBoxLog.SuspendLayout();
			this.groupBoxPacketTrain.SuspendLayout();
			this.groupBoxOnOff.SuspendLayout();
			this.groupBoxDuration.SuspendLayout();
			this.groupBoxPulsePacket.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxLog
			// 
			this.groupBoxLog.Controls.Add(this.checkBoxShowPackets);
			this.groupBoxLog.Controls.Add(this.buttonBrowseLog);
			this.groupBoxLog.Controls.Add(this.checkBoxWriteLog);
			this.groupBoxLog.Controls.Add(this.checkBoxBatteryErrors);
			this.groupBoxLog.Controls.Add(this.checkBoxPulseErrors);
			this.groupBoxLog.Location = new System.Drawing.Point(444, 7);
			this.groupBoxLog.Name = "groupBoxLog";
			this.groupBoxLog.Size = new System.Drawing.Size(182, 137);
			this.groupBoxLog.TabIndex = 34;
			this.groupBoxLog.TabStop = false;
			this.groupBoxLog.Text = "Log";
			// 
			// buttonBrowseLog
			// 
			this.buttonBrowseLog.Location = new System.Drawing.Point(12, 104);
			this.buttonBrowseLog.Name = "buttonBrowseLog";
			this.buttonBrowseLog.Size = new System.Drawing.Size(160, 24);
			this.buttonBrowseLog.TabIndex = 31;
			this.toolTip.SetToolTip(this.buttonBrowseLog, "Click this button to browse to the log file");
			this.buttonBrowseLog.Click += new System.EventHandler(this.buttonBrowseLog_Click);
			// 
			// checkBoxWriteLog
			// 
			this.checkBoxWriteLog.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxWriteLog.Checked = true;
			this.checkBoxWriteLog.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxWriteLog.Location = new System.Drawing.Point(16, 82);
			this.checkBoxWriteLog.Name = "checkBoxWriteLog";
			this.checkBoxWriteLog.Size = new System.Drawing.Size(152, 20);
			this.checkBoxWriteLog.TabIndex = 30;
			this.checkBoxWriteLog.Text = "Write log";
			this.checkBoxWriteLog.CheckedChanged += new System.EventHandler(this.checkBoxWriteLog_CheckedChanged);
			// 
			// checkBoxBatteryErrors
			// 
			this.checkBoxBatteryErrors.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxBatteryErrors.Checked = true;
			this.checkBoxBatteryErrors.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxBatteryErrors.Location = new System.Drawing.Point(16, 40);
			this.checkBoxBatteryErrors.Name = "checkBoxBatteryErrors";
			this.checkBoxBatteryErrors.Size = new System.Drawing.Size(152, 20);
			this.checkBoxBatteryErrors.TabIndex = 29;
			this.checkBoxBatteryErrors.Text = "Notify battery errors";
			this.checkBoxBatteryErrors.CheckedChanged += new System.EventHandler(this.checkBoxBatteryErrors_CheckedChanged);
			// 
			// checkBoxPulseErrors
			// 
			this.checkBoxPulseErrors.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxPulseErrors.Checked = true;
			this.checkBoxPulseErrors.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxPulseErrors.Location = new System.Drawing.Point(16, 19);
			this.checkBoxPulseErrors.Name = "checkBoxPulseErrors";
			this.checkBoxPulseErrors.Size = new System.Drawing.Size(152, 20);
			this.checkBoxPulseErrors.TabIndex = 27;
			this.checkBoxPulseErrors.Text = "Notify pulse errors";
			this.checkBoxPulseErrors.CheckedChanged += new System.EventHandler(this.checkBoxPulseErrors_CheckedChanged);
			// 
			// groupBoxPacketTrain
			// 
			this.groupBoxPacketTrain.Controls.Add(this.groupBoxOnOff);
			this.groupBoxPacketTrain.Controls.Add(this.groupBoxDuration);
			this.groupBoxPacketTrain.Location = new System.Drawing.Point(238, 7);
			this.groupBoxPacketTrain.Name = "groupBoxPacketTrain";
			this.groupBoxPacketTrain.Size = new System.Drawing.Size(200, 204);
			this.groupBoxPacketTrain.TabIndex = 33;
			this.groupBoxPacketTrain.TabStop = false;
			this.groupBoxPacketTrain.Text = "Packet train";
			// 
			// groupBoxOnOff
			// 
			this.groupBoxOnOff.Controls.Add(this.textBoxOffTimeSec);
			this.groupBoxOnOff.Controls.Add(this.label4);
			this.groupBoxOnOff.Controls.Add(this.textBoxOnTimeSec);
			this.groupBoxOnOff.Controls.Add(this.label5);
			this.groupBoxOnOff.Location = new System.Drawing.Point(8, 112);
			this.groupBoxOnOff.Name = "groupBoxOnOff";
			this.groupBoxOnOff.Size = new System.Drawing.Size(184, 80);
			this.groupBoxOnOff.TabIndex = 23;
			this.groupBoxOnOff.TabStop = false;
			this.groupBoxOnOff.Text = "On/off time";
			// 
			// textBoxOffTimeSec
			// 
			this.textBoxOffTimeSec.Location = new System.Drawing.Point(104, 49);
			this.textBoxOffTimeSec.Name = "textBoxOffTimeSec";
			this.textBoxOffTimeSec.Size = new System.Drawing.Size(72, 20);
			this.textBoxOffTimeSec.TabIndex = 24;
			this.textBoxOffTimeSec.Text = "";
			this.textBoxOffTimeSec.TextChanged += new System.EventHandler(this.textBoxOffTimeSec_TextChanged);
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(8, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 23);
			this.label4.TabIndex = 25;
			this.label4.Text = "Off time (sec):";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxOnTimeSec
			// 
			this.textBoxOnTimeSec.Location = new System.Drawing.Point(104, 24);
			this.textBoxOnTimeSec.Name = "textBoxOnTimeSec";
			this.textBoxOnTimeSec.Size = new System.Drawing.Size(72, 20);
			this.textBoxOnTimeSec.TabIndex = 22;
			this.textBoxOnTimeSec.Text = "";
			this.textBoxOnTimeSec.TextChanged += new System.EventHandler(this.textBoxOnTimeSec_TextChanged);
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Location = new System.Drawing.Point(8, 23);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 23);
			this.label5.TabIndex = 23;
			this.label5.Text = "On time (sec):";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBoxDuration
			// 
			this.groupBoxDuration.Controls.Add(this.textBoxDuration);
			this.groupBoxDuration.Controls.Add(this.radioButtonDurationTimes);
			this.groupBoxDuration.Controls.Add(this.radioButtonDurationMinutes);
			this.groupBoxDuration.Controls.Add(this.radioButtonDurationContinuous);
			this.groupBoxDuration.Location = new System.Drawing.Point(8, 16);
			this.groupBoxDuration.Name = "groupBoxDuration";
			this.groupBoxDuration.Size = new System.Drawing.Size(184, 88);
			this.groupBoxDuration.TabIndex = 22;
			this.groupBoxDuration.TabStop = false;
			this.groupBoxDuration.Text = "Duration";
			// 
			// textBoxDuration
			// 
			this.textBoxDuration.Location = new System.Drawing.Point(104, 44);
			this.textBoxDuration.Name = "textBoxDuration";
			this.textBoxDuration.Size = new System.Drawing.Size(72, 20);
			this.textBoxDuration.TabIndex = 28;
			this.textBoxDuration.Text = "";
			this.textBoxDuration.TextChanged += new System.EventHandler(this.textBoxDuration_TextChanged);
			// 
			// radioButtonDurationTimes
			// 
			this.radioButtonDurationTimes.Location = new System.Drawing.Point(16, 58);
			this.radioButtonDurationTimes.Name = "radioButtonDurationTimes";
			this.radioButtonDurationTimes.Size = new System.Drawing.Size(88, 16);
			this.radioButtonDurationTimes.TabIndex = 27;
			this.radioButtonDurationTimes.Text = "times:";
			this.radioButtonDurationTimes.CheckedChanged += new System.EventHandler(this.radioButtonDuration_CheckedChanged);
			// 
			// radioButtonDurationMinutes
			// 
			this.radioButtonDurationMinutes.Location = new System.Drawing.Point(16, 36);
			this.radioButtonDurationMinutes.Name = "radioButtonDurationMinutes";
			this.radioButtonDurationMinutes.Size = new System.Drawing.Size(88, 16);
			this.radioButtonDurationMinutes.TabIndex = 26;
			this.radioButtonDurationMinutes.Text = "minutes:";
			this.radioButtonDurationMinutes.CheckedChanged += new System.EventHandler(this.radioButtonDuration_CheckedChanged);
			// 
			// radioButtonDurationContinuous
			// 
			this.radioButtonDurationContinuous.Checked = true;
			this.radioButtonDurationContinuous.Location = new System.Drawing.Point(16, 14);
			this.radioButtonDurationContinuous.Name = "radioButtonDurationContinuous";
			this.radioButtonDurationContinuous.Size = new System.Drawing.Size(88, 16);
			this.radioButtonDurationContinuous.TabIndex = 25;
			this.radioButtonDurationContinuous.TabStop = true;
			this.radioButtonDurationContinuous.Text = "continuous";
			this.radioButtonDurationContinuous.CheckedChanged += new System.EventHandler(this.radioButtonDuration_CheckedChanged);
			// 
			// groupBoxPulsePacket
			// 
			this.groupBoxPulsePacket.Controls.Add(this.label8);
			this.groupBoxPulsePacket.Controls.Add(this.labelCalibrationFactor);
			this.groupBoxPulsePacket.Controls.Add(this.label7);
			this.groupBoxPulsePacket.Controls.Add(this.buttonCalibrate);
			this.groupBoxPulsePacket.Controls.Add(this.textBoxCalibration);
			this.groupBoxPulsePacket.Controls.Add(this.textBoxPulseFreqHz);
			this.groupBoxPulsePacket.Controls.Add(this.label1);
			this.groupBoxPulsePacket.Controls.Add(this.radioButtonNegativeFirst);
			this.groupBoxPulsePacket.Controls.Add(this.radioButtonPositiveFirst);
			this.groupBoxPulsePacket.Controls.Add(this.textBoxPulseSecondHalfWidthMicroSec);
			this.groupBoxPulsePacket.Controls.Add(this.label3);
			this.groupBoxPulsePacket.Controls.Add(this.textBoxPulseWidthMicroSec);
			this.groupBoxPulsePacket.Controls.Add(this.label2);
			this.groupBoxPulsePacket.Location = new System.Drawing.Point(9, 7);
			this.groupBoxPulsePacket.Name = "groupBoxPulsePacket";
			this.groupBoxPulsePacket.Size = new System.Drawing.Size(223, 204);
			this.groupBoxPulsePacket.TabIndex = 32;
			this.groupBoxPulsePacket.TabStop = false;
			this.groupBoxPulsePacket.Text = "Pulse packet";
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Location = new System.Drawing.Point(144, 141);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 23);
			this.label7.TabIndex = 36;
			this.label7.Text = "width (uSec)";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonCalibrate
			// 
			this.buttonCalibrate.Location = new System.Drawing.Point(8, 141);
			this.buttonCalibrate.Name = "buttonCalibrate";
			this.buttonCalibrate.Size = new System.Drawing.Size(72, 23);
			this.buttonCalibrate.TabIndex = 30;
			this.buttonCalibrate.Text = "Calibrate";
			this.toolTip.SetToolTip(this.buttonCalibrate, "Enter actual pulse width (uSec) and clicl this button to calibrate internal timer");
			this.buttonCalibrate.Click += new System.EventHandler(this.buttonCalibrate_Click);
			// 
			// textBoxCalibration
			// 
			this.textBoxCalibration.Location = new System.Drawing.Point(85, 142);
			this.textBoxCalibration.Name = "textBoxCalibration";
			this.textBoxCalibration.Size = new System.Drawing.Size(64, 20);
			this.textBoxCalibration.TabIndex = 29;
			this.textBoxCalibration.Text = "";
			this.toolTip.SetToolTip(this.textBoxCalibration, "Enter actual measured pulse width (uSec) here");
			// 
			// textBoxPulseFreqHz
			// 
			this.textBoxPulseFreqHz.Location = new System.Drawing.Point(148, 102);
			this.textBoxPulseFreqHz.Name = "textBoxPulseFreqHz";
			this.textBoxPulseFreqHz.Size = new System.Drawing.Size(64, 20);
			this.textBoxPulseFreqHz.TabIndex = 26;
			this.textBoxPulseFreqHz.Text = "";
			this.toolTip.SetToolTip(this.textBoxPulseFreqHz, "Frequency \'0\' means single pulse");
			this.textBoxPulseFreqHz.TextChanged += new System.EventHandler(this.textBoxFreqHz_TextChanged);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(8, 102);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 23);
			this.label1.TabIndex = 27;
			this.label1.Text = "Frequency (Hz):";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// radioButtonNegativeFirst
			// 
			this.radioButtonNegativeFirst.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.radioButtonNegativeFirst.Location = new System.Drawing.Point(131, 22);
			this.radioButtonNegativeFirst.Name = "radioButtonNegativeFirst";
			this.radioButtonNegativeFirst.Size = new System.Drawing.Size(80, 16);
			this.radioButtonNegativeFirst.TabIndex = 25;
			this.radioButtonNegativeFirst.Text = "or negative";
			this.radioButtonNegativeFirst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.radioButtonNegativeFirst.CheckedChanged += new System.EventHandler(this.radioButtonPositiveFirst_CheckedChanged);
			// 
			// radioButtonPositiveFirst
			// 
			this.radioButtonPositiveFirst.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.radioButtonPositiveFirst.Checked = true;
			this.radioButtonPositiveFirst.Location = new System.Drawing.Point(8, 23);
			this.radioButtonPositiveFirst.Name = "radioButtonPositiveFirst";
			this.radioButtonPositiveFirst.Size = new System.Drawing.Size(120, 16);
			this.radioButtonPositiveFirst.TabIndex = 24;
			this.radioButtonPositiveFirst.TabStop = true;
			this.radioButtonPositiveFirst.Text = "1st pulse:  positive";
			this.radioButtonPositiveFirst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.radioButtonPositiveFirst.CheckedChanged += new System.EventHandler(this.radioButtonPositiveFirst_CheckedChanged);
			// 
			// textBoxPulseSecondHalfWidthMicroSec
			// 
			this.textBoxPulseSecondHalfWidthMicroSec.Location = new System.Drawing.Point(148, 70);
			this.textBoxPulseSecondHalfWidthMicroSec.Name = "textBoxPulseSecondHalfWidthMicroSec";
			this.textBoxPulseSecondHalfWidthMicroSec.Size = new System.Drawing.Size(64, 20);
			this.textBoxPulseSecondHalfWidthMicroSec.TabIndex = 20;
			this.textBoxPulseSecondHalfWidthMicroSec.Text = "";
			this.toolTip.SetToolTip(this.textBoxPulseSecondHalfWidthMicroSec, "Width of pulse second half");
			this.textBoxPulseSecondHalfWidthMicroSec.TextChanged += new System.EventHandler(this.textBoxPulseSecondHalfWidthMicroSec_TextChanged);
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(8, 70);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(128, 23);
			this.label3.TabIndex = 21;
			this.label3.Text = "2nd half width (uSec):";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxPulseWidthMicroSec
			// 
			this.textBoxPulseWidthMicroSec.Location = new System.Drawing.Point(148, 46);
			this.textBoxPulseWidthMicroSec.Name = "textBoxPulseWidthMicroSec";
			this.textBoxPulseWidthMicroSec.Size = new System.Drawing.Size(64, 20);
			this.textBoxPulseWidthMicroSec.TabIndex = 18;
			this.textBoxPulseWidthMicroSec.Text = "";
			this.toolTip.SetToolTip(this.textBoxPulseWidthMicroSec, "Whole pulse width");
			this.textBoxPulseWidthMicroSec.TextChanged += new System.EventHandler(this.textBoxPulseWidthMicroSec_TextChanged);
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(8, 46);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 23);
			this.label2.TabIndex = 19;
			this.label2.Text = "Whole width (uSec):";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "Log files|*.log|All files|*.*";
			this.saveFileDialog.Title = "Save log file as...";
			// 
			// checkBoxShowPackets
			// 
			this.checkBoxShowPackets.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxShowPackets.Checked = true;
			this.checkBoxShowPackets.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxShowPackets.Location = new System.Drawing.Point(16, 61);
			this.checkBoxShowPackets.Name = "checkBoxShowPackets";
			this.checkBoxShowPackets.Size = new System.Drawing.Size(152, 20);
			this.checkBoxShowPackets.TabIndex = 32;
			this.checkBoxShowPackets.Text = "Show packets";
			this.checkBoxShowPackets.CheckedChanged += new System.EventHandler(this.checkBoxShowPackets_CheckedChanged);
			// 
			// label8
			// 
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.Location = new System.Drawing.Point(7, 176);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(96, 20);
			this.label8.TabIndex = 45;
			this.label8.Text = "Calibration factor:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelCalibrationFactor
			// 
			this.labelCalibrationFactor.BackColor = System.Drawing.Color.Transparent;
			this.labelCalibrationFactor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelCalibrationFactor.Location = new System.Drawing.Point(111, 176);
			this.labelCalibrationFactor.Name = "labelCalibrationFactor";
			this.labelCalibrationFactor.Size = new System.Drawing.Size(104, 20);
			this.labelCalibrationFactor.TabIndex = 44;
			this.labelCalibrationFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PulseGeneratorSetupControl
			// 
			this.Controls.Add(this.groupBoxLog);
			this.Controls.Add(this.groupBoxPacketTrain);
			this.Controls.Add(this.groupBoxPulsePacket);
			this.Name = "PulseGeneratorSetupControl";
			this.Size = new System.Drawing.Size(634, 220);
			this.Load += new System.EventHandler(this.PulseGeneratorSetupControl_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PulseGeneratorSetupControl_Paint);
			this.groupBoxLog.ResumeLayout(false);
			this.groupBoxPacketTrain.ResumeLayout(false);
			this.groupBoxOnOff.ResumeLayout(false);
			this.groupBoxDuration.ResumeLayout(false);
			this.groupBoxPulsePacket.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Assigning Checked and Text here fires the matching CheckedChanged and TextChanged
		/// handlers, so each line also writes its value back into m_Settings and can raise
		/// SettingsChanged. When the polarity or duration type changes, the radio that is unchecked
		/// first leaves nothing checked for a moment, and its handler then changes no type.
		/// </summary>
		private void CopySettingsToForm()
		{
			if (m_Settings == null) return;

			checkBoxPulseErrors.Checked = m_Settings.LogSettings.NotifyPulseErrors;
			checkBoxBatteryErrors.Checked = m_Settings.LogSettings.NotifyBatteryErrors;
			checkBoxShowPackets.Checked = m_Settings.LogSettings.ShowPackets;
			checkBoxWriteLog.Checked = m_Settings.LogSettings.WriteLog;

			radioButtonPositiveFirst.Checked = m_Settings.PulseSettings.Type == PulseType.PositiveFirst;
			radioButtonNegativeFirst.Checked = m_Settings.PulseSettings.Type == PulseType.NegativeFirst;
			textBoxPulseFreqHz.Text = m_Settings.PulseSettings.FreqHz.ToString();
			textBoxPulseWidthMicroSec.Text = m_Settings.PulseSettings.WidthMicroSec.ToString();
			textBoxPulseSecondHalfWidthMicroSec.Text = m_Settings.PulseSettings.SecondHalfWidthMicroSec.ToString();
			// Pre-filling the measured width with the set width means an unedited Calibrate click
			// gives a ratio of 1. For example, 100 divided by 100 leaves the factor unchanged.
			textBoxCalibration.Text = textBoxPulseWidthMicroSec.Text;
			// The custom format shows up to six decimals with no forced digits, so 1.25 shows as
			// "1.25" and 0.5 as ".5".
			labelCalibrationFactor.Text = m_Settings.PulseSettings.CalibrationFactor.ToString("#.######");

			radioButtonDurationContinuous.Checked = m_Settings.TrainSettings.Type == DurationType.Continuous;
			radioButtonDurationMinutes.Checked = m_Settings.TrainSettings.Type == DurationType.Minutes;
			radioButtonDurationTimes.Checked = m_Settings.TrainSettings.Type == DurationType.Times;
			textBoxDuration.Text = m_Settings.TrainSettings.Duration.ToString();
			textBoxOnTimeSec.Text = m_Settings.TrainSettings.OnTimeSec.ToString();
			textBoxOffTimeSec.Text = m_Settings.TrainSettings.OffTimeSec.ToString();

			// The button caption shows only the file name of the log path, not its folder.
			buttonBrowseLog.Text = Path.GetFileName(m_Settings.LogSettings.LogPath);
		}

		/// <summary>
		/// Maps whichever duration radio is checked to DurationType and enables the duration box
		/// only for minutes or times. If no radio is checked, the type and the box are left as they
		/// were.
		/// </summary>
		private void EnableBoxDuration()
		{
			if (m_Settings == null) return;

			if (radioButtonDurationContinuous.Checked)
			{
				m_Settings.TrainSettings.Type = DurationType.Continuous;
				textBoxDuration.Enabled = false;
			}
			else if (radioButtonDurationMinutes.Checked)
			{
				m_Settings.TrainSettings.Type = DurationType.Minutes;
				textBoxDuration.Enabled = true;
			}
			else if (radioButtonDurationTimes.Checked)
			{
				m_Settings.TrainSettings.Type = DurationType.Times;
				textBoxDuration.Enabled = true;
			}
		}

		#region checkedChanged Handlers
		/// <summary>
		/// Both polarity radios share this handler, so it runs for the button being unchecked as
		/// well as the one being checked. One switch can therefore raise SettingsChanged twice.
		/// </summary>
		private void radioButtonPositiveFirst_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonPositiveFirst.Checked)
				m_Settings.PulseSettings.Type = PulseType.PositiveFirst;
			else if (radioButtonNegativeFirst.Checked)
				m_Settings.PulseSettings.Type = PulseType.NegativeFirst;

			if (SettingsChanged != null)
				SettingsChanged(sender, e);
		}

		private void textBoxFreqHz_TextChanged(object sender, System.EventArgs e)
		{
			// Resetting to 0 before parsing means an empty or partial entry such as "-" leaves the
			// frequency at 0, not at its last good value. SettingsChanged is raised only after a
			// successful parse, and parsing follows the current culture.
			m_Settings.PulseSettings.FreqHz = 0;
			try
			{
				m_Settings.PulseSettings.FreqHz = double.Parse(textBoxPulseFreqHz.Text);
				if (SettingsChanged != null)
					SettingsChanged(sender, e);
			}
			catch
			{
				return;
			}
		}

		private void textBoxPulseWidthMicroSec_TextChanged(object sender, System.EventArgs e)
		{
			// The same reset-then-parse rule as the frequency box applies. An empty box gives a
			// width of 0, and Calibrate then refuses to run on that width.
			m_Settings.PulseSettings.WidthMicroSec = 0;
			try
			{
				m_Settings.PulseSettings.WidthMicroSec = double.Parse(textBoxPulseWidthMicroSec.Text);
				if (SettingsChanged != null)
					SettingsChanged(sender, e);
			}
			catch
			{
				return;
			}
		}

		private void textBoxPulseSecondHalfWidthMicroSec_TextChanged(object sender, System.EventArgs e)
		{
			m_Settings.PulseSettings.SecondHalfWidthMicroSec = 0;
			try
			{
				m_Settings.PulseSettings.SecondHalfWidthMicroSec = double.Parse(textBoxPulseSecondHalfWidthMicroSec.Text);
				if (SettingsChanged != null)
					SettingsChanged(sender, e);
			}
			catch
			{
				return;
			}
		}

		/// <summary>
		/// A parse failure on the measured width, or a set width (an emptied box reads as 0) or
		/// measured width of zero, leaves the factor unchanged and raises nothing: a factor of
		/// infinity, NaN or 0 would stay so through every later calibration.
		/// </summary>
		private void buttonCalibrate_Click(object sender, System.EventArgs e)
		{
			double calibration = 0;
			try
			{
				calibration = double.Parse(textBoxCalibration.Text);
				if (calibration == 0 || m_Settings.PulseSettings.WidthMicroSec == 0) return;
				// Worked example: with a set width of 100 and a measured width of 110, the ratio
				// is 1.1.
				double calibrationFactor = calibration/m_Settings.PulseSettings.WidthMicroSec;
				// The ratio multiplies the existing factor, so corrections accumulate. A factor of
				// 1.1 followed by a measurement of 99 against 100 becomes 1.089.
				m_Settings.PulseSettings.CalibrationFactor *= calibrationFactor;
				labelCalibrationFactor.Text = m_Settings.PulseSettings.CalibrationFactor.ToString("#.######");

				if (SettingsChanged != null)
					SettingsChanged(sender, e);
				
				// Putting the set width back into the box means a second click without a new
				// measurement multiplies the factor by 1.
				textBoxCalibration.Text = m_Settings.PulseSettings.WidthMicroSec.ToString();
			}
			catch
			{
				return;
			}
		}

		/// <summary>
		/// The duration type is updated before the event is raised, so listeners read the new
		/// DurationType.
		/// </summary>
		private void radioButtonDuration_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableBoxDuration();
			if (SettingsChanged != null)
				SettingsChanged(sender, e);
		}

		private void textBoxDuration_TextChanged(object sender, System.EventArgs e)
		{
			// An unparsable duration leaves 0 and raises nothing. The box is disabled while the
			// type is continuous, but its value is still kept.
			m_Settings.TrainSettings.Duration = 0;
			try
			{
				m_Settings.TrainSettings.Duration = double.Parse(textBoxDuration.Text);
				if (SettingsChanged != null)
					SettingsChanged(sender, e);
			}
			catch
			{
				return;
			}
		}

		private void textBoxOnTimeSec_TextChanged(object sender, System.EventArgs e)
		{
			// The on and off times follow the same reset-then-parse rule, so clearing a box sets
			// that time to 0 silently.
			m_Settings.TrainSettings.OnTimeSec = 0;
			try
			{
				m_Settings.TrainSettings.OnTimeSec = double.Parse(textBoxOnTimeSec.Text);
				if (SettingsChanged != null)
					SettingsChanged(sender, e);
			}
			catch
			{
				return;
			}
		}

		private void textBoxOffTimeSec_TextChanged(object sender, System.EventArgs e)
		{
			m_Settings.TrainSettings.OffTimeSec = 0;
			try
			{
				m_Settings.TrainSettings.OffTimeSec = double.Parse(textBoxOffTimeSec.Text);
				if (SettingsChanged != null)
					SettingsChanged(sender, e);
			}
			catch
			{
				return;
			}
		}

		/// <summary>
		/// The four log checkboxes copy their checked state straight into LogSettings and always
		/// raise SettingsChanged.
		/// </summary>
		private void checkBoxPulseErrors_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Settings.LogSettings.NotifyPulseErrors = checkBoxPulseErrors.Checked;
			if (SettingsChanged != null)
				SettingsChanged(sender, e);
		}

		private void checkBoxBatteryErrors_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Settings.LogSettings.NotifyBatteryErrors = checkBoxBatteryErrors.Checked;
			if (SettingsChanged != null)
				SettingsChanged(sender, e);
		}
		
		private void checkBoxShowPackets_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Settings.LogSettings.ShowPackets = checkBoxShowPackets.Checked;
			if (SettingsChanged != null)
				SettingsChanged(sender, e);
		}

		private void checkBoxWriteLog_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Settings.LogSettings.WriteLog = checkBoxWriteLog.Checked;
			if (SettingsChanged != null)
				SettingsChanged(sender, e);
		}

		private void buttonBrowseLog_Click(object sender, System.EventArgs e)
		{
			DialogResult res = saveFileDialog.ShowDialog();
			// Cancelling the dialog leaves the path and caption unchanged and raises nothing.
			if (res == DialogResult.OK)
			{
				m_Settings.LogSettings.LogPath = saveFileDialog.FileName;
				buttonBrowseLog.Text = Path.GetFileName(m_Settings.LogSettings.LogPath);
				if (SettingsChanged != null)
					SettingsChanged(sender, e);
			}
		}
		#endregion checkedChanged Handlers

		private void PulseGeneratorSetupControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The gradient spans the whole client rectangle, but only the clip rectangle is
			// filled. A partial repaint therefore still matches the full background.
			LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, Color.Silver, 
				Color.Snow, LinearGradientMode.Vertical);
			// This sets a bell-shaped blend that peaks 95% of the way down the control at 90% of
			// the end colour.
			brush.SetSigmaBellShape(0.95F, 0.9F);
			e.Graphics.FillRectangle(brush, e.ClipRectangle);
			// A new brush is created and disposed on every paint.
			brush.Dispose();
		}

		private void PulseGeneratorSetupControl_Load(object sender, System.EventArgs e)
		{
			// The settings are copied first, so EnableBoxDuration reads radios that match the
			// settings. If m_Settings is null, both calls return at once and the designer defaults
			// stay on screen.
			CopySettingsToForm();
			EnableBoxDuration();
		}
	}
}
