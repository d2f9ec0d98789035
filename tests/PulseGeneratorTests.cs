using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using BspB.UserInterface;
using FenreLin.BData;
using PulseGenPluginB;
using Xunit;

namespace Tests
{
	[CollectionDefinition("PulseGenerator", DisableParallelization = true)]
	public class PulseGeneratorCollection
	{
	}

	/// <summary>
	/// The Stimulation action on the inpout32 stand-in (stubs/inpout32): what the generator writes
	/// to the data register is read back through PortAccess._inp.
	/// </summary>
	[Collection("PulseGenerator")]
	public class PulseGeneratorTests
	{
		private const short DataReg = 888;
		private const short High = 7, Low = 5, Base = 1;

		// One generator for the rule tests and the texts it logs. Its timer skips the constructor's
		// loop count (Initialize, run in the first test, takes seconds) and is scaled here from
		// one measured delay.
		private static readonly List<string> s_log = new List<string>();
		private static readonly Lazy<PulseGenerator> s_generator = new Lazy<PulseGenerator>(delegate
		{
			PulseGenerator generator = new PulseGenerator();
			generator.State.LogEvent += delegate(string type, string text, bool timeIncluded)
			{
				lock (s_log)
				{
					s_log.Add(text);
				}
			};
			MicroSecondTimer timer = (MicroSecondTimer)FormatterServices.GetUninitializedObject(typeof(MicroSecondTimer));
			timer.LoopPerMicrosecond = 100;
			Stopwatch sw = Stopwatch.StartNew();
			timer.MicroDelay(1000000);
			timer.LoopPerMicrosecond = (long)(100 * 1000 / sw.Elapsed.TotalMilliseconds);
			generator.State.Timer = timer;
			return generator;
		});

		[Fact]
		public void SeizureEventStartsTrainOnPortAndLogsIt()
		{
			string dir = Path.Combine(Path.GetTempPath(), "pulsegen" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string log = Path.Combine(dir, "PulseGenerator.log");
			File.WriteAllText(log, "stale");
			PulseGeneratorSettings settings = new PulseGeneratorSettings();
			settings.PulseSettings.FreqHz = 5;
			settings.PulseSettings.WidthMicroSec = 100000;
			settings.PulseSettings.SecondHalfWidthMicroSec = 50000;
			// 2 packets of 3 pulses, 0.5 s on and 0.3 s off.
			settings.TrainSettings.Type = DurationType.Times;
			settings.TrainSettings.Duration = 2;
			settings.TrainSettings.OnTimeSec = 0.5;
			settings.TrainSettings.OffTimeSec = 0.3;
			settings.LogSettings.ShowPackets = true;
			// A battery check every 1.3 s, so one falls in the 1.5 s watched after the stop.
			settings.LogSettings.NotifyBatteryErrors = true;
			settings.LogSettings.PollPeriodMsec = 130;
			// No log path set: the log takes its default name in the exam's folder.
			settings.LogSettings.LogPath = "";
			PulseGeneratorAction action = new PulseGeneratorAction("Stimulation", settings);
			action.Selected = true;
			List<Reaction> reactions = new List<Reaction>();
			reactions.Add(new Reaction("Seizure", null, new List<FenreLin.BData.Action>(new FenreLin.BData.Action[] { action })));
			try
			{
				action.Setup(Path.Combine(dir, "exam.eeg"));

				DataEvent ev = new DataEvent(DateTime.Now, "Seizure", new string[] { "C3" }, "test", "", "Magenta");
				Assert.True(DataEvents.React(ev, reactions, null));
				int pulses, restartedPulses;
				double ms, restartedMs;
				Assert.Superset(new HashSet<short>(new short[] { High, Low, Base }), Train(out pulses, out ms));
				// An event in the second packet restarts the train: a fresh, whole train follows.
				Assert.True(DataEvents.React(ev, reactions, null));
				Thread.Sleep(1100);
				Assert.True(DataEvents.React(ev, reactions, null));
				Train(out restartedPulses, out restartedMs);
				Assert.InRange(restartedPulses, pulses - 1, pulses + 1);
				Assert.InRange(restartedMs / ms, 0.8, 1.25);
				// The train stops itself after the off time, and the port stays at 0.
				HashSet<short> after = Levels(1500);
				Assert.True(after.SetEquals(new short[] { 0 }), string.Join(",", after));

				action.Terminate();
				string text = File.ReadAllText(log);
				Assert.DoesNotContain("stale", text);
				// Packets in each train: the restarted train ended before the fresh one began.
				Assert.Matches(@"^\[pp\]\[p+\]\[pp\]$", Marks(text, "[p]", "Packet train started", "Packet started", "Packet train finished"));
				foreach (string line in new string[] { "Pulse generation started", "Frequency(Hz)=5;",
					"Pulse Width(uSec)=100000;", "Packet train started", "Packet started", "Battery",
					"Packet stopped", "Packet train finished", "Pulse generation stopped" })
				{
					Assert.Contains(line, text);
				}
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void PulsePhasesComeFromWidthSecondHalfAndCalibration()
		{
			PulseGeneratorSettings settings = new PulseGeneratorSettings();
			settings.PulseSettings.FreqHz = 5;
			settings.PulseSettings.WidthMicroSec = 100000;
			settings.PulseSettings.SecondHalfWidthMicroSec = 40000;
			settings.PulseSettings.CalibrationFactor = 2;
			settings.TrainSettings.OffTimeSec = 0;
			// (100000 - 40000) / 2, 40000 / 2, then the rest of the 200 ms period less the width.
			AssertPulses(settings, new short[] { High, Low, Base }, new double[] { 30, 20, 100 });

			settings.PulseSettings.Type = PulseType.NegativeFirst;
			settings.PulseSettings.WidthMicroSec = 60000;
			settings.PulseSettings.SecondHalfWidthMicroSec = 0;
			settings.PulseSettings.CalibrationFactor = 1;
			AssertPulses(settings, new short[] { Low, Base }, new double[] { 60, 140 });
		}

		[Fact]
		public void TrainEndsAfterDurationByType()
		{
			PulseGeneratorSettings settings = new PulseGeneratorSettings();
			settings.PulseSettings.FreqHz = 1000;
			settings.PulseSettings.WidthMicroSec = 100;
			settings.TrainSettings.OnTimeSec = 0.2;
			settings.TrainSettings.OffTimeSec = 0.2;
			settings.TrainSettings.Duration = 0.01;
			settings.LogSettings.ShowPackets = true;

			// Times: 0.01 of one 0.4 s cycle, so the first packet ends the train.
			settings.TrainSettings.Type = DurationType.Times;
			Assert.Equal(1, Packets(settings, 1500, false));
			// Minutes: 0.6 s, ended at the next cycle's end.
			settings.TrainSettings.Type = DurationType.Minutes;
			Assert.Equal(2, Packets(settings, 1500, false));
			// Continuous: runs until stopped.
			settings.TrainSettings.Type = DurationType.Continuous;
			Assert.True(Packets(settings, 1000, true) >= 3);
		}

		[Fact]
		public void EditDialogChangesSettingsOnlyOnOk()
		{
			PulseGeneratorAction action = new PulseGeneratorAction("Stimulation", new PulseGeneratorSettings());
			PulseSettings before = action.Settings.PulseSettings;

			Assert.False(EditAndClose(action, "buttonCancel"));
			Assert.Same(before, action.Settings.PulseSettings);
			Assert.Equal(10.0, action.Settings.PulseSettings.FreqHz);
			Assert.Equal(1.0, action.Settings.PulseSettings.CalibrationFactor);

			Assert.True(EditAndClose(action, "buttonOK"));
			Assert.Equal(5.0, action.Settings.PulseSettings.FreqHz);
			// The box showed the stored Write log (off), so ticking it turns it on.
			Assert.True(action.Settings.LogSettings.WriteLog);
			// Measured 45 against the set 30 microseconds; the emptied width box gave no factor.
			Assert.Equal(1.5, action.Settings.PulseSettings.CalibrationFactor);
			Assert.Equal(10.0, before.FreqHz);
		}

		/// <summary>
		/// The log's lines that start with one of the texts, each as its mark: marks[i] for starts[i].
		/// </summary>
		internal static string Marks(string log, string marks, params string[] starts)
		{
			string result = "";
			foreach (string line in log.Split('\n'))
			{
				int i = Array.FindIndex(starts, s => line.StartsWith(s));
				result += i < 0 ? "" : marks.Substring(i, 1);
			}
			return result;
		}

		private static HashSet<short> Levels(int ms)
		{
			HashSet<short> seen = new HashSet<short>();
			Stopwatch sw = Stopwatch.StartNew();
			while (sw.ElapsedMilliseconds < ms)
			{
				seen.Add(PortAccess._inp(DataReg));
				Thread.Sleep(2);
			}
			return seen;
		}

		/// <summary>
		/// Waits for a train on the port (up to 5 s), then samples it until it ends at 0 (the battery
		/// check's bit 3 aside); returns the levels seen, the pulses and the train's time.
		/// </summary>
		private static HashSet<short> Train(out int pulses, out double ms)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while ((PortAccess._inp(DataReg) & 7) == 0 && sw.ElapsedMilliseconds < 5000)
			{
				Thread.Sleep(1);
			}
			HashSet<short> seen = new HashSet<short>();
			short last = 0;
			pulses = 0;
			sw.Restart();
			for (short level = PortAccess._inp(DataReg); (level & 7) != 0 && sw.ElapsedMilliseconds < 10000; level = PortAccess._inp(DataReg))
			{
				pulses += (level & 7) == High && (last & 7) != High ? 1 : 0;
				seen.Add(last = level);
				Thread.Sleep(1);
			}
			ms = sw.Elapsed.TotalMilliseconds;
			return seen;
		}

		/// <summary>
		/// Runs a continuous train for 0.9 s and checks the order of the levels on the port and
		/// each level's share of the pulse period (within a quarter), over the whole pulses seen.
		/// Shares, not times, because the busy-wait timer runs slow or fast on a loaded machine.
		/// </summary>
		private static void AssertPulses(PulseGeneratorSettings settings, short[] levels, double[] ms)
		{
			List<short> seen = new List<short>();
			List<double> lengths = new List<double>();
			Start(settings);
			Stopwatch sw = Stopwatch.StartNew();
			while (sw.ElapsedMilliseconds < 900)
			{
				short level = PortAccess._inp(DataReg);
				if (seen.Count == 0 || level != seen[seen.Count - 1])
				{
					lengths.Add(sw.Elapsed.TotalMilliseconds);
					seen.Add(level);
				}
				Thread.Sleep(1);
			}
			Stop();
			// seen[k] lasted from lengths[k] to lengths[k + 1]; the first and last are cut short.
			int first = seen.IndexOf(levels[0], 1);
			int pulses = (seen.Count - 1 - first) / levels.Length;
			string all = string.Join(",", seen);
			Assert.True(first > 0 && pulses >= 2, all);
			double period = 0, total = 0;
			double[] sums = new double[levels.Length];
			for (int i = 0; i < levels.Length; i++)
			{
				period += ms[i];
			}
			for (int p = 0; p < pulses * levels.Length; p++)
			{
				Assert.Equal(levels[p % levels.Length], seen[first + p]);
				sums[p % levels.Length] += lengths[first + p + 1] - lengths[first + p];
				total += lengths[first + p + 1] - lengths[first + p];
			}
			for (int i = 0; i < levels.Length; i++)
			{
				Assert.True(Math.Abs(sums[i] / total - ms[i] / period) <= ms[i] / period / 4,
					levels[i] + ": " + sums[i] + " of " + total + " ms");
			}
		}

		/// <summary>
		/// Runs a train and counts its packets: with stop, the train is stopped after waitMs;
		/// without, it must end by itself (waited for up to waitMs, longer under load).
		/// </summary>
		private static int Packets(PulseGeneratorSettings settings, int waitMs, bool stop)
		{
			Start(settings);
			Thread.Sleep(waitMs);
			for (int i = 0; !stop && i < 300; i++)
			{
				lock (s_log)
				{
					if (s_log.Contains("Packet train finished"))
					{
						break;
					}
				}
				Thread.Sleep(10);
			}
			lock (s_log)
			{
				Assert.Equal(!stop, s_log.Contains("Packet train finished"));
			}
			if (stop)
			{
				Stop();
			}
			lock (s_log)
			{
				return s_log.FindAll(delegate(string s) { return s == "Packet started"; }).Count;
			}
		}

		private static void Start(PulseGeneratorSettings settings)
		{
			PulseGenerator generator = s_generator.Value;
			lock (s_log)
			{
				s_log.Clear();
			}
			generator.Settings = settings;
			Assert.True(generator.StartGeneration());
		}

		/// <summary>
		/// Stops the train and waits for its thread to end, so the next run has the port alone.
		/// </summary>
		private static void Stop()
		{
			s_generator.Value.StopGeneration();
			Stopwatch sw = Stopwatch.StartNew();
			while (sw.ElapsedMilliseconds < 2000)
			{
				lock (s_log)
				{
					if (s_log.Contains("Packet train finished"))
					{
						return;
					}
				}
				Thread.Sleep(10);
			}
			Assert.Fail("train thread did not end");
		}

		/// <summary>
		/// Opens the Setup dialog as the Actions page does; a timer types a frequency of 5 Hz, ticks
		/// Write log, clicks Calibrate with the width box emptied (no factor), then with a measured
		/// width of 45 microseconds, then the given button.
		/// </summary>
		private static bool EditAndClose(PulseGeneratorAction action, string button)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (!(form is EditSettingsForm))
					{
						continue;
					}
					timer.Stop();
					try
					{
						form.Controls.Find("textBoxPulseFreqHz", true)[0].Text = "5";
						((CheckBox)form.Controls.Find("checkBoxWriteLog", true)[0]).Checked = true;
						form.Controls.Find("textBoxPulseWidthMicroSec", true)[0].Text = "";
						((Button)form.Controls.Find("buttonCalibrate", true)[0]).PerformClick();
						form.Controls.Find("textBoxPulseWidthMicroSec", true)[0].Text = "30";
						form.Controls.Find("textBoxCalibration", true)[0].Text = "45";
						((Button)form.Controls.Find("buttonCalibrate", true)[0]).PerformClick();
					}
					finally
					{
						((Button)form.Controls.Find(button, true)[0]).PerformClick();
					}
					return;
				}
			};
			timer.Start();
			try
			{
				return action.SettingsEdit();
			}
			finally
			{
				timer.Dispose();
			}
		}
	}
}
