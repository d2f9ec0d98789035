using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EegAnalyzersB;
using ExamCombiner;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Exam Combiner's jobs, behind its trial check: the form is built and never shown, so its
	/// Load (which holds the check) does not run.
	/// </summary>
	public class ExamCombinerTests : IDisposable
	{
		private string m_root;

		public ExamCombinerTests()
		{
			m_root = Path.Combine(Path.GetTempPath(), "combiner" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_root);
		}

		public void Dispose()
		{
			Directory.Delete(m_root, true);
		}

		/// <summary>
		/// Writes slice sliceName (data, header with one video event, video file) into folder; its
		/// third line (the first scan) holds the given value.
		/// </summary>
		private static void WriteSlice(string folder, string sliceName, string header, string format, string start, int value)
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, sliceName), "256\nFp1 C3\n" + value + " 0\n");
			File.WriteAllText(Path.Combine(folder, header), "FileFormat = " + format + "\nStart = " + start + "\nMpegEvent = " + sliceName + ".mpg, 1.5\n");
			File.WriteAllText(Path.Combine(folder, sliceName + ".mpg"), "");
		}

		private static void WritePiece(string folder, string format, string start, int value, string auxName)
		{
			WriteSlice(folder, "Patient.eeg", "Patient.bni", format, start, value);
			WriteSlice(folder, "Patient.001", "Patient.001.bni", format, start, value + 1);
			File.WriteAllText(Path.Combine(folder, auxName), "notes");
		}

		private static string[] Names(string folder)
		{
			string[] names = Array.ConvertAll(Directory.GetFileSystemEntries(folder), Path.GetFileName);
			Array.Sort(names, StringComparer.Ordinal);
			return names;
		}

		private static object Call(ExamCombinerForm form, string method, params object[] args)
		{
			return typeof(ExamCombinerForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
		}

		private static T Field<T>(ExamCombinerForm form, string name)
		{
			return (T)typeof(ExamCombinerForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		/// <summary>
		/// Types the root path and presses Enter, as a user does, then checks the root and the named
		/// piece folders in the tree.
		/// </summary>
		private static ExamCombinerForm OpenRoot(string root, params string[] pieces)
		{
			ExamCombinerForm form = new ExamCombinerForm();
			Field<TextBox>(form, "textBoxExamRootFolderPath").Text = root;
			Call(form, "textBoxExamRootFolderPath_KeyDown", form, new KeyEventArgs(Keys.Enter));
			TreeNode rootNode = Field<TreeView>(form, "fileSystemTreeView").Nodes[0];
			rootNode.Checked = true;
			foreach (TreeNode node in rootNode.Nodes)
				node.Checked = Array.IndexOf(pieces, node.Text) >= 0;
			return form;
		}

		/// <summary>
		/// Clicks Combine and closes each message box it shows; returns their texts.
		/// </summary>
		private static List<string> ClickCombine(ExamCombinerForm form)
		{
			return ModalDialogs.Answer(delegate { Call(form, "buttonCombine_Click", form, EventArgs.Empty); }, DialogResult.Cancel);
		}

		[Fact]
		public void ProgramStartedAsItsUsersDoClosesAtTrialCheck()
		{
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExamCombiner.exe") + "\"");
			start.UseShellExecute = false;
			Process program = Process.Start(start);
			bool ended = program.WaitForExit(60000);
			if (!ended)
				program.Kill();

			Assert.True(ended);
			Assert.Equal(0, program.ExitCode);
		}

		[Fact]
		public void CombineMovesPiecesIntoRootInStartOrderAndCorrectsVideoEvents()
		{
			// Folder A was recorded after folder B, so B keeps its names and A's slices follow.
			WritePiece(Path.Combine(m_root, "A"), "BNI-1", "2005-03-01 10:00:00", 20, "Patient.log");
			WritePiece(Path.Combine(m_root, "B"), "BNI-1", "2005-03-01 09:00:00", 10, "Patient.txt");
			ExamCombinerForm form = OpenRoot(m_root, "A", "B");

			Assert.StartsWith("4 exam slices combined successfully", Assert.Single(ClickCombine(form)));
			string[] expected = { "A", "B", "Patient.001", "Patient.001.bni", "Patient.001.mpg", "Patient.002", "Patient.002.bni", "Patient.002.mpg",
				"Patient.003", "Patient.003.bni", "Patient.003.mpg", "Patient.bni", "Patient.eeg", "Patient.eeg.mpg", "Patient.log", "Patient.txt" };
			Assert.Equal(expected, Names(m_root));
			Assert.Empty(Names(Path.Combine(m_root, "A")));
			Assert.Empty(Names(Path.Combine(m_root, "B")));

			// Slices in recording order: B's two, then A's two.
			string[] slices = { "Patient.eeg", "Patient.001", "Patient.002", "Patient.003" };
			int[] values = { 10, 11, 20, 21 };
			for (int i = 0; i < slices.Length; i++)
				Assert.Equal(values[i] + " 0", File.ReadAllLines(Path.Combine(m_root, slices[i]))[2]);
			Exception exception = null;
			EegDataInfo info = EegDataInfo.GetEegDataInfoFromExamFile(Path.Combine(m_root, "Patient.eeg"), ref exception);
			Assert.Equal(slices, info.GetAllSliceNames());

			// Moved headers name the renamed videos; the kept piece's headers are untouched.
			Assert.Equal("MpegEvent = Patient.002.mpg, 1.5", File.ReadAllLines(Path.Combine(m_root, "Patient.002.bni"))[2]);
			Assert.Equal("MpegEvent = Patient.003.mpg, 1.5", File.ReadAllLines(Path.Combine(m_root, "Patient.003.bni"))[2]);
			Assert.Equal("MpegEvent = Patient.001.mpg, 1.5", File.ReadAllLines(Path.Combine(m_root, "Patient.001.bni"))[2]);
			info = EegDataInfo.GetEegDataInfoFromExamFile(Path.Combine(m_root, "Patient.002.bni"), ref exception);
			Assert.Equal(new DateTime(2005, 3, 1, 10, 0, 0), info.BeginDateTime);

			// Combine with no root path does nothing, and says so.
			Field<TextBox>(form, "textBoxExamRootFolderPath").Text = "";
			Assert.StartsWith("0 exam slices", ClickCombine(form)[0]);
		}

		[Fact]
		public void CombineRefusesFolderWithNoExamThenStopsAtTuffPiece()
		{
			// Tree order: N (no exam: reported, skipped), T (TUFF: refused, scan stops), Z (never read).
			Directory.CreateDirectory(Path.Combine(m_root, "N"));
			WritePiece(Path.Combine(m_root, "T"), "TUFF", "2005-03-01 09:00:00", 10, "Patient.txt");
			WritePiece(Path.Combine(m_root, "Z"), "BNI-1", "2005-03-01 10:00:00", 20, "Patient.log");
			ExamCombinerForm form = OpenRoot(m_root, "N", "T", "Z");

			List<string> messages = ClickCombine(form);

			Assert.Equal(3, messages.Count);
			Assert.EndsWith("has no supported EEG exams", messages[0]);
			Assert.Equal("Grass Telefactor format is not supported in this trial version", messages[1]);
			Assert.StartsWith("0 exam slices", messages[2]);
			Assert.Equal(new[] { "N", "T", "Z" }, Names(m_root));
		}

		[Fact]
		public void SliceWithUnreadableRateIsRefusedWithItsError()
		{
			string folder = Path.Combine(m_root, "P");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "Patient.eeg"), "fast\nFp1\n");

			ExamPiece piece = new ExamPiece(folder);

			Assert.IsType<FormatException>(piece.exception);
			Assert.Equal(0, piece.NumberOfSlices);
		}
	}
}
