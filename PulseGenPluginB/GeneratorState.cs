using System.Threading;
using System.Windows.Forms;

namespace PulseGenPluginB
{
	#region TimerState
	/// <summary>
	/// Set by a one-shot timer callback and polled by the generation thread; tmr is null once the
	/// timer has fired.
	/// </summary>
	public class TimerState
	{
		public bool Finished = false;
		public System.Threading.Timer tmr = null;
	}
	#endregion

	#region PulseTimerState
	public class PulseTimerState
	{
		/// <summary>
		/// This holds an Environment.TickCount value, and the elapsed time is computed by
		/// subtraction against it.
		/// </summary>
		public int LastPulseErrorReportTick = 0;
		public bool HasUnreportedPulseErrors = false;
		public System.Threading.Timer tmr = null;
	}
	#endregion

	#region BatteryTimerState
	public class BatteryTimerState
	{
		public System.Threading.Timer tmr = null;
	}
	#endregion

	#region GeneratorState
	public class GeneratorState
	{
		/// <summary>
		/// This field starts as Canceled, so StopGeneration before any start only disposes timers
		/// and zeroes the port, and writes no log.
		/// </summary>
		public GenerationState State = GenerationState.Canceled;
		public MicroSecondTimer Timer = null;
		public PulseGeneratorSettings Settings = new PulseGeneratorSettings();
		public TimerState TrainTimerState = new TimerState();
		public TimerState OnTimerState = new TimerState();
		public PulseTimerState PulseTimerState = new PulseTimerState();
		public BatteryTimerState BatteryTimerState = new BatteryTimerState();
		// A stop sets StopRequested to cut the off-time wait short; the train's thread sets
		// TrainEnded as it ends.
		public ManualResetEvent StopRequested = new ManualResetEvent(false);
		public ManualResetEvent TrainEnded = new ManualResetEvent(true);
		
		public event LogEventHandler LogEvent;

		public void WriteLog(
			string type,
			string logMessage,
			bool timeIncluded)
		{
			// With no subscriber attached, log messages are dropped silently.
			if(LogEvent != null)
			{
				LogEvent(type, logMessage, timeIncluded);
			}
		}
	}
	#endregion
}
