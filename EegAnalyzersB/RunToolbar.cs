using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EegAnalyzersB
{
	/// <summary>
	/// The analyzers' run bar: Start, Stop, Step, Reset, Setup, Print, Print preview and Help
	/// buttons that call the analyzer, and a status bar at the right showing the run state.
	/// </summary>
	[ComVisible(false)]
	public class RunToolbar : UserControl
	{
		private ToolBar m_toolBar = new ToolBar();
		private ToolBarButton m_buttonStart = new ToolBarButton("Start");
		private ToolBarButton m_buttonStop = new ToolBarButton("Stop");
		private ToolBarButton m_buttonStep = new ToolBarButton("Step");
		private ToolBarButton m_buttonReset = new ToolBarButton("Reset");
		private ToolBarButton m_buttonSetup = new ToolBarButton("Setup...");
		private ToolBarButton m_buttonPrint = new ToolBarButton("Print");
		private ToolBarButton m_buttonPrintPreview = new ToolBarButton("Preview");
		private ToolBarButton m_buttonHelp = new ToolBarButton("Help");
		private StatusBar m_statusBar = new StatusBar();
		private StatusBarPanel m_statePanel = new StatusBarPanel();
		private EegAnalyzer m_eegAnalyzer = null;

		public RunToolbar()
		{
			m_toolBar.Appearance = ToolBarAppearance.Flat;
			m_toolBar.TextAlign = ToolBarTextAlign.Right;
			// Not wrapped, the bar asks for its buttons' height, the 24 px its panel gives it; a
			// wrapped one under Mono asks for 2 px more and is resized without end.
			m_toolBar.Wrappable = false;
			m_toolBar.Dock = DockStyle.Fill;
			m_toolBar.Buttons.AddRange(new ToolBarButton[] {m_buttonStart, m_buttonStop, m_buttonStep, m_buttonReset,
				m_buttonSetup, m_buttonPrint, m_buttonPrintPreview, m_buttonHelp});
			m_toolBar.ButtonClick += new ToolBarButtonClickEventHandler(toolBar_ButtonClick);

			m_statePanel.Width = 100;
			m_statusBar.Panels.Add(m_statePanel);
			m_statusBar.ShowPanels = true;
			m_statusBar.SizingGrip = false;
			m_statusBar.Dock = DockStyle.None;
			m_statusBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			m_statusBar.SetBounds(Width - m_statePanel.Width, 0, m_statePanel.Width, Height);

			Controls.Add(m_statusBar);
			Controls.Add(m_toolBar);
			SetRunState(RunAnalyzerState.Stopped);
		}

		public EegAnalyzer EegAnalyzer
		{
			get { return m_eegAnalyzer; }
			set { m_eegAnalyzer = value; }
		}

		public ToolBarButton ButtonStep { get { return m_buttonStep; } }
		public ToolBarButton ButtonPrint { get { return m_buttonPrint; } }
		public ToolBarButton ButtonPrintPreview { get { return m_buttonPrintPreview; } }
		public StatusBar StatusBar { get { return m_statusBar; } }

		/// <summary>
		/// Start, Step and Setup are offered when stopped, Stop while running.
		/// </summary>
		public void SetRunState(RunAnalyzerState state)
		{
			bool running = state == RunAnalyzerState.Running;
			m_buttonStart.Enabled = !running;
			m_buttonStep.Enabled = !running;
			m_buttonSetup.Enabled = !running;
			m_buttonStop.Enabled = running;
			m_statePanel.Text = running ? "Running" : "Stopped";
		}

		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (m_eegAnalyzer == null)
				return;
			if (e.Button == m_buttonStart)
				m_eegAnalyzer.StartPlayClick();
			else if (e.Button == m_buttonStop)
				m_eegAnalyzer.StopPlayClick();
			else if (e.Button == m_buttonStep)
				m_eegAnalyzer.StepClick();
			else if (e.Button == m_buttonReset)
				m_eegAnalyzer.ResetClick();
			else if (e.Button == m_buttonSetup)
				m_eegAnalyzer.SetupClick();
			else if (e.Button == m_buttonHelp)
				m_eegAnalyzer.HelpClick();
		}
	}
}
