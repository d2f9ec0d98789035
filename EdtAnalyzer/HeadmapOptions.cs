/*
 * Edits a HeadmapSettings object through two color swatches and a max-value text box. The
 * constructor copies the settings into the controls; the select buttons, or a double-click on a
 * swatch, open one shared color dialog to change that swatch. Edits reach the settings object only
 * when the caller invokes ControlsToSettings, which writes the swatch colors as ARGB integers and
 * the parsed max value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace EdtAnalyzer
{
	/// <summary>
	/// Options panel for the head map settings.
	/// </summary>
	public class HeadmapOptions : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Button buttonSelectHigh;
        private System.Windows.Forms.Button buttonSelectLow;
        private System.Windows.Forms.PictureBox colorHighBox;
        private System.Windows.Forms.PictureBox colorLowBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox maxValueText;
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first, because SettingsToControls writes into the swatches
        /// and text box that it creates.
        /// </summary>
        public HeadmapOptions(HeadmapSettings headmapSettings)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Copy from the object to the panel.
			SettingsToControls( headmapSettings);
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.buttonSelectHigh = new System.Windows.Forms.Button();
            this.buttonSelectLow = new System.Windows.Forms.Button();
            this.colorHighBox = new System.Windows.Forms.PictureBox();
            this.colorLowBox = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.maxValueText = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.colorHighBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorLowBox)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(0, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(408, 4);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 28;
            this.label1.Text = "High color:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 29;
            this.label2.Text = "Low color:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonSelectHigh
            // 
            this.buttonSelectHigh.Location = new System.Drawing.Point(176, 30);
            this.buttonSelectHigh.Name = "buttonSelectHigh";
            this.buttonSelectHigh.Size = new System.Drawing.Size(88, 20);
            this.buttonSelectHigh.TabIndex = 32;
            this.buttonSelectHigh.Text = "Select...";
            this.buttonSelectHigh.Click += new System.EventHandler(this.buttonSelectHigh_Click);
            // 
            // buttonSelectLow
            // 
            this.buttonSelectLow.Location = new System.Drawing.Point(176, 62);
            this.buttonSelectLow.Name = "buttonSelectLow";
            this.buttonSelectLow.Size = new System.Drawing.Size(88, 20);
            this.buttonSelectLow.TabIndex = 33;
            this.buttonSelectLow.Text = "Select...";
            this.buttonSelectLow.Click += new System.EventHandler(this.buttonSelectLow_Click);
            // 
            // colorHighBox
            // 
            this.colorHighBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorHighBox.Location = new System.Drawing.Point(112, 30);
            this.colorHighBox.Name = "colorHighBox";
            this.colorHighBox.Size = new System.Drawing.Size(40, 20);
            this.colorHighBox.TabIndex = 34;
            this.colorHighBox.TabStop = false;
            this.colorHighBox.DoubleClick += new System.EventHandler(this.colorHighBox_DoubleClick);
            // 
            // colorLowBox
            // 
            this.colorLowBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorLowBox.Location = new System.Drawing.Point(112, 62);
            this.colorLowBox.Name = "colorLowBox";
            this.colorLowBox.Size = new System.Drawing.Size(40, 20);
            this.colorLowBox.TabIndex = 35;
            this.colorLowBox.TabStop = false;
            this.colorLowBox.DoubleClick += new System.EventHandler(this.colorLowBox_DoubleClick);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 112);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 16);
            this.label3.TabIndex = 36;
            this.label3.Text = "Max value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // maxValueText
            // 
            this.maxValueText.Location = new System.Drawing.Point(112, 110);
            this.maxValueText.Name = "maxValueText";
            this.maxValueText.Size = new System.Drawing.Size(40, 20);
            this.maxValueText.TabIndex = 37;
            this.maxValueText.Text = "0";
            // 
            // HeadmapOptions
            // 
            this.Controls.Add(this.maxValueText);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.colorLowBox);
            this.Controls.Add(this.colorHighBox);
            this.Controls.Add(this.buttonSelectLow);
            this.Controls.Add(this.buttonSelectHigh);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox2);
            this.Name = "HeadmapOptions";
            this.Size = new System.Drawing.Size(408, 328);
            this.Tag = "General";
            ((System.ComponentModel.ISupportInitialize)(this.colorHighBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorLowBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		public void ControlsToSettings( HeadmapSettings headmapSettings)
		{
            // ToArgb packs alpha into the top byte, so opaque red is stored as -65536, and
            // Color.FromArgb in SettingsToControls turns that back into the same color.
            headmapSettings.ColorHigh = colorHighBox.BackColor.ToArgb();
            headmapSettings.ColorLow = colorLowBox.BackColor.ToArgb();
            // Text that is not a number, including an empty box, makes Double.Parse throw after
            // both colors have already been written.
            headmapSettings.MaxValue = Double.Parse(maxValueText.Text);
		}

        public void SettingsToControls( HeadmapSettings headmapSettings)
		{
            colorHighBox.BackColor = Color.FromArgb(headmapSettings.ColorHigh);
            colorLowBox.BackColor = Color.FromArgb(headmapSettings.ColorLow);
            // ToString and Double.Parse both use the current culture, so the value reads back the
            // same way it was written.
            maxValueText.Text = headmapSettings.MaxValue.ToString();
		}

        private void buttonSelectHigh_Click(object sender, System.EventArgs e)
        {
            // The dialog is shared and is never set from the swatch, so it opens on the last color
            // chosen with either button.
            DialogResult r = colorDialog1.ShowDialog();

            // On cancel the swatch keeps its color.
            if (r == DialogResult.OK)
            {
                colorHighBox.BackColor = colorDialog1.Color;
            }
        }

        private void buttonSelectLow_Click(object sender, System.EventArgs e)
        {
            DialogResult r = colorDialog1.ShowDialog();

            if (r == DialogResult.OK)
            {
                colorLowBox.BackColor = colorDialog1.Color;
            }
        }

        private void colorHighBox_DoubleClick(object sender, System.EventArgs e)
        {
            // The handler ignores sender, so passing the picture box is harmless.
            buttonSelectHigh_Click( sender, e);
        }

        private void colorLowBox_DoubleClick(object sender, System.EventArgs e)
        {
            buttonSelectLow_Click( sender, e);
        }

	}
}
