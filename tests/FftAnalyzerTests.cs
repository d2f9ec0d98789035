using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EegAnalyzersB;
using FenreLin.BData;
using FftAnalyzerB;
using Host;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The FFT Analyzer's jobs, opened behind its trial check and played by the host example from
	/// an exam file in a temp folder, and the spectrum rules of its data matrix.
	/// </summary>
	public class FftAnalyzerTests : IDisposable
	{
		private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
		private string m_folder;
		private List<Form> m_forms = new List<Form>();

		public FftAnalyzerTests()
		{
			m_folder = Path.Combine(Path.GetTempPath(), "fft" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_folder);
		}

		public void Dispose()
		{
			foreach (Form form in m_forms)
				form.Dispose();
			Directory.Delete(m_folder, true);
		}

		/// <summary>
		/// 8 s at 256 Hz: Fp1 a 4 Hz sine of 30 uV, F3 and C3 a 10 Hz one of 20 uV; the host selects
		/// F3 and C3 unless told otherwise.
		/// </summary>
		private ExamHost OpenOnExam(FftAnalyzer analyzer, params bool[] channelsChecked)
		{
			string path = Path.Combine(m_folder, "Patient.eeg");
			using (StreamWriter writer = new StreamWriter(path))
			{
				writer.WriteLine("256\nFp1 F3 C3");
				for (int s = 0; s < 8 * 256; s++)
					writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", (float)Sine(30, 4, s / 256.0),
						(float)Sine(20, 10, s / 256.0), (float)Sine(20, 10, s / 256.0 + 0.01)));
			}
			ExamHost host = new ExamHost(analyzer, Exam.Load(path));
			host.ChannelsChecked = channelsChecked.Length > 0 ? channelsChecked : new bool[] {false, true, true};
			Assert.Equal(1, BehindTrial.OpenFft(analyzer, 0, 0));
			m_forms.Add(FormOf(analyzer));
			// Settings from the exam's folder (none there), not from beside the test host.
			analyzer.FftSettings = analyzer.LoadSettings(Path.Combine(m_folder, "FftOptions.xml"));
			return host;
		}

		private static double Sine(double amplitude, double hz, double t)
		{
			return amplitude * Math.Sin(2 * Math.PI * hz * t);
		}

		private static FftForm FormOf(FftAnalyzer analyzer)
		{
			return (FftForm)BehindTrial.Get(analyzer, "m_form");
		}

		private static CalcResult Result(FftAnalyzer analyzer)
		{
			return FormOf(analyzer).CalculatorsContainer.Calculators[0].CurrentResult;
		}

		private static string[] Names(CalcResult result)
		{
			List<string> names = new List<string>();
			foreach (DataChannel channel in result.DataBuffer.DataChannels)
				names.Add(channel.ChannelInfo.Name);
			return names.ToArray();
		}

		private static int Peak(float[] values)
		{
			int peak = 0;
			for (int i = 1; i < values.Length; i++)
				if (values[i] > values[peak])
					peak = i;
			return peak;
		}

		/// <summary>
		/// The frequency of the highest value of a result channel (x = index / its sample rate).
		/// </summary>
		private static double PeakHz(DataChannel channel)
		{
			return Peak((float[])channel.DataArray) / channel.SampleRate;
		}

		[Fact]
		public void OpenBuildsTheFormAndRegistersTheActions()
		{
			FftAnalyzer analyzer = new FftAnalyzer();
			ExamHost host = OpenOnExam(analyzer);
			Assert.Equal("Run FFT,WholeExam;Selections,WholeExam", host.ActionsList);
			Assert.True(FormOf(analyzer).Visible);
			Assert.Same(analyzer, analyzer.RunToolbar.EegAnalyzer);
			Assert.False(analyzer.RunToolbar.ButtonStep.Visible);
			Assert.IsType<FftCalculator>(FormOf(analyzer).CalculatorsContainer.Calculators[0]);
			Assert.Equal("Power Spectrum", FormOf(analyzer).CalculatorsContainer.Calculators[0].Title);

			// The run bar settles in its panel: no more resizing once the form is shown.
			ToolBar toolBar = (ToolBar)analyzer.RunToolbar.Controls[1];
			int resizes = 0;
			toolBar.SizeChanged += delegate { resizes++; };
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Assert.InRange(resizes, 0, 2);
		}

		[Fact]
		public void RunFftOnSelectionShowsListsAndSavesA10HzPeakForTheSelectedChannels()
		{
			FftAnalyzer analyzer = new FftAnalyzer();
			ExamHost host = OpenOnExam(analyzer);
			// A 1 s selection: the run takes a whole epoch (2 s) from its start.
			host.Selections = "256,512;";
			// The window is activated, which sets the results folder.
			typeof(Form).GetMethod("OnActivated", Private).Invoke(FormOf(analyzer), new object[] {EventArgs.Empty});
			Assert.Equal(1, analyzer.SetAction("Run FFT,WholeExam"));

			Assert.Equal("256,768;", host.Selections);
			CalcResult result = Result(analyzer);
			Assert.Equal(new string[] {"F3", "C3"}, Names(result));
			foreach (DataChannel channel in result.DataBuffer.DataChannels)
			{
				Assert.Equal(513, channel.DataArray.Length);
				Assert.InRange(PeakHz(channel), 9.9, 10.1);
				// 20 uV gives 200 uV^2, less what averaging over 1/60 s takes off at 10 Hz.
				Assert.InRange(((float[])channel.DataArray)[Peak((float[])channel.DataArray)], 170, 200);
			}
			Assert.StartsWith("Power Spectrum - Patient - ", result.Title);
			Assert.Equal("Fmin: 0.0586 Hz", analyzer.RunToolbar.StatusBar.Panels[analyzer.RunToolbar.StatusBar.Panels.Count - 1].Text);

			CalculatorsContainer container = FormOf(analyzer).CalculatorsContainer;
			Assert.Same(result.DataBuffer, container.DataGraph.Buffer);
			Assert.Equal(result.Title, container.DataGraph.Title);
			Assert.Equal(result.Title, container.Controls.OfType<ListView>().Single().Items[0].Text);
			Assert.Equal(512, FormOf(analyzer).EegControl.EegBuffer.DataChannels[2].Count);

			string[] lines = File.ReadAllLines(Path.Combine(m_folder, "FftAnalysis", "FFT_20260101_080001.txt"));
			Assert.Equal(result.Title, lines[0]);
			Assert.Equal("Frequency(Hz)\tF3\tC3", lines[1]);
			float[] column = new float[lines.Length - 2];
			for (int i = 0; i < column.Length; i++)
				column[i] = float.Parse(lines[i + 2].Split('\t')[2], CultureInfo.InvariantCulture);
			Assert.InRange(double.Parse(lines[Peak(column) + 2].Split('\t')[0], CultureInfo.InvariantCulture), 9.9, 10.1);
		}

		[Fact]
		public void F10WithNoSelectionTakesAnEpochAtThePositionAndSelectsIt()
		{
			FftAnalyzer analyzer = new FftAnalyzer();
			ExamHost host = OpenOnExam(analyzer);
			// A step before any run has no range: it selects nothing and keeps the epoch length.
			int epochLengthSec = analyzer.FftSettings.EpochLengthSec;
			Assert.Equal(1, analyzer.ProcessHotKey("F9"));
			Assert.Equal("", host.Selections);
			Assert.Equal(epochLengthSec, analyzer.FftSettings.EpochLengthSec);
			host.Position = 512;
			Assert.Equal(1, analyzer.ProcessHotKey("F10"));
			Assert.Equal("512,1024;", host.Selections);
			Assert.Equal(RunAnalyzerState.IDLE, analyzer.RunAnalyzerState);
			Assert.InRange(PeakHz(Result(analyzer).DataBuffer.DataChannels[0]), 9.9, 10.1);
			Assert.Equal(new DateTime(2026, 1, 1, 8, 0, 2), Result(analyzer).DateTime);
		}

		[Fact]
		public void WithNoChannelCheckedEveryChannelGetsItsOwnSpectrum()
		{
			FftAnalyzer analyzer = new FftAnalyzer();
			ExamHost host = OpenOnExam(analyzer, false, false, false);
			// A second fed while nothing is selected is refused; the run below still builds its result.
			Assert.Equal(0, analyzer.FeedData(3 * 256, new float[3 * 256], 0, 0));
			host.Selections = "0,512;";
			analyzer.StartPlayClick();
			CalcResult result = Result(analyzer);
			Assert.Equal(new string[] {"Fp1", "F3", "C3"}, Names(result));
			Assert.InRange(PeakHz(result.DataBuffer.DataChannels[0]), 3.9, 4.1);
			Assert.InRange(PeakHz(result.DataBuffer.DataChannels[2]), 9.9, 10.1);
		}

		/// <summary>
		/// A matrix of one selected 256 Hz channel, fed the signal for the given seconds.
		/// </summary>
		private static CsaDataMatrix Matrix(int points, int seconds, float rangeHz, double feedSeconds, Func<double, double> signal)
		{
			ExamTechInfo techInfo = new ExamTechInfo();
			techInfo.sampleRate = 256;
			DataChannelInfo channelInfo = new DataChannelInfo("Cz", 256, typeof(float));
			channelInfo.Selected = true;
			CsaDataMatrix matrix = new CsaDataMatrix("EEGdata", "sec", seconds, new DataChannelInfo[] {channelInfo}, techInfo, points, seconds, rangeHz, true);
			float[] data = new float[(int)(feedSeconds * 256)];
			for (int s = 0; s < data.Length; s++)
				data[s] = (float)signal(s / 256.0);
			matrix.AddData(data, data.Length);
			return matrix;
		}

		[Fact]
		public void AnEpochIsExtractedWholeAndALongOneKeepsItsNewestPoints()
		{
			// 4 s epoch, 64 points at 2 * 16 Hz span its last 2 s: 4 Hz, then 10 Hz.
			CsaDataMatrix matrix = Matrix(64, 4, 16, 4, t => Sine(20, t < 2 ? 4 : 10, t));
			Assert.Equal(4.0, matrix.GetNonReviewedDataAmountUnits());
			matrix.ExtractNextDataResample();
			Assert.Equal(0.0, matrix.GetNonReviewedDataAmountUnits());
			matrix.CalculatePowerSpectrum(true);
			float[] spectrum = matrix.GetRowData(0);
			Assert.Equal(10f, matrix.FreqSteps[Peak(spectrum)]);
			Assert.InRange(spectrum[Peak(spectrum)], 199, 201);
			Assert.InRange(spectrum[8], 0, 1);
		}

		[Fact]
		public void AveragingDampsWhatLiesAboveTheRangeWhereResamplingFoldsItIn()
		{
			// 50 Hz read at 2 * 30 Hz folds to 10 Hz.
			CsaDataMatrix resampled = Matrix(1024, 2, 30, 2, t => Sine(20, 50, t));
			resampled.ExtractNextDataResample();
			resampled.CalculatePowerSpectrum(true);
			CsaDataMatrix averaged = Matrix(1024, 2, 30, 2, t => Sine(20, 50, t));
			averaged.ExtractNextDataAverage();
			averaged.CalculatePowerSpectrum(true);
			int bin = Array.FindIndex(resampled.FreqSteps, f => Math.Abs(f - 10) < 0.03);
			Assert.Equal(bin, Peak(resampled.GetRowData(0)));
			Assert.InRange(resampled.GetRowData(0)[bin], 150, 201);
			Assert.InRange(averaged.GetRowData(0)[bin], 0, resampled.GetRowData(0)[bin] / 5);
		}

		[Fact]
		public void ZeroHzIsKeptOnlyWhenShown()
		{
			CsaDataMatrix shown = Matrix(1024, 2, 30, 2, t => 10 + Sine(20, 10, t));
			shown.ExtractNextDataAverage();
			shown.CalculatePowerSpectrum(false);
			CsaDataMatrix hidden = Matrix(1024, 2, 30, 2, t => 10 + Sine(20, 10, t));
			hidden.ExtractNextDataAverage();
			hidden.CalculatePowerSpectrum(true);
			Assert.InRange(shown.GetRowData(0)[0], 99, 101);
			Assert.Equal(0, hidden.GetRowData(0)[0], 3);
			Assert.InRange(hidden.GetRowData(0)[Peak(hidden.GetRowData(0))], 170, 200);
		}

		[Fact]
		public void SettingsAreSavedAndLoadedAndTheResultsGoBesideTheExamAtFirst()
		{
			FftAnalyzer analyzer = new FftAnalyzer();
			OpenOnExam(analyzer);
			Assert.Equal(m_folder, analyzer.FftSettings.SaveResultsFolder);
			string path = Path.Combine(m_folder, "FftOptions.xml");
			analyzer.FftSettings.EpochLengthSec = 4;
			analyzer.FftSettings.AverageWhenResampling = false;
			analyzer.FftSettings.SaveResultsFolder = "";
			analyzer.SaveSettings(path);
			FftSettings loaded = analyzer.LoadSettings(path);
			Assert.Equal(4, loaded.EpochLengthSec);
			Assert.False(loaded.AverageWhenResampling);
			Assert.Equal(m_folder, loaded.SaveResultsFolder);

			// The setup page with the epoch length left at auto: a min frequency of 0.1 Hz takes 10 s.
			using (FftOptions options = new FftOptions(analyzer))
			{
				((ComboBox)BehindTrial.Get(options, "comboBoxEpochLength")).Text = "auto";
				((ComboBox)BehindTrial.Get(options, "comboBoxMinFreq")).Text = 0.1f.ToString();
				options.Apply();
			}
			Assert.Equal(10, analyzer.FftSettings.EpochLengthSec);
		}

		[Fact]
		public void ALeftClickSwapsTheHelpAndTheEegView()
		{
			FftAnalyzer analyzer = new FftAnalyzer();
			OpenOnExam(analyzer);
			Control help = (Control)BehindTrial.Get(FormOf(analyzer), "textBoxHelp");
			EegControl eeg = FormOf(analyzer).EegControl;
			MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", Private);
			mouseUp.Invoke(help, new object[] {new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)});
			Assert.True(eeg.Visible);
			Assert.False(help.Visible);
			mouseUp.Invoke(eeg, new object[] {new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)});
			Assert.True(eeg.Visible);
			mouseUp.Invoke(eeg, new object[] {new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)});
			Assert.True(help.Visible);
			Assert.False(eeg.Visible);
		}
	}
}
