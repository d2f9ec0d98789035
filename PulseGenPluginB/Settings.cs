/*
 * Holds a pulse generator's configuration in four groups: parallel-port register and output bit
 * patterns, pulse frequency and width, train timing, and logging and polling options.
 * PulseGeneratorSettings owns one of each, copies them field by field through each group's CopyTo,
 * and edits them in a modal EditSettingsForm working on a copy. Every group has a parameterless
 * constructor and public read-write properties whose defaults come from field initializers.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using BspB.UserInterface;

namespace PulseGenPluginB
{
	/// <summary>
	/// Port values are sums of single-bit constants, so by default LowLevel is 1+4=5, HighLevel is
	/// 1+2+4=7, BaseLevel is 1, PulseError is 8 and BatteryOK is 64+8=72.
	/// </summary>
	public class PortSettings
	{
		private string m_Name = "DSI 2300";
		private short  m_PortReg = LPT1_DATA_REG;
		private short  m_LowLevel = GATE_ON + GATE_PULSE;
		private short  m_HighLevel = GATE_ON + GATE_POS + GATE_PULSE;
		private short  m_BaseLevel = GATE_ON;
		private short  m_PulseError  = OUTPUT_ERROR_BIT;
		private short  m_BatteryOK   = BATTERY_OK_BIT + OUTPUT_ERROR_BIT;

		public string Name 
		{
			get {return m_Name;}
			set {m_Name = value;}
		}
		
		public short PortReg 
		{
			get {return m_PortReg;}
			set {m_PortReg = value;}
		}

		public short LowLevel 
		{
			get {return m_LowLevel;}
			set {m_LowLevel = value;}
		}

		public short HighLevel 
		{
			get {return m_HighLevel;}
			set {m_HighLevel = value;}
		}

		public short BaseLevel 
		{
			get {return m_BaseLevel;}
			set {m_BaseLevel = value;}
		}

		public short PulseError 
		{
			get {return m_PulseError;}
			set {m_PulseError = value;}
		}

		public short BatteryOK 
		{
			get {return m_BatteryOK;}
			set {m_BatteryOK = value;}
		}

		/// <summary>
		/// Each constant is a distinct power of two, so adding them gives the same value as a
		/// bitwise OR.
		/// </summary>
		private const short GATE_ON  = 1;
		private const short GATE_POS = 2;
		private const short GATE_PULSE  = 4;
		private const short OUTPUT_ERROR_BIT = 8;
		private const short BATTERY_OK_BIT = 64;
		/// <summary>
		/// 888 is 0x378, the data register address the name refers to.
		/// </summary>
		private const short LPT1_DATA_REG	= 888;

		/// <summary>
		/// Re-applies the field initializer values, so a new object starts from the defaults above.
		/// </summary>
		public PortSettings()
		{
			m_Name = "DSI 2300";
			m_PortReg = LPT1_DATA_REG;
			m_LowLevel = GATE_ON + GATE_PULSE;
			m_HighLevel = GATE_ON + GATE_POS + GATE_PULSE;
			m_BaseLevel = GATE_ON;
			m_PulseError  = OUTPUT_ERROR_BIT;
			m_BatteryOK   = BATTERY_OK_BIT + OUTPUT_ERROR_BIT;
		}
	
		/// <summary>
		/// Writes every field into the given object instead of returning a new one, so the target
		/// must not be null.
		/// </summary>
		public void CopyTo(PortSettings ps)
		{
			ps.Name = this.Name;
			ps.PortReg = this.PortReg;
			ps.LowLevel = this.LowLevel;
			ps.HighLevel = this.HighLevel;
			ps.BaseLevel = this.BaseLevel;
			ps.PulseError = this.PulseError;
			ps.BatteryOK = this.BatteryOK;
		}
	}
	

	/// <summary>
	/// Defaults: 10 Hz, 30 microsecond width, calibration factor 1.0, second half width 0 and Type
	/// at its enum's zero value.
	/// </summary>
	public class PulseSettings
	{
		private string m_Name = "Pos 10-30";
		private double m_FreqHz = FREQ_HZ; // PPS
		private PulseType m_Type; 
		private double m_WidthMicroSec = PULSE_WIDTH_MCSEC; // mcsec
		private double m_SecondHalfWidthMicroSec;
		private double m_CalibrationFactor = 1.0;

		public PulseType Type 
		{
			get {return m_Type;}
			set {m_Type = value;}
		}
		
		public string Name 
		{
			get {return m_Name;}
			set {m_Name = value;}
		}
		
		public double FreqHz 
		{
			get {return m_FreqHz;}
			set {m_FreqHz = value;}
		}
		
		public double WidthMicroSec 
		{
			get {return m_WidthMicroSec;}
			set {m_WidthMicroSec = value;}
		}

		public double SecondHalfWidthMicroSec 
		{
			get {return m_SecondHalfWidthMicroSec;}
			set {m_SecondHalfWidthMicroSec = value;}
		}

		public double CalibrationFactor 
		{
			get {return m_CalibrationFactor;}
			set {m_CalibrationFactor = value;}
		}

		private const double FREQ_HZ = 10.0;
		private const double PULSE_WIDTH_MCSEC = 30.0;

		public PulseSettings()
		{
		}
	
		/// <summary>
		/// Like PortSettings.CopyTo, fills an existing non-null target with all six fields.
		/// </summary>
		public void CopyTo(PulseSettings ps)
		{
			ps.Type = this.Type;
			ps.Name = this.Name;
			ps.FreqHz = this.FreqHz;
			ps.WidthMicroSec = this.WidthMicroSec;
			ps.SecondHalfWidthMicroSec = this.SecondHalfWidthMicroSec;
			ps.CalibrationFactor = this.CalibrationFactor;
		}
	}


	/// <summary>
	/// Defaults: Duration 5.0, on and off times of 10 seconds each, and Type at its enum's zero
	/// value.
	/// </summary>
	public class TrainSettings
	{
		private string m_Name = "Cont 10-10";
		private DurationType	m_Type;		
		private double m_Duration = 5.0;
		private double m_OnTimeSec = 10.0;	// sec
		private double m_OffTimeSec = 10.0; // sec

		public string Name 
		{
			get {return m_Name;}
			set {m_Name = value;}
		}
		
		public DurationType Type 
		{
			get {return m_Type;}
			set {m_Type = value;}
		}

		public double Duration 
		{
			get {return m_Duration;}
			set {m_Duration = value;}
		}
		
		public double OnTimeSec 
		{
			get {return m_OnTimeSec;}
			set {m_OnTimeSec = value;}
		}
		
		public double OffTimeSec 
		{
			get {return m_OffTimeSec;}
			set {m_OffTimeSec = value;}
		}
		
		public TrainSettings()
		{
		}
	
		/// <summary>
		/// Copies all five fields, Name included, into a non-null target.
		/// </summary>
		public void CopyTo(TrainSettings ts)
		{
			ts.Name = this.Name;
			ts.Type = this.Type;
			ts.Duration = this.Duration;
			ts.OnTimeSec = this.OnTimeSec;
			ts.OffTimeSec = this.OffTimeSec;
		}
	}


	/// <summary>
	/// Only pulse error notification is on by default; LogPath defaults to a bare file name, which
	/// PulseGeneratorAction.Setup places in the exam file's directory.
	/// </summary>
	public class LogSettings
	{
		private bool m_NotifyPulseErrors = true;
		private bool m_NotifyBatteryErrors;
		private bool m_ShowPackets;
		private bool m_WriteLog;
		private string m_LogPath = LOG_FILE_NAME;
		/// <summary>
		/// Default of 1000 ms, that is one second.
		/// </summary>
		private int m_PollPeriodMsec = 1000;

		public bool NotifyPulseErrors 
		{
			get {return m_NotifyPulseErrors;}
			set {m_NotifyPulseErrors = value;}
		}
		
		public bool NotifyBatteryErrors 
		{
			get {return m_NotifyBatteryErrors;}
			set {m_NotifyBatteryErrors = value;}
		}
		
		public bool ShowPackets 
		{
			get {return m_ShowPackets;}
			set {m_ShowPackets = value;}
		}
		
		public bool WriteLog 
		{
			get {return m_WriteLog;}
			set {m_WriteLog = value;}
		}

		public string LogPath 
		{
			get {return m_LogPath;}
			set {m_LogPath = value;}
		}
		
		public int PollPeriodMsec 
		{
			get {return m_PollPeriodMsec;}
			set {m_PollPeriodMsec = value;}
		}
		
		private const string LOG_FILE_NAME = "PulseGenerator.log";

		public LogSettings()
		{
		}
	
		/// <summary>
		/// LogPath is copied as is, so a path already resolved by Setup carries over to copies.
		/// </summary>
		public void CopyTo(LogSettings ls)
		{
			ls.NotifyPulseErrors = this.NotifyPulseErrors;
			ls.NotifyBatteryErrors = this.NotifyBatteryErrors;
			ls.ShowPackets = this.ShowPackets;
			ls.WriteLog = this.WriteLog;
			ls.LogPath = this.LogPath;
			ls.PollPeriodMsec = this.PollPeriodMsec;
		}
	}


	/// <summary>
	/// Field initializers create all four groups, so a new object never has a null group; only the
	/// setters can store null.
	/// </summary>
	public class PulseGeneratorSettings
	{

		private PortSettings m_PortSettings = new PortSettings();
		private PulseSettings m_PulseSettings = new PulseSettings();
		private TrainSettings m_TrainSettings = new TrainSettings();
		private LogSettings   m_LogSettings = new LogSettings();

		public PortSettings PortSettings 
		{
			get {return m_PortSettings;}
			set {m_PortSettings = value;}
		}
		
		public PulseSettings PulseSettings 
		{
			get {return m_PulseSettings;}
			set {m_PulseSettings = value;}
		}
		
		public TrainSettings TrainSettings 
		{
			get {return m_TrainSettings;}
			set {m_TrainSettings = value;}
		}

		public LogSettings LogSettings 
		{
			get {return m_LogSettings;}
			set {m_LogSettings = value;}
		}

		public PulseGeneratorSettings()
		{
		}

		/// <summary>
		/// Each group is copied field by field into the fresh groups the new object creates for
		/// itself, so the copy shares no group with the original; a null group here throws when its
		/// CopyTo is called.
		/// </summary>
		public PulseGeneratorSettings CreateCopy()
		{
			PulseGeneratorSettings settingsCopy = new PulseGeneratorSettings();

			m_PortSettings.CopyTo(settingsCopy.PortSettings);
			m_PulseSettings.CopyTo(settingsCopy.PulseSettings);
			m_TrainSettings.CopyTo(settingsCopy.TrainSettings);
			m_LogSettings.CopyTo(settingsCopy.LogSettings);

			return settingsCopy;
		}

		/// <summary>
		/// The dialog works on a copy, so Cancel leaves the current settings untouched, and is
		/// disposed once closed, as a modal form is not disposed on its own. On OK the
		/// groups are replaced by the dialog's objects instead of being copied back, so earlier
		/// references to the old groups keep the old values.
		/// </summary>
		public bool Edit()
		{
			EditSettingsForm sForm = new EditSettingsForm(CreateCopy());
			if(DialogResult.OK == sForm.ShowDialog()) 
			{
				this.LogSettings = sForm.Settings.LogSettings;
				this.PortSettings = sForm.Settings.PortSettings;
				this.PulseSettings = sForm.Settings.PulseSettings;
				this.TrainSettings = sForm.Settings.TrainSettings;
				sForm.Dispose();
				return true;
			}
			sForm.Dispose();
			return false;	
		}
	}
}
