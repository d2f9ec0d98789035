using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using EegAnalyzersB;
using Host;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Rules of the analyzers' base class and of the detector's wave measure that the plug-ins'
	/// jobs rest on, and their Help.
	/// </summary>
	public class EegAnalyzerTests
	{
		[Fact]
		public void SelectionsAreReadAsFromToPairs()
		{
			EdtAnalyzer.EdtAnalyzer analyzer = new EdtAnalyzer.EdtAnalyzer();
			ExamHost host = new ExamHost(analyzer, EdtAnalyzerTests.SpikeExam(1));
			List<uint> froms, tos;

			host.Selections = "2560,7680;100,200;x,5;";
			Assert.Equal(2, analyzer.ParseSelections(out froms, out tos));
			Assert.Equal(new uint[] {2560, 100}, froms.ToArray());
			Assert.Equal(new uint[] {7680, 200}, tos.ToArray());

			host.Selections = "";
			Assert.Equal(0, analyzer.ParseSelections(out froms, out tos));
		}

		[Fact]
		public void DataIsTakenOnlyWhileTheAnalyzerRuns()
		{
			EdtAnalyzer.EdtAnalyzer analyzer = new EdtAnalyzer.EdtAnalyzer();
			new ExamHost(analyzer, EdtAnalyzerTests.SpikeExam(1));
			BehindTrial.OpenEdt(analyzer, 0, 0);
			float[] data = new float[4 * 256];

			Assert.Equal(0, analyzer.FeedData(data.Length, data, 0, 0));
			analyzer.StartAnalyzer();
			Assert.Equal(1, analyzer.FeedData(data.Length, data, 0, 0));
			Assert.Equal(256u, analyzer.CurrentScan);
			analyzer.StopAnalyzer();
			Assert.Equal(0, analyzer.FeedData(data.Length, data, 256, 1));
			analyzer.CloseAnalyzer();
			System.IO.File.Delete(EegAnalyzer.GetApplicationDirectory() + "edt.config.xml");
		}

		[Fact]
		public void HelpShowsEachAnalyzersOwnHelpFileInTheViewer()
		{
			// A viewer, found first in the current folder, that records the document it shows.
			string folder = Path.Combine(Path.GetTempPath(), "help" + Guid.NewGuid().ToString("N"));
			string shown = Path.Combine(folder, "shown.txt");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "wordpad.exe"), "#!/bin/sh\necho \"$@\" >> shown.txt\n");
			Process.Start("chmod", "+x " + Path.Combine(folder, "wordpad.exe")).WaitForExit();
			string current = Environment.CurrentDirectory;
			Environment.CurrentDirectory = folder;
			List<string> documents = new List<string>();
			try
			{
				foreach (EegAnalyzer analyzer in new EegAnalyzer[] {new EdtAnalyzer.EdtAnalyzer(), new FftAnalyzerB.FftAnalyzer()})
				{
					File.Delete(shown);
					analyzer.HelpClick();
					string text = "";
					for (int i = 0; i < 500 && text == ""; i++)
					{
						Thread.Sleep(10);
						text = File.Exists(shown) ? File.ReadAllText(shown) : "";
					}
					documents.Add(text.Trim());
				}
			}
			finally
			{
				Environment.CurrentDirectory = current;
				Directory.Delete(folder, true);
			}
			Assert.Equal(new string[] {EegAnalyzer.GetApplicationDirectory() + "SSDHelp.rtf", EegAnalyzer.GetApplicationDirectory() + "FFThelp.rtf"}, documents);
		}

		[Fact]
		public void WaveDurationsReachTheDurationLineOnBothSides()
		{
			// A peak of 100 between 0s: the 90% line is at 10, 1.8 samples before the peak and 0.9
			// after it, where the next sample already lies below the line. The scans are past the
			// int range, as in a long recording.
			EdtAnalyzer.WaveParamCalculator calculator = new EdtAnalyzer.WaveParamCalculator(10);
			foreach (double value in new double[] {0, 50, 100, 0, 0})
				calculator.AddData(value);
			calculator.SetStartPnt(3000000000);
			calculator.SetMiddlePnt(3000000002);
			calculator.SetEndPnt(3000000004);
			double amp, left, right;

			Assert.True(calculator.CalcWaveParams(out amp, out left, out right));

			Assert.Equal(100, amp);
			Assert.Equal(1.8, left, 6);
			Assert.Equal(0.9, right, 6);
		}
	}
}
