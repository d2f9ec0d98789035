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
	/// Rules of the analyzers' base class that the plug-ins' jobs rest on, and their Help.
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
			Assert.Equal(new string[] {"SSDHelp.rtf", "FFThelp.rtf"}, documents);
		}
	}
}
