using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EdtAnalyzer
{
	/// <summary>
	/// Options panel for the wave thresholds: the amplitude (uV) and duration (msec) limits, the
	/// wave train length, and the thresholds each channel uses now.
	/// </summary>
	public class WaveThresholdOptions : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label labelUV;
		private System.Windows.Forms.Label labelMsec;
		private System.Windows.Forms.Label labelMin;
		private System.Windows.Forms.Label labelMax;
		private System.Windows.Forms.Label labelPercent;
		private System.Windows.Forms.Label labelSd;
		private System.Windows.Forms.Label labelLength;
		private System.Windows.Forms.Label labelCurrent;
		private System.Windows.Forms.TextBox textBoxMinUV;
		private System.Windows.Forms.TextBox textBoxMaxUV;
		private System.Windows.Forms.TextBox textBoxPercentUV;
		private System.Windows.Forms.TextBox textBoxSdUV;
		private System.Windows.Forms.TextBox textBoxMinMsec;
		private System.Windows.Forms.TextBox textBoxMaxMsec;
		private System.Windows.Forms.TextBox textBoxPercentMsec;
		private System.Windows.Forms.TextBox textBoxSdMsec;
		private System.Windows.Forms.TextBox textBoxLengthSec;
		private System.Windows.Forms.ListView listViewCurrent;
		private System.Windows.Forms.ColumnHeader columnHeaderChannel;
		private System.Windows.Forms.ColumnHeader columnHeaderUV;
		private System.Windows.Forms.ColumnHeader columnHeaderMsec;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The current thresholds are indexed like the channels; either array, or the channels,
		/// may be null before the exam is set up, and the list then stays empty.
		/// </summary>
		public WaveThresholdOptions(ThresholdSettingsUV thresholdSettingsUV, ThresholdSettingsMsec thresholdSettingsMsec,
			double[] currentThresholdsUV, double[] currentThresholdsMsec, ChannelEdtArray channels)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Copy from the objects to the panel.
			SettingsToControls( thresholdSettingsUV, thresholdSettingsMsec);

			// The list is filled only when all three are present. Each array then needs at least
			// channels.Count entries, or the indexing below throws.
			if (channels != null && currentThresholdsUV != null && currentThresholdsMsec != null)
			{
				for (int i = 0; i < channels.Count; i++)
				{
					// "0.#" keeps at most one decimal: 12.34 shows as "12.3" and 12.0 as "12".
					listViewCurrent.Items.Add( new ListViewItem( new string[] { channels[i].DataChannel.ChannelInfo.Name,
						currentThresholdsUV[i].ToString("0.#"), currentThresholdsMsec[i].ToString("0.#") } ) );
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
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
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.labelUV = new System.Windows.Forms.Label();
			this.labelMsec = new System.Windows.Forms.Label();
			this.labelMin = new System.Windows.Forms.Label();
			this.labelMax = new System.Windows.Forms.Label();
			this.labelPercent = new System.Windows.Forms.Label();
			this.labelSd = new System.Windows.Forms.Label();
			this.labelLength = new System.Windows.Forms.Label();
			this.labelCurrent = new System.Windows.Forms.Label();
			this.textBoxMinUV = new System.Windows.Forms.TextBox();
			this.textBoxMaxUV = new System.Windows.Forms.TextBox();
			this.textBoxPercentUV = new System.Windows.Forms.TextBox();
			this.textBoxSdUV = new System.Windows.Forms.TextBox();
			this.textBoxMinMsec = new System.Windows.Forms.TextBox();
			this.textBoxMaxMsec = new System.Windows.Forms.TextBox();
			this.textBoxPercentMsec = new System.Windows.Forms.TextBox();
			this.textBoxSdMsec = new System.Windows.Forms.TextBox();
			this.textBoxLengthSec = new System.Windows.Forms.TextBox();
			this.listViewCurrent = new System.Windows.Forms.ListView();
			this.columnHeaderChannel = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderUV = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderMsec = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(0, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(408, 4);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			// 
			// labelUV
			// 
			this.labelUV.Location = new System.Drawing.Point(152, 24);
			this.labelUV.Name = "labelUV";
			this.labelUV.Size = new System.Drawing.Size(96, 16);
			this.labelUV.TabIndex = 1;
			this.labelUV.Text = "Amplitude, uV";
			// 
			// labelMsec
			// 
			this.labelMsec.Location = new System.Drawing.Point(264, 24);
			this.labelMsec.Name = "labelMsec";
			this.labelMsec.Size = new System.Drawing.Size(96, 16);
			this.labelMsec.TabIndex = 2;
			this.labelMsec.Text = "Duration, msec";
			// 
			// labelMin
			// 
			this.labelMin.Location = new System.Drawing.Point(8, 50);
			this.labelMin.Name = "labelMin";
			this.labelMin.Size = new System.Drawing.Size(136, 16);
			this.labelMin.TabIndex = 3;
			this.labelMin.Text = "Minimum:";
			this.labelMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxMinUV
			// 
			this.textBoxMinUV.Location = new System.Drawing.Point(152, 48);
			this.textBoxMinUV.Name = "textBoxMinUV";
			this.textBoxMinUV.Size = new System.Drawing.Size(64, 20);
			this.textBoxMinUV.TabIndex = 4;
			// 
			// textBoxMinMsec
			// 
			this.textBoxMinMsec.Location = new System.Drawing.Point(264, 48);
			this.textBoxMinMsec.Name = "textBoxMinMsec";
			this.textBoxMinMsec.Size = new System.Drawing.Size(64, 20);
			this.textBoxMinMsec.TabIndex = 5;
			// 
			// labelMax
			// 
			this.labelMax.Location = new System.Drawing.Point(8, 76);
			this.labelMax.Name = "labelMax";
			this.labelMax.Size = new System.Drawing.Size(136, 16);
			this.labelMax.TabIndex = 6;
			this.labelMax.Text = "Maximum:";
			this.labelMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxMaxUV
			// 
			this.textBoxMaxUV.Location = new System.Drawing.Point(152, 74);
			this.textBoxMaxUV.Name = "textBoxMaxUV";
			this.textBoxMaxUV.Size = new System.Drawing.Size(64, 20);
			this.textBoxMaxUV.TabIndex = 7;
			// 
			// textBoxMaxMsec
			// 
			this.textBoxMaxMsec.Location = new System.Drawing.Point(264, 74);
			this.textBoxMaxMsec.Name = "textBoxMaxMsec";
			this.textBoxMaxMsec.Size = new System.Drawing.Size(64, 20);
			this.textBoxMaxMsec.TabIndex = 8;
			// 
			// labelPercent
			// 
			this.labelPercent.Location = new System.Drawing.Point(8, 102);
			this.labelPercent.Name = "labelPercent";
			this.labelPercent.Size = new System.Drawing.Size(136, 16);
			this.labelPercent.TabIndex = 9;
			this.labelPercent.Text = "Percent of mean:";
			this.labelPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxPercentUV
			// 
			this.textBoxPercentUV.Location = new System.Drawing.Point(152, 100);
			this.textBoxPercentUV.Name = "textBoxPercentUV";
			this.textBoxPercentUV.Size = new System.Drawing.Size(64, 20);
			this.textBoxPercentUV.TabIndex = 10;
			// 
			// textBoxPercentMsec
			// 
			this.textBoxPercentMsec.Location = new System.Drawing.Point(264, 100);
			this.textBoxPercentMsec.Name = "textBoxPercentMsec";
			this.textBoxPercentMsec.Size = new System.Drawing.Size(64, 20);
			this.textBoxPercentMsec.TabIndex = 11;
			// 
			// labelSd
			// 
			this.labelSd.Location = new System.Drawing.Point(8, 128);
			this.labelSd.Name = "labelSd";
			this.labelSd.Size = new System.Drawing.Size(136, 16);
			this.labelSd.TabIndex = 12;
			this.labelSd.Text = "Number of SD:";
			this.labelSd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxSdUV
			// 
			this.textBoxSdUV.Location = new System.Drawing.Point(152, 126);
			this.textBoxSdUV.Name = "textBoxSdUV";
			this.textBoxSdUV.Size = new System.Drawing.Size(64, 20);
			this.textBoxSdUV.TabIndex = 13;
			// 
			// textBoxSdMsec
			// 
			this.textBoxSdMsec.Location = new System.Drawing.Point(264, 126);
			this.textBoxSdMsec.Name = "textBoxSdMsec";
			this.textBoxSdMsec.Size = new System.Drawing.Size(64, 20);
			this.textBoxSdMsec.TabIndex = 14;
			// 
			// labelLength
			// 
			this.labelLength.Location = new System.Drawing.Point(8, 160);
			this.labelLength.Name = "labelLength";
			this.labelLength.Size = new System.Drawing.Size(136, 16);
			this.labelLength.TabIndex = 15;
			this.labelLength.Text = "Wave train length, sec:";
			this.labelLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxLengthSec
			// 
			this.textBoxLengthSec.Location = new System.Drawing.Point(152, 158);
			this.textBoxLengthSec.Name = "textBoxLengthSec";
			this.textBoxLengthSec.Size = new System.Drawing.Size(64, 20);
			this.textBoxLengthSec.TabIndex = 16;
			// 
			// labelCurrent
			// 
			this.labelCurrent.Location = new System.Drawing.Point(8, 192);
			this.labelCurrent.Name = "labelCurrent";
			this.labelCurrent.Size = new System.Drawing.Size(200, 16);
			this.labelCurrent.TabIndex = 17;
			this.labelCurrent.Text = "Current thresholds:";
			// 
			// listViewCurrent
			// 
			this.listViewCurrent.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderChannel,
			this.columnHeaderUV,
			this.columnHeaderMsec});
			this.listViewCurrent.Location = new System.Drawing.Point(8, 210);
			this.listViewCurrent.Name = "listViewCurrent";
			this.listViewCurrent.Size = new System.Drawing.Size(392, 112);
			this.listViewCurrent.TabIndex = 18;
			this.listViewCurrent.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderChannel
			// 
			this.columnHeaderChannel.Text = "Channel";
			this.columnHeaderChannel.Width = 120;
			// 
			// columnHeaderUV
			// 
			this.columnHeaderUV.Text = "Threshold, uV";
			this.columnHeaderUV.Width = 120;
			// 
			// columnHeaderMsec
			// 
			this.columnHeaderMsec.Text = "Threshold, msec";
			this.columnHeaderMsec.Width = 120;
			// 
			// WaveThresholdOptions
			// 
			this.Controls.Add(this.listViewCurrent);
			this.Controls.Add(this.labelCurrent);
			this.Controls.Add(this.textBoxLengthSec);
			this.Controls.Add(this.labelLength);
			this.Controls.Add(this.textBoxSdMsec);
			this.Controls.Add(this.textBoxSdUV);
			this.Controls.Add(this.labelSd);
			this.Controls.Add(this.textBoxPercentMsec);
			this.Controls.Add(this.textBoxPercentUV);
			this.Controls.Add(this.labelPercent);
			this.Controls.Add(this.textBoxMaxMsec);
			this.Controls.Add(this.textBoxMaxUV);
			this.Controls.Add(this.labelMax);
			this.Controls.Add(this.textBoxMinMsec);
			this.Controls.Add(this.textBoxMinUV);
			this.Controls.Add(this.labelMin);
			this.Controls.Add(this.labelMsec);
			this.Controls.Add(this.labelUV);
			this.Controls.Add(this.groupBox2);
			this.Name = "WaveThresholdOptions";
			this.Size = new System.Drawing.Size(408, 328);
			this.Tag = "Thresholds";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The units stay those of the fresh objects. One wave train serves both thresholds, so
		/// its length goes into both. Parses with the current culture and throws on text that is
		/// no number; the fields written before it keep their new values.
		/// </summary>
		public void ControlsToSettings( ThresholdSettingsUV thresholdSettingsUV, ThresholdSettingsMsec thresholdSettingsMsec)
		{
			thresholdSettingsUV.min = Convert.ToDouble( textBoxMinUV.Text);
			thresholdSettingsUV.max = Convert.ToDouble( textBoxMaxUV.Text);
			thresholdSettingsUV.percentOfAmp = Convert.ToDouble( textBoxPercentUV.Text);
			thresholdSettingsUV.numberOfSd = Convert.ToDouble( textBoxSdUV.Text);
			thresholdSettingsMsec.min = Convert.ToDouble( textBoxMinMsec.Text);
			thresholdSettingsMsec.max = Convert.ToDouble( textBoxMaxMsec.Text);
			thresholdSettingsMsec.percentOfAmp = Convert.ToDouble( textBoxPercentMsec.Text);
			thresholdSettingsMsec.numberOfSd = Convert.ToDouble( textBoxSdMsec.Text);
			thresholdSettingsUV.wtLengthSec = Convert.ToDouble( textBoxLengthSec.Text);
			// This is copied rather than parsed a second time, so the two lengths never differ
			// after this call.
			thresholdSettingsMsec.wtLengthSec = thresholdSettingsUV.wtLengthSec;
		}

		/// <summary>
		/// The length shown is the amplitude one, which is the one the wave train is built with.
		/// </summary>
		public void SettingsToControls( ThresholdSettingsUV thresholdSettingsUV, ThresholdSettingsMsec thresholdSettingsMsec)
		{
			// The text is written with the current culture, the same one ControlsToSettings parses
			// with, so the boxes parse back.
			textBoxMinUV.Text = thresholdSettingsUV.min.ToString();
			textBoxMaxUV.Text = thresholdSettingsUV.max.ToString();
			textBoxPercentUV.Text = thresholdSettingsUV.percentOfAmp.ToString();
			textBoxSdUV.Text = thresholdSettingsUV.numberOfSd.ToString();
			textBoxMinMsec.Text = thresholdSettingsMsec.min.ToString();
			textBoxMaxMsec.Text = thresholdSettingsMsec.max.ToString();
			textBoxPercentMsec.Text = thresholdSettingsMsec.percentOfAmp.ToString();
			textBoxSdMsec.Text = thresholdSettingsMsec.numberOfSd.ToString();
			textBoxLengthSec.Text = thresholdSettingsUV.wtLengthSec.ToString();
		}
	}
}
