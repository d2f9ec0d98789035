using System;
using System.Windows.Forms;

namespace EdtAnalyzer
{
	/// <summary>
	/// Edits the beep of the Beep action: its pitch and its length.
	/// </summary>
	public class BeepSetupForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelFrequency;
		private System.Windows.Forms.Label labelDuration;
		private System.Windows.Forms.NumericUpDown numericFrequency;
		private System.Windows.Forms.NumericUpDown numericDuration;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BeepSetupForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelFrequency = new System.Windows.Forms.Label();
			this.labelDuration = new System.Windows.Forms.Label();
			this.numericFrequency = new System.Windows.Forms.NumericUpDown();
			this.numericDuration = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.numericFrequency)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDuration)).BeginInit();
			this.SuspendLayout();
			// 
			// labelFrequency
			// 
			this.labelFrequency.Location = new System.Drawing.Point(13, 12);
			this.labelFrequency.Name = "labelFrequency";
			this.labelFrequency.Size = new System.Drawing.Size(96, 16);
			this.labelFrequency.TabIndex = 0;
			this.labelFrequency.Text = "Frequency, Hz:";
			// 
			// numericFrequency
			// 
			this.numericFrequency.Location = new System.Drawing.Point(117, 10);
			this.numericFrequency.Maximum = new decimal(32767);
			this.numericFrequency.Minimum = new decimal(37);
			this.numericFrequency.Name = "numericFrequency";
			this.numericFrequency.Size = new System.Drawing.Size(80, 20);
			this.numericFrequency.TabIndex = 1;
			this.numericFrequency.Value = new decimal(1000);
			// 
			// labelDuration
			// 
			this.labelDuration.Location = new System.Drawing.Point(13, 44);
			this.labelDuration.Name = "labelDuration";
			this.labelDuration.Size = new System.Drawing.Size(96, 16);
			this.labelDuration.TabIndex = 2;
			this.labelDuration.Text = "Duration, msec:";
			// 
			// numericDuration
			// 
			this.numericDuration.Location = new System.Drawing.Point(117, 42);
			this.numericDuration.Maximum = new decimal(uint.MaxValue);
			this.numericDuration.Name = "numericDuration";
			this.numericDuration.Size = new System.Drawing.Size(80, 20);
			this.numericDuration.TabIndex = 3;
			this.numericDuration.Value = new decimal(1000);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(13, 80);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 24);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(109, 80);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 24);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Cancel";
			// 
			// BeepSetupForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(210, 116);
			this.Controls.Add(this.numericDuration);
			this.Controls.Add(this.labelDuration);
			this.Controls.Add(this.numericFrequency);
			this.Controls.Add(this.labelFrequency);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "BeepSetupForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Beep Setup";
			((System.ComponentModel.ISupportInitialize)(this.numericFrequency)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericDuration)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// In Hz. A beep sounds from 37 to 32767 Hz, so a value outside is shown at the nearer end.
		/// </summary>
		public long Frequency
		{
			get { return (long)numericFrequency.Value; }
			set { numericFrequency.Value = Math.Max(numericFrequency.Minimum, Math.Min(numericFrequency.Maximum, value)); }
		}

		/// <summary>
		/// In msec. The beep takes it as an unsigned 32-bit value, so a value outside is shown at
		/// the nearer end.
		/// </summary>
		public long Duration
		{
			get { return (long)numericDuration.Value; }
			set { numericDuration.Value = Math.Max(numericDuration.Minimum, Math.Min(numericDuration.Maximum, value)); }
		}
	}
}
