using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Threading;

namespace PulseGenPluginB
{
	public enum GenerationState
	{
		Generating,
		Canceled,
	}

	public enum DurationType
	{
		Continuous,
		Minutes,
		Times,
	}

	public enum PulseType
	{
		PositiveFirst,
		NegativeFirst,
	}

	#region Delegates
	public delegate void LogEventHandler(
		string type, 
		string text,
		bool timeIncluded);
	#endregion

	#region MicroSecondTimer
	public class MicroSecondTimer
	{
		private bool m_Ready = false;
		private long m_nLoopCountPerMicroSecond;
		private long m_n = 0;

		#region Public Properties
		public long LoopPerMicrosecond
		{
			get { return m_nLoopCountPerMicroSecond; }
			set { m_nLoopCountPerMicroSecond = value; }
		}

		public bool Ready
		{
			get { return m_Ready; }
		}
		#endregion

		#region Public Methods
		public MicroSecondTimer()
		{
			if(Initialize())
			{
				m_Ready = true;
			}
		}

		// Presently, this class does not accommodate adjusting the pulse 
		// width dynamically--the assumption is that the generator will have
		// to be stopped and restarted if the pulse width differs from what
		// was done when the Tuneup operation was performed while starting
		// the generator. Thus, the Tuneup method may be used to adjust the
		// pulse width dynamically, but that is not done by this program.
		public void MicroDelay(
			double uSec)
		{
			long nDelayLoopCount;

			m_n = 0;
			// Fractional loop counts are truncated, so a delay shorter than one loop's worth of
			// time produces no delay at all.
			nDelayLoopCount = (long)(uSec * m_nLoopCountPerMicroSecond);
			for(long i=0; i < nDelayLoopCount; i++) 
			{
				m_n++;
			}
		}

		public bool Tuneup() 
		{
			int tick1, tick2;
			double dPercentError;
			int i;

			for(i=0; i < 10; i++) 
			{
				tick1 = Environment.TickCount;
				MicroDelay(1000000);
				tick2 = Environment.TickCount;
				// Percent error of one timed second against 1000 ms; for example 1030 ticks gives
				// +3%, and 1050 ticks gives +5%.
				dPercentError = (tick2 - tick1 - 1000.0) / 1000.0 * 100;

				// Calibration is accepted once a one-second delay lands within 3% of 1000 ms;
				// after ten failed tries the timer is reported as not tuned.
				if(Math.Abs(dPercentError) <= 3) 
				{
					return(true);
				}

				this.TweekLoopPerMicrosecond(dPercentError);			
			}
			return(false);
		}
		#endregion

		#region Private methods
		private long TweekLoopPerMicrosecond(
			double dTweek)
		{ 
			// Adjust the loop count by the % error.
			double dLoopCount;
			double dLoopPerPercentError;

			dLoopCount = m_nLoopCountPerMicroSecond;
			dLoopPerPercentError = dLoopCount / 100;

			// For any error below 100% the count is reduced in proportion to the error, so a
			// positive error (too slow) shrinks it and a negative one grows it.
			if(dTweek < 100.0) 
			{
				dLoopCount -= (dLoopPerPercentError * dTweek);
			}
			else 
			{
				dLoopCount /= (1 + dTweek / 100);
			}

			// Truncation to long means a very small loop count can settle at zero, after which
			// every MicroDelay returns at once.
			m_nLoopCountPerMicroSecond = (long)dLoopCount;
			return m_nLoopCountPerMicroSecond;
		}

		private  bool Initialize()
		{
			long ndelayloop = 1;
			int tick1 = 0;
			int tick2 = 0;
			long loopcnt;
			long ntotalloops = 100000;
			
			// Grows the loop count by 100000 per pass until one pass takes at least 50 ms, so the
			// measurement rises above the coarse TickCount resolution.
			do 
			{
				ndelayloop = 0;
				tick1 = Environment.TickCount;
				for(loopcnt = 0; loopcnt < ntotalloops; loopcnt++) 
				{
					ndelayloop++;
				}
				tick2 = Environment.TickCount;
				ntotalloops = ntotalloops + 100000;
			} while(tick2-tick1 < 50);

			// Re-times the loop at the final, already enlarged count; this measurement is the one
			// the calibration uses.
			ndelayloop = 0;
			tick1 = Environment.TickCount;
			for(loopcnt = 0; loopcnt < ntotalloops; loopcnt++) 
			{
				ndelayloop++;
			}
			tick2 = Environment.TickCount;
			

			// To make sure we don't divide by 0
			if(tick2-tick1 == 0) 
			{
				return false;
			}

			// compute roughly how many loops per 1 microsecond
			ndelayloop = ndelayloop / (tick2-tick1);
			// Loops per ms divided by 1000 gives loops per microsecond; for example 5,000,000
			// loops in 50 ms is 100000 per ms, or 100 per microsecond.
			m_nLoopCountPerMicroSecond = ndelayloop/1000;

			return true;
		}
		#endregion
	}
	#endregion

	public class PulseGenerator
	{
		#region Public Properties
		public GeneratorState State
		{
			get { return m_State; }
			set { m_State = value; }
		}

		public PulseGeneratorSettings Settings
		{
			get { return m_State.Settings; }
			set { m_State.Settings = value; }
		}
		#endregion

		#region Private Members
		private GeneratorState m_State = new GeneratorState();
		#endregion

		#region Public Methods
		public PulseGenerator()
		{
		}
		#endregion

		#region Private static methods
		private static void TrainTimerStart(
			GeneratorState state)
		{
			// Starts the packet train timer. A fresh timer state, so a stopped train's timer
			// cannot end this one.
			state.TrainTimerState = new TimerState();
			
			if(state.Settings.TrainSettings.Type != DurationType.Continuous)
			{
				long ltimeout = 0;
				
				if(state.Settings.TrainSettings.Type == DurationType.Minutes)
				{
					// Minutes mode converts the duration to ms; for example 2.5 minutes gives
					// 150000 ms.
					ltimeout = (long)(state.Settings.TrainSettings.Duration * 60000);
				}
				else
				{
					// Times mode runs Duration full on/off cycles; for example 10 times with 2 s
					// on and 3 s off gives 50000 ms.
					ltimeout = (long)(
						state.Settings.TrainSettings.Duration * 
						(state.Settings.TrainSettings.OnTimeSec + state.Settings.TrainSettings.OffTimeSec) 
						* 1000);
				}
				
				// The period of -1 makes this a one-shot timer that only sets Finished; the
				// generation loop polls that flag.
				state.TrainTimerState.tmr = new System.Threading.Timer(
					new System.Threading.TimerCallback(TrainTimerCallBack), 
					state.TrainTimerState, 
					ltimeout, 
					-1);
			}
			state.WriteLog("PacketTrain", "Packet train started", false);
		}

		private static void PulseTimerCallBack(
			object st)
		{
			GeneratorState state = (GeneratorState)st;
			int err;

			if(!state.Settings.LogSettings.NotifyPulseErrors)
			{
				return;
			}

			lock(st)
			{
				err = GetOutputError(state);
					
				if(err != 0 || state.PulseTimerState.HasUnreportedPulseErrors)
				{
					// Reports are throttled to one per poll period; errors that arrive in between
					// set a pending flag so they are reported on a later poll.
					if((Environment.TickCount - state.PulseTimerState.LastPulseErrorReportTick) >
						state.Settings.LogSettings.PollPeriodMsec)
					{
						state.WriteLog("PulseError", "Pulse error at", false);
						state.PulseTimerState.LastPulseErrorReportTick = Environment.TickCount;
						state.PulseTimerState.HasUnreportedPulseErrors = false;
					}
					else if(err != 0)
					{
						state.PulseTimerState.HasUnreportedPulseErrors = true;
					}
				}
			}
		}

		private static void BatteryTimerCallBack(
			object st)
		{
			GeneratorState state = (GeneratorState)st;
 
			if(!state.Settings.LogSettings.NotifyBatteryErrors)
			{
				return;
			}

			CheckBatteryStatic(state);
		}

		private static void TrainTimerCallBack(
			object state)
		{
			// Called when the packet train duration
			// timer has expired.
			TimerState s = (TimerState)state;

			s.Finished = true;
			if(s.tmr != null)
			{
				s.tmr.Dispose();
				s.tmr = null;
			}
		}

		private static bool TrainTimerFinished(
			GeneratorState state)
		{
			// Indicates whether or not the packet train
			// duration timer has expired.
			return(state.TrainTimerState.Finished);
		}

		private static void OnTimerStart(
			GeneratorState state)
		{
			// Starts the pulse packet duration timer, on a fresh state like the train timer.
			state.OnTimerState = new TimerState();
				
			long ltimeout = (long)(state.Settings.TrainSettings.OnTimeSec * 1000);
			state.OnTimerState.tmr = new System.Threading.Timer(
				new System.Threading.TimerCallback(OnTimerCallBack), 
				state.OnTimerState, 
				ltimeout, 
				-1);

			if(state.Settings.LogSettings.ShowPackets)
			{
				state.WriteLog("PulsePacket", "Packet started", false);
			}
		}

		private static void OnTimerCallBack(
			object state)
		{
			// Called when the packet train ON duration timer has expired.
			TimerState s = (TimerState)state;
			
			s.Finished = true;
			if(s.tmr != null)
			{
				s.tmr.Dispose();
				s.tmr = null;
			}
		}

		private static bool OnTimerFinished(
			GeneratorState state)
		{
			// Indicates whether or not the packet train ON duration timer has
			// expired.
			return(state.OnTimerState.Finished);
		}

		private static short GetOutputError(
			GeneratorState state)
		{
			short e;

			// Read output error register.
			e = InPort((short)(state.Settings.PortSettings.PortReg + 1), state);
			// Only the bits selected by the PulseError mask count; a result of zero means no pulse
			// error.
			e &= state.Settings.PortSettings.PulseError;
			return e;
		}

		private static short GetBatteryError(
			GeneratorState state)
		{
			short stat = 0;
			short e;

			lock(state)
			{
				// Set bit 3.
				PortSetBits(state.Settings.PortSettings.PortReg, 8u, 8u, state);

				System.Threading.Thread.Sleep(100);

				// Read input error register.
				e = InPort((short)(state.Settings.PortSettings.PortReg + 1), state);
				e = (short)(state.Settings.PortSettings.BatteryOK & e);

				// Test bit 3, mask bit 6.
				switch(e & state.Settings.PortSettings.BatteryOK)
				{
					case 0x40:
						stat = 12;    // Bit 3 = 0, EOD
						break;
					case 0x8:
						stat = 9;     // Bit 3 = 1, OK
						break;
					case 0x48:
						stat = 0;      // Bit 3 & bit 6 = 1
						break;
					default:
						stat = 21;    // Bit 3 & 6 = 0
						break;
				}

				// Reset bit 3
				PortSetBits(state.Settings.PortSettings.PortReg, 8u, 0u, state);
			}
			return stat;
		}

		// Note--the following low level methods are made static, 
		// made private, and given a parameter to the state object
		// since controlling access to these methods is the essence 
		// of why this is a class.
		private static void OutPort(
			short port, 
			short data,
			GeneratorState state)
		{
			lock(state)
			{
				PortAccess._outp(port,data);
			}
		}

		private static short InPort(
			short port, 
			GeneratorState state)
		{
			short res = 0;

			lock(state)
			{
				res = PortAccess._inp(port);
			}
			return res;
		}

		private static void PortSetBits(
			short port, 
			uint clrBits, 
			uint setBits,
			GeneratorState state)
		{
			// Read-modify-write across two separate locks; another thread's write between the read
			// and the write can be overwritten.
			uint byteCurBits = (uint)InPort(port,state);
			byteCurBits &= ~clrBits;
			byteCurBits |= setBits;
			OutPort(port, (short)byteCurBits,state);
		}
		#endregion

		#region Public Instance Methods
		public bool Initialize()
		{
			m_State.Timer = new MicroSecondTimer();
			if(!m_State.Timer.Ready)
			{
				return false;
			}

			if(!m_State.Timer.Tuneup())
			{
				return false;
			}

			// Drives the port to 0 before any generation starts.
			OutPort(m_State.Settings.PortSettings.PortReg, 0, m_State);
			return true;
		}

		public bool StartGeneration()
		{
			// The idea is to have the stimulus signals generated
			// in their own thread so GUI responsiveness isn't impaired.
			// A train still ending (stopped, or just finished by itself) ends first.
			m_State.TrainEnded.WaitOne();
			m_State.TrainEnded.Reset();
			m_State.StopRequested.Reset();
			m_State.State = GenerationState.Generating;

			string sLogMessage = "Pulse generation started at " 
				+ System.DateTime.Now.ToShortDateString() + " " 
				+ System.DateTime.Now.ToLongTimeString() 
				+ "\r\n\t"
				+ "Stimulus packet parameters:\r\n\t"
				+ "Type=" + m_State.Settings.PulseSettings.Type.ToString() + "; "
				+ "Frequency(Hz)="+ m_State.Settings.PulseSettings.FreqHz + "; "
				+ "Pulse Width(uSec)=" + m_State.Settings.PulseSettings.WidthMicroSec  + "; "
				+ "2nd Half Width(uSec)=" + m_State.Settings.PulseSettings.SecondHalfWidthMicroSec + "\r\n\t"
				+ "Packet train parameters:\r\n\t"
				+ "Type=" + m_State.Settings.TrainSettings.Type.ToString() + "; "
				+ "Duration=" + m_State.Settings.TrainSettings.Duration + "; "
				+ "OnTime(sec)=" + m_State.Settings.TrainSettings.OnTimeSec + "; "
				+ "OffTime(sec)=" + m_State.Settings.TrainSettings.OffTimeSec;

			m_State.WriteLog("Start", sLogMessage, true);

			if(this.CheckBattery())
			{
				m_State.WriteLog("BatteryState", "Battery is OK", false);
			}

			// Returns as soon as the work is queued; the pulse loop then runs on a thread-pool
			// thread until State becomes Canceled or the train timer finishes.
			return ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadProc), m_State);
		}

		private static void ThreadProc(object st)
		{
			GeneratorState state = st as GeneratorState;
			short pg = state.Settings.PortSettings.PortReg;
			double timerInterval;
			bool isContinuous;
			short hlevel;
			short llevel;
			short base_level;
			int offTimeMsec;
			double calibrationFactor;
			double t1;
			double t2;

			// Setup monitoring timers
			if(state.Settings.LogSettings.NotifyPulseErrors)
			{
				state.PulseTimerState.tmr = new System.Threading.Timer(
					new System.Threading.TimerCallback(PulseTimerCallBack),
					state,
					0,
					state.Settings.LogSettings.PollPeriodMsec);
			}

			if(state.Settings.LogSettings.NotifyBatteryErrors)
			{
				state.BatteryTimerState.tmr = new System.Threading.Timer(
					new System.Threading.TimerCallback(BatteryTimerCallBack),
					state,
					0,
					10 * state.Settings.LogSettings.PollPeriodMsec);
			}
			
			hlevel = (state.Settings.PulseSettings.Type == PulseType.PositiveFirst) ? 
				state.Settings.PortSettings.HighLevel : state.Settings.PortSettings.LowLevel;
			llevel = (state.Settings.PulseSettings.Type == PulseType.PositiveFirst) ? 
				state.Settings.PortSettings.LowLevel : state.Settings.PortSettings.HighLevel;
			base_level = state.Settings.PortSettings.BaseLevel;
			calibrationFactor = state.Settings.PulseSettings.CalibrationFactor;
			// First phase is the total width minus the second half, scaled by the calibration
			// factor; for example 200 µs width with 100 µs second half and factor 1.0 gives t1 =
			// 100 and t2 = 100.
			t1 = (state.Settings.PulseSettings.WidthMicroSec -
				state.Settings.PulseSettings.SecondHalfWidthMicroSec) / calibrationFactor;
			t2 = state.Settings.PulseSettings.SecondHalfWidthMicroSec / calibrationFactor;
			// FreqHz == 0 means one pulse per ON period, so the gap becomes the whole on time
			// minus the pulse width.
			isContinuous = state.Settings.PulseSettings.FreqHz == 0;
			timerInterval = (isContinuous) ? 
				(state.Settings.TrainSettings.OnTimeSec * 1000000 - 
				state.Settings.PulseSettings.WidthMicroSec) :
				(1000000 / state.Settings.PulseSettings.FreqHz - 
				state.Settings.PulseSettings.WidthMicroSec);
			offTimeMsec = (int)(state.Settings.TrainSettings.OffTimeSec * 1000); 

			TrainTimerStart(state);
			while(state.State == GenerationState.Generating &&
				!TrainTimerFinished(state))
			{
				OnTimerStart(state);
				while(state.State == GenerationState.Generating &&
					!OnTimerFinished(state))
				{
					OutPort(pg, hlevel, state);
					state.Timer.MicroDelay(t1);
					if(t2 > 0)
					{
						OutPort(pg, llevel, state);
						state.Timer.MicroDelay(t2);
					}
					OutPort(pg, base_level, state);
					state.Timer.MicroDelay(timerInterval);
				}
				if(state.Settings.LogSettings.ShowPackets)
				{
					state.WriteLog("PulsePacket", "Packet stopped", false);
				}
				// The port is returned to base level before the off period so no level is held
				// during the pause.
				OutPort(pg, base_level, state);
				// A stop cuts the off period short.
				state.StopRequested.WaitOne(offTimeMsec);
			}
			state.WriteLog("PacketTrain", "Packet train finished", false);
			
			// Also reached after a normal finish, so the monitoring timers are stopped and the
			// port is zeroed in both cases.
			StopGenerationStatic(state);
			state.TrainEnded.Set();
		}

		public void StopGeneration()
		{
			StopGenerationStatic(m_State);
			// Waits for the train's thread to end, so it never runs beside a new train and has
			// written its last level and log line when this returns.
			m_State.StopRequested.Set();
			m_State.TrainEnded.WaitOne();
		}

		private static void StopGenerationStatic(
			GeneratorState state)
		{
			// Stop monitoring timers
			if(state.PulseTimerState.tmr != null)
			{
				state.PulseTimerState.tmr.Dispose();
				state.PulseTimerState.tmr = null;
			}

			if(state.BatteryTimerState.tmr != null)
			{
				state.BatteryTimerState.tmr.Dispose();
				state.BatteryTimerState.tmr = null;
			}

			// Every call zeroes the port, so the train thread's own call after a stop from outside
			// zeroes the base level that the thread wrote on ending its pulse.
			OutPort(state.Settings.PortSettings.PortReg, 0, state);

			// Makes repeated stops harmless: after the first stop, later calls only dispose timers
			// that are still set and zero the port.
			if(state.State == GenerationState.Canceled)
			{
				return;
			}

			state.State = GenerationState.Canceled;
			state.WriteLog("Stop","Pulse generation stopped",false);
		}

		public static bool CheckBatteryStatic(
			GeneratorState state)
		{
			short stat = GetBatteryError(state);

			if(stat != 0)
			{
				// Any nonzero status, including an unknown bit combination, is logged as a low
				// battery.
				state.WriteLog("BatteryState", "Battery low", false);
				return false;
			}
			else
			{
				return true;
			}
		}

		public bool CheckBattery()
		{
			return CheckBatteryStatic(m_State);
		}
		#endregion
	}
}
