using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using EdtAnalyzer;
using FenreLin.BData;
using Host;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Spike and Seizure Detector's jobs, driven as the host drives it, behind its trial check.
	/// </summary>
	public class EdtAnalyzerTests : IDisposable
	{
		private static readonly string s_configPath = EegAnalyzersB.EegAnalyzer.GetApplicationDirectory() + "edt.config.xml";
		private EdtAnalyzer.EdtAnalyzer m_analyzer = new EdtAnalyzer.EdtAnalyzer();
		private ExamHost m_host;

		public EdtAnalyzerTests()
		{
			File.Delete(s_configPath);
			m_host = new ExamHost(m_analyzer, SpikeExam(60));
		}

		public void Dispose()
		{
			m_analyzer.CloseAnalyzer();
			File.Delete(s_configPath);
		}

		/// <summary>
		/// 4 bipolar channels at 256 Hz: a 10 Hz background of 40 uV and, from 20 s to 40 s, a sharp
		/// 250 uV spike in the middle of each second on every channel.
		/// </summary>
		internal static Exam SpikeExam(int seconds)
		{
			Exam exam = new Exam();
			exam.FileName = Path.Combine(Path.GetTempPath(), "edt-test.eeg");
			exam.SampleRate = 256;
			exam.ChannelNames = new string[] {"Fp1-F3", "F3-C3", "C3-P3", "P3-O1"};
			Random random = new Random(1);
			for (int s = 0; s < seconds * 256; s++)
			{
				float[] scan = new float[4];
				for (int c = 0; c < 4; c++)
				{
					double v = 40 * Math.Sin(2 * Math.PI * 10 * s / 256.0 + c) + 3 * (random.NextDouble() - 0.5);
					int t = s % 256 - 128;
					if (s >= 20 * 256 && s < 40 * 256 && Math.Abs(t) < 8)
						v += 250 * (1 - Math.Abs(t) / 8.0);
					scan[c] = (float)v;
				}
				exam.Scans.Add(scan);
			}
			return exam;
		}

		private EdtProfile Profile
		{
			get { return m_analyzer.EdtSettings.GetCurrentProfile(); }
		}

		/// <summary>
		/// Selects the named actions in the reaction to eventType (all reactions when null).
		/// </summary>
		private void Select(string eventType, params string[] actions)
		{
			foreach (Reaction reaction in Profile.Reactions)
				foreach (FenreLin.BData.Action action in reaction.Actions)
					action.Selected = (eventType == null || reaction.EventTypeName == eventType) && Array.IndexOf(actions, action.TypeName) >= 0;
		}

		private List<XmlDocument> Events(string type)
		{
			List<XmlDocument> events = new List<XmlDocument>();
			foreach (string xml in m_host.Events)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xml);
				if (doc.SelectSingleNode("//type").InnerText == type)
					events.Add(doc);
			}
			return events;
		}

		private static string Value(XmlDocument ev, string element)
		{
			return ev.SelectSingleNode("//" + element).InnerText;
		}

		private EdtFilter Filter
		{
			get { return (EdtFilter)m_analyzer.ExamComponent.Analyzer.Filter; }
		}

		[Fact]
		public void OpenRegistersActionsAndBuildsChannelsAndElectrodes()
		{
			Assert.Equal(0, new EdtAnalyzer.EdtAnalyzer().OpenAnalyzer(0, 0));

			Assert.Equal(1, BehindTrial.OpenEdt(m_analyzer, 0, 0));

			Assert.Equal("Run Spike and Seizure detection,WholeExam;Step Spike and Seizure detection,Selections,WholeExam", m_host.ActionsList);
			Assert.Equal(4, Filter.ChannelEdtArray.Count);
			Assert.Equal(new string[] {"Fp1", "F3", "C3", "P3", "O1"}, Array.ConvertAll(m_analyzer.Electrodes.Electrodes, e => e.Name));
		}

		[Fact]
		public void RunOverWholeExamSendsSpikesWavesTrainsAndSeizuresToHost()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select(null, "Event");

			m_analyzer.SetAction("Run Spike and Seizure detection,WholeExam");

			Assert.Equal(60u * 256, m_host.Position);
			Assert.Equal(new string[] {"ChannelSelection=disable;Channel selection disabled. Reset analysis to enable.",
				"MontageChange=disable;Montage change disabled. Reset analysis to enable.", "ExamNavigation=disable", "ExamNavigation=enable"},
				m_host.SetupLog.ToArray());
			List<XmlDocument> spikes = Events("Spike");
			// One spike a second from 20 s to 40 s on each of the 4 channels, at its peak.
			Assert.Equal(80, spikes.Count);
			foreach (XmlDocument spike in spikes)
			{
				ulong scan = ulong.Parse(Value(spike, "scan"));
				Assert.InRange((long)(scan % 256) - 128, -3, 3);
				Assert.InRange(scan / 256, 20ul, 39ul);
			}
			Assert.NotEmpty(Events("Wave"));
			Assert.Equal("Spike train in channel: Fp1-F3", Value(Events("Doctor_Comment")[0], "text"));
			XmlDocument seizure = Events("Seizure")[0];
			Assert.Equal("Seizure Type A in channel: Fp1-F3", Value(seizure, "text"));
			Assert.Equal("5248", Value(seizure, "scan"));

			// The head map table lists each electrode's spikes in the current train, and the speed.
			EdtForm form = (EdtForm)BehindTrial.Get(m_analyzer, "m_edtForm");
			Assert.Equal(6, form.ListViewOutput.Items.Count);
			Assert.Equal("Fp1", form.ListViewOutput.Items[0].Text);
			Assert.Equal("Speed", form.ListViewOutput.Items[5].Text);
			Assert.True(m_analyzer.Speed > 1);
		}

		[Fact]
		public void StepFeedsOneSecondAndHotKeysAndActionsDispatch()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);

			Assert.Equal(1, m_analyzer.ProcessHotKey("F9"));
			Assert.Equal(256u, m_host.Position);
			m_analyzer.SetAction("Step Spike and Seizure detection,Selections,WholeExam");
			Assert.Equal(512u, m_host.Position);
			Assert.Equal(0, m_analyzer.ProcessHotKey("F1"));
			Assert.Equal(512u, m_host.Position);

			// A host that takes no go-to-scan is told so, and the next step still runs.
			BehindTrial.Set(m_analyzer, "OnGotoScan", null);
			Assert.Equal(new string[] {"OnGotoScan == null"}, ModalDialogs.Answer(delegate { m_analyzer.ProcessHotKey("F9"); }, DialogResult.OK));
			Assert.Equal(768u, m_host.Position);
		}

		[Fact]
		public void StopActionEndsTheRunAtTheFirstSpike()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select("Spike", "Stop", "Event");

			m_analyzer.ProcessHotKey("F10");

			// The first spike is at 20.5 s; the host stops after the block that holds it.
			Assert.InRange(m_host.Position, 21u * 256, 23u * 256);
			Assert.Equal(EegAnalyzersB.RunAnalyzerState.Stopped, m_analyzer.RunAnalyzerState);
			Assert.Equal(4, Events("Spike").Count);
		}

		[Fact]
		public void SpikeWithNoReactionIsReportedAsWave()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select("Wave", "Event");

			m_analyzer.StartPlayClick();

			Assert.Empty(Events("Spike"));
			Assert.Contains(Events("Wave"), w => Value(w, "scan") == "5248");
		}

		[Fact]
		public void ResetDeletesTheDetectorsEventsAndReenablesSelectionAndMontage()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select(null, "Event");
			m_analyzer.StartPlayClick();
			ChannelEdtArray before = Filter.ChannelEdtArray;

			m_analyzer.ResetClick();

			Assert.Empty(Events("Spike"));
			Assert.Empty(Events("Wave"));
			Assert.Empty(Events("Seizure"));
			Assert.NotEmpty(Events("Doctor_Comment"));
			Assert.Equal(new string[] {"ChannelSelection=enable", "MontageChange=enable", "ExamNavigation=enable"},
				m_host.SetupLog.GetRange(4, 3).ToArray());
			Assert.NotSame(before, Filter.ChannelEdtArray);
			Assert.DoesNotContain(m_analyzer.Electrodes.Electrodes, e => e.Enabled);

			// A reset leaves no current scan: a run from the host's start analyses the exam again.
			m_host.Position = 0;
			m_analyzer.ProcessHotKey("F10");
			Assert.Equal(80, Events("Spike").Count);
		}

		[Fact]
		public void CustomBackgroundIsCalculatedFromSelectionBeforeDetectionStarts()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select(null, "Event");
			m_analyzer.BackgroundSettings.bgMode = BackgroundModes.Custom;

			List<string> messages = ModalDialogs.Answer(m_analyzer.StartPlayClick, DialogResult.OK);

			Assert.Equal("Must calculate background first: use 'Calculate Background' button in 'Background options'.", messages[0]);
			Assert.Equal(0u, m_host.Position);

			m_host.Selections = "1280,3840;";
			m_analyzer.CalculateBackground();

			Assert.True(Filter.BgCalculated);
			Assert.Equal(5u, m_analyzer.BackgroundSettings.bgStartSec);
			Assert.Equal(15u, m_analyzer.BackgroundSettings.bgEndSec);
			Assert.Empty(m_host.Events);
			Assert.Equal(0u, m_host.Position);

			m_analyzer.StartPlayClick();

			Assert.Equal(80, Events("Spike").Count);
		}

		[Fact]
		public void BackgroundWithNoSelectionPlaysNothing()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			m_analyzer.BackgroundSettings.bgMode = BackgroundModes.Custom;
			m_host.Position = 256;

			m_analyzer.CalculateBackground();

			Assert.Equal(256u, m_host.Position);
		}

		[Fact]
		public void SeizureOverChannelsIsReportedGraphedAndItsSpikeMatchesWritten()
		{
			string folder = Path.Combine(Path.GetTempPath(), "edt" + Guid.NewGuid().ToString("N"));
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select("Seizure", "Event");
			SeizureSettings seizure = Profile.m_seizures[0];
			seizure.numberOfSpikes.on = false;
			seizure.interSpikeIntervalVariance.on = false;
			seizure.numberOfSpikeMatchesPerSec = new RangeCondition(true, 1, 999);
			seizure.intervalSec = 5;
			seizure.saveResults = true;
			// Detection runs, and a rate is written, once a step.
			Profile.m_wtSettings.stepSec = 0.5;
			seizure.resultsFolder = folder;
			// Setup OK does this after the profile changed.
			BehindTrial.Call(m_analyzer, "UpdateExamComponent");
			BehindTrial.Call(m_analyzer, "SetupDataGraph");

			m_analyzer.StartPlayClick();
			m_analyzer.CloseAnalyzer();

			XmlDocument ev = Events("Seizure")[0];
			Assert.StartsWith("Seizure Type A in channels: Fp1-F3, F3-C3, C3-P3, P3-O1", Value(ev, "text"));
			Assert.Equal(1.0, m_analyzer.ExamComponent.Analyzer.DataGraph.Thresholds.Items[0].Value);
			Assert.Equal("Seizure Type A in channels: Fp1-F3, F3-C3, C3-P3, P3-O1", m_analyzer.ExamComponent.Analyzer.AnalRecord.Buffer.Events[0].text);
			string[] rates = File.ReadAllLines(Path.Combine(folder, "SpikeMatches", "default.SpikeMatches"));
			Assert.Equal(120, rates.Length);
			Assert.Equal("0", rates[39]);
			Assert.True(double.Parse(rates[50], System.Globalization.CultureInfo.InvariantCulture) >= 1);
			Assert.Contains("<ChannelNames>", File.ReadAllText(Path.Combine(folder, "SpikeMatches", "default.edt")));
			Assert.Contains("<Seizure name=\"Type A\">", File.ReadAllText(Path.Combine(folder, "SpikeMatches", "default.settings")));
			Directory.Delete(folder, true);
		}

		[Fact]
		public void OnlySelectedChannelsAreAnalyzed()
		{
			m_host.ChannelsChecked = new bool[] {false, true, false, true};
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select(null, "Event");

			m_analyzer.StartPlayClick();

			Assert.Equal(2, Filter.ChannelEdtArray.Count);
			List<XmlDocument> spikes = Events("Spike");
			Assert.Equal(40, spikes.Count);
			Assert.DoesNotContain(spikes, s => Value(s, "chName") != "F3-C3" && Value(s, "chName") != "P3-O1");
		}

		[Fact]
		public void WithNoChannelSelectedEveryChannelIsAnalyzed()
		{
			m_host.ChannelsChecked = new bool[4];
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select(null, "Event");

			m_analyzer.StartPlayClick();

			Assert.Equal(4, Filter.ChannelEdtArray.Count);
			Assert.Equal(80, Events("Spike").Count);
		}

		[Fact]
		public void PlayFromAPositionReportsExamScans()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select("Spike", "Event");
			m_host.Position = 30 * 256;

			m_analyzer.StartPlayClick();

			Assert.Equal(40, Events("Spike").Count);
			Assert.Equal("7808", Value(Events("Spike")[0], "scan"));
		}

		[Fact]
		public void SettingsAreSavedOnCloseAndTheSameProfileLoadsOnOpen()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			EdtProfile second = (EdtProfile)Profile.Clone();
			second.m_name = "second";
			second.m_thresholdSettingsUV.min = 35;
			m_analyzer.EdtSettings.AddProfile(second);
			m_analyzer.EdtSettings.CurrentProfile = second;
			Select("Spike", "Beep", "Stimulation");

			// The range bounds are written and read in one form in every culture.
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				Assert.Equal(8, new SeizureSettings().numberOfSpikeMatchesPerSec.From);
				m_analyzer.CloseAnalyzer();
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
			EdtAnalyzer.EdtAnalyzer reopened = new EdtAnalyzer.EdtAnalyzer();
			new ExamHost(reopened, SpikeExam(1));
			BehindTrial.OpenEdt(reopened, 0, 0);

			EdtProfile loaded = reopened.EdtSettings.GetCurrentProfile();
			Assert.Equal("second", loaded.m_name);
			Assert.Same(loaded, reopened.EdtSettings.CurrentProfile);
			Assert.Equal(35, loaded.m_thresholdSettingsUV.min);
			Assert.Equal(2.5, loaded.m_spikes[0].peakAmpBgRatio.From);
			Reaction spike = loaded.Reactions.Find(r => r.EventTypeName == "Spike");
			Assert.IsType<PulseGenPluginB.PulseGeneratorAction>(spike.Actions.Find(a => a.Selected));
			Assert.IsType<BeepAction>(spike.Actions.FindLast(a => a.Selected));
			reopened.CloseAnalyzer();
		}
	
		/// <summary>
		/// Sets the Beep (frequency, duration) and Sound (file) of the Spike reaction, which also
		/// stops the run, and plays on to the next spike; returns the messages shown.
		/// </summary>
		private List<string> BeepAndSoundOnNextSpike(long frequency, long durationMsec, string wave)
		{
			Select("Spike", "Beep", "Sound", "Stop");
			foreach (FenreLin.BData.Action action in Profile.Reactions.Find(r => r.EventTypeName == "Spike").Actions)
			{
				if (action is SoundAction)
					((SoundAction)action).Settings.SoundFileName = wave;
				else if (action is BeepAction)
				{
					((BeepAction)action).Settings.Freq = frequency;
					((BeepAction)action).Settings.Duration = durationMsec;
				}
			}
			return ModalDialogs.Answer(m_analyzer.StartPlayClick, DialogResult.OK);
		}

		[Fact]
		public void BeepAndSoundActionsPerformOnSpikes()
		{
			string wave = Path.Combine(Path.GetTempPath(), "edt-test.wav");
			using (BinaryWriter writer = new BinaryWriter(File.Create(wave)))
			{
				writer.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
				writer.Write(36 + 1600);
				writer.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
				// 16-byte PCM format: mono, 8000 Hz, 16 bits; then the "data" chunk of 1600 bytes.
				foreach (int word in new int[] {16, 0x10001, 8000, 16000, 0x100002, 0x61746164, 1600})
					writer.Write(word);
				writer.Write(new byte[1600]);
			}
			BehindTrial.OpenEdt(m_analyzer, 0, 0);

			// A 0 ms beep, which the Beep setup form offers, is no beep and no error.
			Assert.Empty(BeepAndSoundOnNextSpike(1000, 0, wave));
			Assert.InRange(m_host.Position, 21u * 256, 23u * 256);
			File.Delete(wave);

			// What each action hands to WinApi is played: a frequency it cannot play and a missing
			// file are reported.
			List<string> messages = BeepAndSoundOnNextSpike(20, 100, "/nonexistent/tada.wav");
			Assert.Contains(messages, m => m.Contains("frequency"));
			Assert.Contains(messages, m => m.Contains("/nonexistent/tada.wav"));
		}
	
		[Fact]
		public void StimulationOnASpikeIsStoppedAndLoggedAtTheRunsEnd()
		{
			string log = Path.Combine(Path.GetTempPath(), "PulseGenerator.log");
			// One channel: each of its spikes restarts the train, and the run's end stops the last.
			m_host.ChannelsChecked = new bool[] {true, false, false, false};
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			Select("Spike", "Stimulation");

			m_analyzer.StartPlayClick();

			// The train was stopped with the port at 0 and the log closed: nothing changes after the run.
			string text = File.ReadAllText(log);
			Assert.Equal(0, PulseGenPluginB.PortAccess._inp(888));
			System.Threading.Thread.Sleep(1500);
			Assert.Equal(0, PulseGenPluginB.PortAccess._inp(888));
			Assert.Equal(text, File.ReadAllText(log));
			Assert.Contains("Pulse generation stopped", text.Substring(text.LastIndexOf("Pulse generation started")));
			// Each start's train (<, [) ended (]) before the next start, the last before the log closed.
			Assert.Matches(@"^(<\[\]){2,}$", PulseGeneratorTests.Marks(text, "<[]", "Pulse generation started", "Packet train started", "Packet train finished"));
			File.Delete(log);
		}
	
		[Fact]
		public void LeftClickWhileRunningSendsAnEventAndRightClickDeletesIt()
		{
			BehindTrial.OpenEdt(m_analyzer, 0, 0);
			EdtForm form = (EdtForm)BehindTrial.Get(m_analyzer, "m_edtForm");

			m_analyzer.StartAnalyzer();
			BehindTrial.Call(form, "graphPanel_MouseUp", form.GraphPanel, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
			m_analyzer.StopAnalyzer();

			Assert.Equal("C3", Value(Events("Seizure")[0], "chName"));
			BehindTrial.Call(form, "graphPanel_MouseUp", form.GraphPanel, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
			Assert.Empty(m_host.Events);

			// A left click while stopped asks for the host's events; a host that gives none is no fault.
			BehindTrial.Set(m_analyzer, "OnGetNextEegEvent", null);
			BehindTrial.Call(form, "graphPanel_MouseUp", form.GraphPanel, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
		}
	}
}
