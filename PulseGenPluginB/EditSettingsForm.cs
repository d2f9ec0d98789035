using System.Windows.Forms;
using PulseGenPluginB;

namespace BspB.UserInterface
{
	/// <summary>
	/// OK/Cancel dialog around the PulseGeneratorSetupControl. The control edits the settings
	/// object it is given in place, so the caller passes a copy and reads it back on OK.
	/// </summary>
	public class EditSettingsForm : System.Windows.Forms.Form
	{
		private PulseGeneratorSetupControl pulseGeneratorSetupControl;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		private PulseGeneratorSettings m_Settings;

		/// <summary>
		/// The edited settings.
		/// </summary>
		public PulseGeneratorSettings Settings
		{
			get { return m_Settings; }
		}

		public EditSettingsForm(PulseGeneratorSettings settings)
		{
			InitializeComponent();
			// Set before the control's Load, which copies the settings into its boxes.
			m_Settings = settings;
			pulseGeneratorSetupControl.PulseGeneratorSettings = m_Settings;
		}

		private void InitializeComponent()
		{
			this.pulseGeneratorSetupControl = new PulseGeneratorSetupControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pulseGeneratorSetupControl
			// 
			this.pulseGeneratorSetupControl.Location = new System.Drawing.Point(0, 0);
			this.pulseGeneratorSetupControl.Name = "pulseGeneratorSetupControl";
			this.pulseGeneratorSetupControl.Size = new System.Drawing.Size(634, 220);
			this.pulseGeneratorSetupControl.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(466, 228);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(550, 228);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			// 
			// EditSettingsForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(634, 260);
			this.Controls.Add(this.pulseGeneratorSetupControl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditSettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Pulse Generator Settings";
			this.ResumeLayout(false);
		}
	}
}
