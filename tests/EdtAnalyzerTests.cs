using System;
using System.Collections.Generic;
using System.IO;
using Host;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
	public class EdtAnalyzerTests
	{
		private readonly ITestOutputHelper m_output;

		public EdtAnalyzerTests(ITestOutputHelper output)
		{
			m_output = output;
		}

		/// <summary>
		/// 4 bipolar channels at 256 Hz: 10 Hz background of 20 uV and, from 20 s to 40 s, a sharp
		/// 150 uV spike each second on every channel.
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

		[Fact]
		public void Scratch()
		{
			EdtAnalyzer.EdtAnalyzer analyzer = new EdtAnalyzer.EdtAnalyzer();
			ExamHost host = new ExamHost(analyzer, SpikeExam(60));
			host.Log = new StringWriter();
			Assert.Equal(1, BehindTrial.OpenEdt(analyzer, 0, 0));
			foreach (FenreLin.BData.Reaction reaction in analyzer.EdtSettings.GetCurrentProfile().Reactions)
				foreach (FenreLin.BData.Action action in reaction.Actions)
					action.Selected = action.TypeName == "Event";
			EdtAnalyzer.SeizureSettings seizure = analyzer.EdtSettings.GetCurrentProfile().m_seizures[0];
			seizure.numberOfSpikeMatchesPerSec.on = true;
			seizure.numberOfSpikeMatchesPerSec.From = 1;
			seizure.saveResults = true;
			seizure.resultsFolder = "/tmp/edtres";
			typeof(EdtAnalyzer.EdtAnalyzer).GetMethod("UpdateExamComponent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(analyzer, null);
			analyzer.StartPlayClick();
			EdtAnalyzer.EdtForm form = (EdtAnalyzer.EdtForm)typeof(EdtAnalyzer.EdtAnalyzer).GetField("m_edtForm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(analyzer);
			foreach (System.Windows.Forms.ListViewItem item in form.ListViewOutput.Items)
				m_output.WriteLine(item.Text + " " + item.SubItems[1].Text);
			m_output.WriteLine(host.Log.ToString());
			analyzer.CloseAnalyzer();
		}
	}
}
