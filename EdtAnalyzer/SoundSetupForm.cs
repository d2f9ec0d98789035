using System;
using System.Windows.Forms;

namespace EdtAnalyzer
{
	/// <summary>
	/// Edits the sound file that the Sound action plays.
	/// </summary>
	public class SoundSetupForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// OK and Cancel close the dialog through their DialogResult values, with no click
		/// handlers. AcceptButton and CancelButton map Enter and Esc to them.
		/// </summary>
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.Label labelFile;
		private System.Windows.Forms.TextBox textBoxFile;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SoundSetupForm()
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
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.labelFile = new System.Windows.Forms.Label();
			this.textBoxFile = new System.Windows.Forms.TextBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// labelFile
			// 
			this.labelFile.Location = new System.Drawing.Point(13, 12);
			this.labelFile.Name = "labelFile";
			this.labelFile.Size = new System.Drawing.Size(120, 16);
			this.labelFile.TabIndex = 0;
			this.labelFile.Text = "Sound file:";
			// 
			// textBoxFile
			// 
			this.textBoxFile.Location = new System.Drawing.Point(13, 32);
			this.textBoxFile.Name = "textBoxFile";
			this.textBoxFile.Size = new System.Drawing.Size(280, 20);
			this.textBoxFile.TabIndex = 1;
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Location = new System.Drawing.Point(301, 30);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(72, 24);
			this.buttonBrowse.TabIndex = 2;
			this.buttonBrowse.Text = "Browse...";
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Wave files (*.wav)|*.wav|All files (*.*)|*.*";
			this.openFileDialog.Title = "Sound file";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(13, 68);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 24);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(109, 68);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// SoundSetupForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(386, 104);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.textBoxFile);
			this.Controls.Add(this.labelFile);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SoundSetupForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Sound Setup";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// The text box is the only store, so the value is whatever was typed: not trimmed, not
		/// checked to exist.
		/// </summary>
		public string SoundFileName
		{
			get { return textBoxFile.Text; }
			set { textBoxFile.Text = value; }
		}

		/// <summary>
		/// The file dialog opens on the file typed; on Cancel the text stays as it was.
		/// </summary>
		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			openFileDialog.FileName = textBoxFile.Text;
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				textBoxFile.Text = openFileDialog.FileName;
			}
		}
	}
}
