/*
 * A user control for choosing how a background is calculated, in one of three modes: moving behind
 * the data, calculated once at startup over a span, or user selected on the EEG screen. The
 * constructor builds the controls, keeps the analyzer, and loads the given settings through
 * SettingsToControls, which also refreshes the per-channel background list. ControlsToSettings
 * writes the checked mode and only the values that mode uses back into a settings object. The
 * Calculate Background button writes the from/to span into the analyzer's settings, runs the
 * analyzer's calculation, reads the span back into the boxes and refreshes the list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace EdtAnalyzer
{
	/// <summary>
	/// Class to implement option related to procedures how to calculate a background.
	/// </summary>
	public class BackgroundOptions : UserControl
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		private TextBox BgLengthSec;
		private TextBox BgGapSec;
		private Label label1;
		private Label label2;
		private Label label4;
		private Label label5;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private RadioButton MovingBehindRadioButton;
		private RadioButton CalculatedOnesRadioButton;
		private Button buttonCalculateBackground;
		private RadioButton UserSelectedRadioButton;
		private Label label3;
		private GroupBox groupBox3;
		private ColumnHeader columnHeaderChannel;
		private ListView listViewCurrentBackgrounds;
		private ColumnHeader columnHeaderBackgroundUV;
		private ColumnHeader columnHeaderWavesDetected;
		private ColumnHeader columnHeaderBackgroundMsec;
		private TextBox textBoxBgFromSec;
		private TextBox textBoxBgToSec;
		/// <summary>
		/// Source of the filter's channel array for the list and of the settings used by the
		/// calculate button.
		/// </summary>
		private EdtAnalyzer m_edtAnalyzer;
		private uint m_startSec;						// Helper storage value
		private Label label6;
		private Label label7;
		/// <summary>
		/// Like m_startSec, this is always assigned before it is read, so no method relies on a
		/// value left by another.
		/// </summary>
		private uint m_endSec;							// Helper storage value

		public BackgroundOptions(BackgroundSettings backgroundSettings, EdtAnalyzer edtAnalyzer)
		{
			// Must run first: the settings are written into the text boxes and radio buttons
			// created here.
			InitializeComponent();

			m_edtAnalyzer = edtAnalyzer;

			// The analyzer is stored before this call because SettingsToControls ends in
			// UpdateBackgroundList, which reads the analyzer's filter.
			SettingsToControls( backgroundSettings );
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

		#region Designer

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.MovingBehindRadioButton = new System.Windows.Forms.RadioButton();
			this.BgGapSec = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.CalculatedOnesRadioButton = new System.Windows.Forms.RadioButton();
			this.UserSelectedRadioButton = new System.Windows.Forms.RadioButton();
			this.BgLengthSec = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.buttonCalculateBackground = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.listViewCurrentBackgrounds = new System.Windows.Forms.ListView();
			this.columnHeaderChannel = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderBackgroundUV = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderBackgroundMsec = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderWavesDetected = new System.Windows.Forms.ColumnHeader();
			this.textBoxBgFromSec = new System.Windows.Forms.TextBox();
			this.textBoxBgToSec = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(0, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(408, 4);
			this.groupBox2.TabIndex = 12;
			this.groupBox2.TabStop = false;
			// 
			// MovingBehindRadioButton
			// 
			this.MovingBehindRadioButton.Location = new System.Drawing.Point(19, 73);
			this.MovingBehindRadioButton.Name = "MovingBehindRadioButton";
			this.MovingBehindRadioButton.Size = new System.Drawing.Size(151, 24);
			this.MovingBehindRadioButton.TabIndex = 2;
			this.MovingBehindRadioButton.Text = "Moving behind data with";
			this.MovingBehindRadioButton.CheckedChanged += new System.EventHandler(this.MovingBehindRadioButton_CheckedChanged);
			// 
			// BgGapSec
			// 
			this.BgGapSec.Location = new System.Drawing.Point(173, 75);
			this.BgGapSec.Name = "BgGapSec";
			this.BgGapSec.Size = new System.Drawing.Size(40, 20);
			this.BgGapSec.TabIndex = 3;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(215, 77);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(81, 16);
			this.label4.TabIndex = 24;
			this.label4.Text = "seconds gap";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CalculatedOnesRadioButton
			// 
			this.CalculatedOnesRadioButton.Location = new System.Drawing.Point(19, 101);
			this.CalculatedOnesRadioButton.Name = "CalculatedOnesRadioButton";
			this.CalculatedOnesRadioButton.Size = new System.Drawing.Size(277, 24);
			this.CalculatedOnesRadioButton.TabIndex = 4;
			this.CalculatedOnesRadioButton.Text = "Calculated once at the beginning of analyzis (from";
			this.CalculatedOnesRadioButton.CheckedChanged += new System.EventHandler(this.CalculatedOnesRadioButton_CheckedChanged);
			// 
			// UserSelectedRadioButton
			// 
			this.UserSelectedRadioButton.Location = new System.Drawing.Point(19, 129);
			this.UserSelectedRadioButton.Name = "UserSelectedRadioButton";
			this.UserSelectedRadioButton.Size = new System.Drawing.Size(176, 24);
			this.UserSelectedRadioButton.TabIndex = 5;
			this.UserSelectedRadioButton.Text = "User selected on EEG screen";
			this.UserSelectedRadioButton.CheckedChanged += new System.EventHandler(this.UserSelectedRadioButton_CheckedChanged);
			// 
			// BgLengthSec
			// 
			this.BgLengthSec.Location = new System.Drawing.Point(126, 22);
			this.BgLengthSec.Name = "BgLengthSec";
			this.BgLengthSec.Size = new System.Drawing.Size(40, 20);
			this.BgLengthSec.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 16);
			this.label1.TabIndex = 27;
			this.label1.Text = "Background duration is";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(168, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 29;
			this.label2.Text = "seconds";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(96, 56);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(320, 4);
			this.groupBox1.TabIndex = 31;
			this.groupBox1.TabStop = false;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 50);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 16);
			this.label5.TabIndex = 32;
			this.label5.Text = "Background mode";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonCalculateBackground
			// 
			this.buttonCalculateBackground.Location = new System.Drawing.Point(216, 129);
			this.buttonCalculateBackground.Name = "buttonCalculateBackground";
			this.buttonCalculateBackground.Size = new System.Drawing.Size(136, 24);
			this.buttonCalculateBackground.TabIndex = 33;
			this.buttonCalculateBackground.Text = "Calculate Background";
			this.buttonCalculateBackground.Click += new System.EventHandler(this.buttonCalculateBackground_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 16);
			this.label3.TabIndex = 35;
			this.label3.Text = "Current backgrounds";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox3
			// 
			this.groupBox3.Location = new System.Drawing.Point(92, 166);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(320, 4);
			this.groupBox3.TabIndex = 34;
			this.groupBox3.TabStop = false;
			// 
			// listViewCurrentBackgrounds
			// 
			this.listViewCurrentBackgrounds.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderChannel,
            this.columnHeaderBackgroundUV,
            this.columnHeaderBackgroundMsec,
            this.columnHeaderWavesDetected});
			this.listViewCurrentBackgrounds.GridLines = true;
			this.listViewCurrentBackgrounds.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewCurrentBackgrounds.Location = new System.Drawing.Point(16, 179);
			this.listViewCurrentBackgrounds.Name = "listViewCurrentBackgrounds";
			this.listViewCurrentBackgrounds.Size = new System.Drawing.Size(376, 136);
			this.listViewCurrentBackgrounds.TabIndex = 36;
			this.listViewCurrentBackgrounds.UseCompatibleStateImageBehavior = false;
			this.listViewCurrentBackgrounds.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderChannel
			// 
			this.columnHeaderChannel.Text = "Channel";
			this.columnHeaderChannel.Width = 66;
			// 
			// columnHeaderBackgroundUV
			// 
			this.columnHeaderBackgroundUV.Text = "Background (uV)";
			this.columnHeaderBackgroundUV.Width = 98;
			// 
			// columnHeaderBackgroundMsec
			// 
			this.columnHeaderBackgroundMsec.Text = "Background (msec)";
			this.columnHeaderBackgroundMsec.Width = 109;
			// 
			// columnHeaderWavesDetected
			// 
			this.columnHeaderWavesDetected.Text = "# waves detected";
			this.columnHeaderWavesDetected.Width = 99;
			// 
			// textBoxBgFromSec
			// 
			this.textBoxBgFromSec.Location = new System.Drawing.Point(289, 103);
			this.textBoxBgFromSec.Name = "textBoxBgFromSec";
			this.textBoxBgFromSec.Size = new System.Drawing.Size(40, 20);
			this.textBoxBgFromSec.TabIndex = 37;
			// 
			// textBoxBgToSec
			// 
			this.textBoxBgToSec.Location = new System.Drawing.Point(355, 103);
			this.textBoxBgToSec.Name = "textBoxBgToSec";
			this.textBoxBgToSec.Size = new System.Drawing.Size(40, 20);
			this.textBoxBgToSec.TabIndex = 38;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(395, 105);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(10, 16);
			this.label6.TabIndex = 39;
			this.label6.Text = ")";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(332, 105);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(17, 16);
			this.label7.TabIndex = 40;
			this.label7.Text = "to";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// BackgroundOptions
			// 
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.textBoxBgToSec);
			this.Controls.Add(this.textBoxBgFromSec);
			this.Controls.Add(this.listViewCurrentBackgrounds);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.buttonCalculateBackground);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.BgLengthSec);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.UserSelectedRadioButton);
			this.Controls.Add(this.CalculatedOnesRadioButton);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.BgGapSec);
			this.Controls.Add(this.MovingBehindRadioButton);
			this.Controls.Add(this.groupBox2);
			this.Name = "BackgroundOptions";
			this.Size = new System.Drawing.Size(408, 328);
			this.Tag = "General ";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public void ControlsToSettings( BackgroundSettings backgroundSettings )
		{
			if (MovingBehindRadioButton.Checked )
			{
				backgroundSettings.bgMode	= BackgroundModes.Moving;
				backgroundSettings.bgLengthSec = Convert.ToDouble( BgLengthSec.Text );
				backgroundSettings.bgGapSec	 = Convert.ToDouble( BgGapSec.Text );
			}
			else if (CalculatedOnesRadioButton.Checked )
			{
				// Startup mode stores length and span but leaves the gap as it was.
				backgroundSettings.bgMode	= BackgroundModes.Startup;
				backgroundSettings.bgLengthSec = Convert.ToDouble( BgLengthSec.Text );
				m_startSec = UInt32.Parse( textBoxBgFromSec.Text )	;
				m_endSec   = UInt32.Parse( textBoxBgToSec.Text )	;
				backgroundSettings.bgStartSec = m_startSec;
				backgroundSettings.bgEndSec = m_endSec;
			}
			else if (UserSelectedRadioButton.Checked )
			{
				// Custom mode stores only the span; length and gap keep their earlier values.
				backgroundSettings.bgMode	= BackgroundModes.Custom;
				m_startSec = UInt32.Parse( textBoxBgFromSec.Text )	;
				m_endSec   = UInt32.Parse( textBoxBgToSec.Text )	;
				backgroundSettings.bgStartSec = m_startSec;
				backgroundSettings.bgEndSec = m_endSec;
			}
		}

		/// <summary>
		/// All four boxes are filled whatever the mode. The enabled states are then set explicitly,
		/// because setting Checked on a button that is already checked raises no CheckedChanged
		/// event.
		/// </summary>
		public void SettingsToControls( BackgroundSettings backgroundSettings )
		{
			m_startSec = backgroundSettings.bgStartSec;
			m_endSec   = backgroundSettings.bgEndSec;

			textBoxBgFromSec.Text = m_startSec.ToString( );
			textBoxBgToSec.Text	  = m_endSec.ToString( );

			BgLengthSec.Text = backgroundSettings.bgLengthSec.ToString( );
			BgGapSec.Text	 = backgroundSettings.bgGapSec.ToString( );
			// A mode value that matches no case leaves the radio buttons and enabled states
			// unchanged.
			switch ( backgroundSettings.bgMode )
			{
				case BackgroundModes.Moving:
					MovingBehindRadioButton.Checked	= true;
					BgLengthSec.Enabled				= true;
					BgGapSec.Enabled				= true;
					buttonCalculateBackground.Enabled = false;
					break;

				case BackgroundModes.Startup:
					CalculatedOnesRadioButton.Checked = true;
					BgLengthSec.Enabled				= true;
					BgGapSec.Enabled				= false;
					buttonCalculateBackground.Enabled = false;
					break;

				case BackgroundModes.Custom:
					UserSelectedRadioButton.Checked	= true;
					BgLengthSec.Enabled				= false;
					BgGapSec.Enabled				= false;
					buttonCalculateBackground.Enabled = true;	// we must be able to recalculate from EEG screen
					break;
			}

			UpdateBackgroundList();
		}

		private void UpdateBackgroundList()
		{
			// The cast throws if the filter is not an EdtFilter. A null channel array returns
			// early and leaves the old rows in the list.
			ChannelEdtArray cea = ( (EdtFilter)m_edtAnalyzer.ExamComponent.Analyzer.Filter).ChannelEdtArray;

			if (cea != null)
			{
				// BeginUpdate and EndUpdate suppress redrawing while the rows are rebuilt.
				listViewCurrentBackgrounds.BeginUpdate( );
				listViewCurrentBackgrounds.Items.Clear( );

				for (int channelIndex = 0; channelIndex < cea.Count; channelIndex++)
				{
					ChannelEdt	ce = cea[ channelIndex ];
					string		channelName = ce.DataChannel.ChannelInfo.Name;

					// this uses background wavetrain data - we use it because it contains more information
					// we can compute background from it too, but we store information ready as EEGBackgroundComputer does
					WaveTrainParam bgWT = ce.BgWaveTrain.GetFirstParamsHistoryItem( );

					// Channels with no history item get no row, so the list can be shorter than
					// the channel count.
					if (bgWT != null )
					{
						// number of waves has to be same in all computations (INITIAL_NUMBER_OF_WAVES_IN_PARAM)
						double bgUV = ( bgWT.m_ampSum / bgWT.m_numberOfWaves ) * ce.DataChannel.ChannelInfo.UnitsPerBit;
						// Example: a duration sum of 1200 over 10 waves gives 120 msec.
						double bgMSec = bgWT.m_durSum / bgWT.m_numberOfWaves;
						// Example: an amplitude sum of 500 over 10 waves gives 50 bits, times 0.5
						// units per bit gives 25 uV. The "###.###" format rounds to three decimals
						// and omits leading zeros, so 0.25 shows as ".25".
						listViewCurrentBackgrounds.Items.Add( new ListViewItem(new string[] { channelName, bgUV.ToString("###.###"), bgMSec.ToString("###.###"), bgWT.m_numberOfWaves.ToString() } ) );
					}
				}

				listViewCurrentBackgrounds.EndUpdate( );
			}
		}

		/// <summary>
		/// User selects background behind data with length and gap selection
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MovingBehindRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Runs on every change of Checked, including when this button becomes unchecked, and
			// does not test Checked.
			BgLengthSec.Enabled = true;
			BgGapSec.Enabled = true;
			buttonCalculateBackground.Enabled = false;
		}

		/// <summary>
		/// Background is calculated at beginning of EEG analyzing pass
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CalculatedOnesRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			BgLengthSec.Enabled = true;
			// The gap is disabled because ControlsToSettings ignores it in startup mode.
			BgGapSec.Enabled = false;
			buttonCalculateBackground.Enabled = false;
		}

		/// <summary>
		/// Background is user selectable from EEG screen
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UserSelectedRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// Both boxes are disabled because custom mode stores neither length nor gap.
			BgLengthSec.Enabled = false;
			BgGapSec.Enabled = false;
			buttonCalculateBackground.Enabled = true;		// we must be able to recalculate from EEG screen
		}

		/// <summary>
		/// User can explicitly ask background calculation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCalculateBackground_Click(object sender, System.EventArgs e)
		{
			BackgroundSettings bs = m_edtAnalyzer.BackgroundSettings;

			// do background calculation procedure again, from the span in the boxes
			m_startSec = UInt32.Parse( textBoxBgFromSec.Text )	;
			m_endSec   = UInt32.Parse( textBoxBgToSec.Text )	;
			// Both boxes are parsed before bs is changed, so bad input throws before the
			// calculation runs.
			bs.bgStartSec = m_startSec;
			bs.bgEndSec   = m_endSec;
			m_edtAnalyzer.CalculateBackground( );
			// The span is read back from bs after the calculation, so the boxes show whatever bs
			// holds at that point.
			m_startSec = bs.bgStartSec;
			m_endSec   = bs.bgEndSec;

			textBoxBgFromSec.Text = m_startSec.ToString( );
			textBoxBgToSec.Text	 = m_endSec.ToString( );

			// update channel specific background list
			UpdateBackgroundList();
		}
	}
}
