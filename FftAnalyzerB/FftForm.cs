/*
 * Borderless window for the FFT power-spectrum view. The left slot switches between a read-only
 * help text box and a hidden EEG view whenever either one gets a mouse-up. The fill panel holds a
 * calculators container with one FFT calculator, and a run toolbar is docked at the bottom. The
 * constructor must call InitializeComponent first, because the toolbar and panel it uses are
 * created there. Each time the form is activated, the container's output folder is rebuilt from
 * the analyzer's settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Media;

using FenreLin.BData;
using EegAnalyzersB;

namespace FftAnalyzerB
{
	public class FftForm : System.Windows.Forms.Form
	{
		FftAnalyzer m_analyzer;
		CalculatorsContainer m_CalculatorsContainer;
		private System.Windows.Forms.ImageList ToolBarImageList;
		private System.ComponentModel.IContainer components;

		public CalculatorsContainer CalculatorsContainer
		{
			get { return m_CalculatorsContainer; }
		}

        public FftAnalyzer Analyzer
        {
            // Only replaces the field; the toolbar and the calculator keep the analyzer that was
            // passed to the constructor.
            set { m_analyzer = value; }
        }

		EegControl m_eegControl;

		RunToolbar runToolbar;

		private System.Windows.Forms.TextBox textBoxHelp;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panelFft;

		public EegControl EegControl
		{
			get { return m_eegControl; }
		}

		public Panel FftPanel
		{
			get { return panelFft; }
		}

		#region Windows Form Designer generated code

		public FftForm(FftAnalyzer fftAnalyzer)
		{
			InitializeComponent();

			// The help box has the same 240-pixel left slot as the EEG control, which starts
			// hidden, so only one of the two is shown at a time.
			textBoxHelp = new TextBox();
			textBoxHelp.AcceptsReturn = true;
			textBoxHelp.Multiline = true;
			textBoxHelp.ReadOnly = true;
			textBoxHelp.WordWrap = false;
			textBoxHelp.AutoSize = false;
			textBoxHelp.Dock = DockStyle.Left;
			textBoxHelp.Size = new System.Drawing.Size(240, 296);
			textBoxHelp.BackColor = Color.Honeydew;
			textBoxHelp.Location = new System.Drawing.Point(0, 0);
			textBoxHelp.TabIndex = 4;
			textBoxHelp.Text = "Demo version of FFT Analyzer plug-in from FenreLin, Inc.";
			textBoxHelp.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			textBoxHelp.MouseUp +=new MouseEventHandler(textBoxHelp_MouseUp);
			textBoxHelp.Name = "textBoxHelp";
			Controls.Add(textBoxHelp);

			// The toolbar exists only after InitializeComponent, and these buttons are hidden so
			// that only the run controls stay visible.
			runToolbar.ButtonStep.Visible = false;
			runToolbar.ButtonPrint.Visible = false;
			runToolbar.ButtonPrintPreview.Visible = false;

			// Overwrites the one-line text set above.
			textBoxHelp.Text = "\r\n" +
				"Demo version of FFT Analyzer plug-in from FenreLin, Inc.\r\n\r\n" +
				"This plug-in program calculates Power Spectrum for EEG.\r\n" +
				"Left panel shows this help or EEG data if left clicked.\r\n" +
				"Right panel shows Power Spectrum for selected channels.\r\n\r\n" +
				"To start FFT select channels on the bottom EEG screen\r\n" +
				"using left mouse and press ‘Start’ button.\r\n\r\n" +
				"To change FFT settings use ‘Setup…’ button.";

			m_analyzer = fftAnalyzer;
			
			// Links the toolbar and the analyzer in both directions, so m_analyzer must be
			// assigned before this line.
			runToolbar.EegAnalyzer = m_analyzer;
			m_analyzer.RunToolbar = runToolbar;

			m_CalculatorsContainer = new CalculatorsContainer();
			m_CalculatorsContainer.DataGraph.ControlsContainerVisible = false;

			FftCalculator fftCalculator = new FftCalculator(m_CalculatorsContainer, m_analyzer);
			fftCalculator.Title = "Power Spectrum";
			m_CalculatorsContainer.AddCalculator(fftCalculator);

			// Fill docking makes the container resize along with panelFft.
			m_CalculatorsContainer.Dock = DockStyle.Fill;
			panelFft.Controls.Add(m_CalculatorsContainer);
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FftForm));
			this.ToolBarImageList = new System.Windows.Forms.ImageList(this.components);
			this.runToolbar = new EegAnalyzersB.RunToolbar();
			this.m_eegControl = new EegAnalyzersB.EegControl();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelFft = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// ToolBarImageList
			// 
			this.ToolBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolBarImageList.ImageStream")));
			this.ToolBarImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.ToolBarImageList.Images.SetKeyName(0, "");
			// 
			// runToolbar
			// 
			this.runToolbar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.runToolbar.EegAnalyzer = null;
			this.runToolbar.Location = new System.Drawing.Point(0, 296);
			this.runToolbar.Name = "runToolbar";
			this.runToolbar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.runToolbar.Size = new System.Drawing.Size(647, 24);
			this.runToolbar.TabIndex = 0;
			// 
			// m_eegControl
			// 
			this.m_eegControl.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(204)));
			this.m_eegControl.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.m_eegControl.Dock = System.Windows.Forms.DockStyle.Left;
			this.m_eegControl.EegBuffer = null;
			this.m_eegControl.EventsFont = new System.Drawing.Font("Times New Roman", 10F);
			this.m_eegControl.Grid200msec = true;
			this.m_eegControl.GridColor = System.Drawing.Color.LightGray;
			this.m_eegControl.GridSec = true;
			this.m_eegControl.LabelsFont = new System.Drawing.Font("Arial", 8F);
			this.m_eegControl.Location = new System.Drawing.Point(0, 0);
			this.m_eegControl.Name = "m_eegControl";
			this.m_eegControl.Size = new System.Drawing.Size(240, 296);
			this.m_eegControl.TabIndex = 1;
			this.m_eegControl.Visible = false;
			this.m_eegControl.LeftButtonUp += new System.Windows.Forms.MouseEventHandler(this.m_eegControl_MouseUp);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(240, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 296);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			this.splitter1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitter1_MouseUp);
			// 
			// panelFft
			// 
			this.panelFft.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(192)));
			this.panelFft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelFft.Location = new System.Drawing.Point(243, 0);
			this.panelFft.Name = "panelFft";
			this.panelFft.Size = new System.Drawing.Size(404, 296);
			this.panelFft.TabIndex = 3;
			// 
			// FftForm
			// 
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(647, 320);
			this.ControlBox = false;
			this.Controls.Add(this.panelFft);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.m_eegControl);
			this.Controls.Add(this.runToolbar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FftForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "FftForm";
			this.Activated += new System.EventHandler(this.FftForm_Activated);
			this.ResumeLayout(false);
		}
		#endregion

		private void FftForm_Activated(object sender, System.EventArgs e)
		{
			// Trimming avoids a doubled separator: "C:\Data\" becomes "C:\Data\FftAnalysis". It
			// runs on every activation, so a changed folder setting takes effect the next time the
			// form is activated.
			m_CalculatorsContainer.Directory = m_analyzer.FftSettings.SaveResultsFolder.TrimEnd('\\') + "\\" + "FftAnalysis";
		}
		private void textBoxHelp_MouseUp(object sender, MouseEventArgs e)
		{
			// A click on the help text swaps the left slot to the EEG view.
			textBoxHelp.Visible = false;
			m_eegControl.Visible = true;
		}

		private void splitter1_MouseUp(object sender, MouseEventArgs e)
		{
			// After the splitter is dragged, focus goes back to the analyzer's client.
			m_analyzer.GiveFocusToClient();
		}

		private void m_eegControl_MouseUp(object sender, MouseEventArgs e)
		{
			// A left-button release on the EEG view swaps the help text back in.
			m_eegControl.Visible = false;
			textBoxHelp.Visible = true;
		}
	}
}
