using System.Collections.Generic;
using EegAnalyzersB;
using Host;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Rules of the analyzers' base class that the plug-ins' jobs rest on.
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

		[Theory]
		[InlineData("Fp1-F3", "Fp1", "F3")]
		[InlineData("C3-A1", "C3", "")]
		[InlineData("t7", "T7", "")]
		[InlineData("ECG", "", "")]
		public void ChannelNamesGiveTheirScalpElectrodes(string channel, string label, string referentialLabel)
		{
			string first = null, second = null;

			EegAnalyzer.ChannelNameToElectrodeNames(channel, ref first, ref second);

			Assert.Equal(label, first);
			Assert.Equal(referentialLabel, second);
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
	}
}
