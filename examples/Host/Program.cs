using System;
using System.IO;
using EegAnalyzersB;

namespace Host
{
	/// <summary>
	/// Plays an exam text file into the analyzer named on the command line (edt or fft) and prints
	/// what the analyzer sends back.
	/// </summary>
	class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length != 2 || (args[0] != "edt" && args[0] != "fft"))
			{
				Console.WriteLine("usage: Host.exe edt|fft exam.txt");
				return 2;
			}
			EegAnalyzer analyzer = args[0] == "edt" ? (EegAnalyzer)new EdtAnalyzer.EdtAnalyzer() : new FftAnalyzerB.FftAnalyzer();
			ExamHost host = new ExamHost(analyzer, Exam.Load(args[1]));
			host.Log = Console.Out;
			if (analyzer.OpenAnalyzer(0, 0) == 0)
			{
				Console.WriteLine("OpenAnalyzer returned 0: " + analyzer.Name + " refused to open (trial check).");
				return 1;
			}
			analyzer.SetAction(args[0] == "edt" ? "Run Spike and Seizure detection,WholeExam" : "Run FFT,WholeExam");
			analyzer.CloseAnalyzer();
			Console.WriteLine(host.Events.Count + " event(s) detected.");
			return 0;
		}
	}
}
