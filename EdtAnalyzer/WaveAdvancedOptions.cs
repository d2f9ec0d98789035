using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EdtAnalyzer
{
	/// <summary>
	/// Options panel for the wave train steps: how far the train moves on at each step, and how
	/// much of its past it keeps.
	/// </summary>
	public class WaveAdvancedOptions : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label labelStep;
		private System.Windows.Forms.Label labelHistory;
		private System.Windows.Forms.TextBox textBoxStepSec;
		private System.Windows.Forms.TextBox textBoxHistorySec;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WaveAdvancedOptions(WaveTrainSettings waveTrainSettings)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Copy from the object to the panel.
			SettingsToControls( waveTrainSettings);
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
			this.labelStep = new System.Windows.Forms.Label();
			this.labelHistory = new System.Windows.Forms.Label();
			this.textBoxStepSec = new System.Windows.Forms.TextBox();
			this.textBoxHistorySec = new System.Windows.Forms.TextBox();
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
			// labelStep
			// 
			this.labelStep.Location = new System.Drawing.Point(8, 32);
			this.labelStep.Name = "labelStep";
			this.labelStep.Size = new System.Drawing.Size(120, 16);
			this.labelStep.TabIndex = 1;
			this.labelStep.Text = "Step, sec:";
			this.labelStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxStepSec
			// 
			this.textBoxStepSec.Location = new System.Drawing.Point(136, 30);
			this.textBoxStepSec.Name = "textBoxStepSec";
			this.textBoxStepSec.Size = new System.Drawing.Size(64, 20);
			this.textBoxStepSec.TabIndex = 2;
			// 
			// labelHistory
			// 
			this.labelHistory.Location = new System.Drawing.Point(8, 64);
			this.labelHistory.Name = "labelHistory";
			this.labelHistory.Size = new System.Drawing.Size(120, 16);
			this.labelHistory.TabIndex = 3;
			this.labelHistory.Text = "History, sec:";
			this.labelHistory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxHistorySec
			// 
			this.textBoxHistorySec.Location = new System.Drawing.Point(136, 62);
			this.textBoxHistorySec.Name = "textBoxHistorySec";
			this.textBoxHistorySec.Size = new System.Drawing.Size(64, 20);
			this.textBoxHistorySec.TabIndex = 4;
			// 
			// WaveAdvancedOptions
			// 
			this.Controls.Add(this.textBoxHistorySec);
			this.Controls.Add(this.labelHistory);
			this.Controls.Add(this.textBoxStepSec);
			this.Controls.Add(this.labelStep);
			this.Controls.Add(this.groupBox2);
			this.Name = "WaveAdvancedOptions";
			this.Size = new System.Drawing.Size(408, 328);
			this.Tag = "Advanced";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Parses with the current culture and throws on text that is no number.
		/// </summary>
		public void ControlsToSettings( WaveTrainSettings waveTrainSettings)
		{
			waveTrainSettings.stepSec = Convert.ToDouble( textBoxStepSec.Text);
			waveTrainSettings.historySec = Convert.ToDouble( textBoxHistorySec.Text);
		}

		public void SettingsToControls( WaveTrainSettings waveTrainSettings)
		{
			textBoxStepSec.Text = waveTrainSettings.stepSec.ToString();
			textBoxHistorySec.Text = waveTrainSettings.historySec.ToString();
		}
	}
}
