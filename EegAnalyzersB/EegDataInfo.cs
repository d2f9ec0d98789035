using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace EegAnalyzersB
{
	/// <summary>
	/// What an exam file tells about its exam. An exam folder holds the slices NAME.eeg, NAME.001,
	/// NAME.002 ..., each a plain text data file: first line the sample rate in Hz, second line the
	/// channel names (separated by spaces, tabs or commas), then one line of microvolt values per
	/// scan. Each slice has a header: NAME.bni for NAME.eeg, NAME.001.bni for NAME.001. Files named
	/// after a slice (NAME.eeg.mpg, NAME.001.mpg) are its video files. The other NAME.* files are
	/// the exam's auxiliary files.
	/// A header holds "key = value" lines:
	///   FileFormat = BNI-1
	///   Start = 2005-03-01 09:30:00
	///   MpegEvent = NAME.001.mpg, 12.5     (the video file, then its start in seconds)
	/// A slice with no header reads as format "BNI-1" with an unknown start (DateTime.MinValue).
	/// </summary>
	[ComVisible(false)]
	public class EegDataInfo
	{
		public string FileFormat = "BNI-1";
		public DateTime BeginDateTime = DateTime.MinValue;

		private string m_folder;
		private string m_examName;
		private string m_headerPath;
		private string[] m_headerLines;
		private string[] m_channelNames;
		private double m_sampleRate;

		/// <summary>
		/// path names a slice data file or a slice header. Returns null and sets exception when the
		/// slice cannot be read.
		/// </summary>
		public static EegDataInfo GetEegDataInfoFromExamFile(string path, ref Exception exception)
		{
			try
			{
				EegDataInfo info = new EegDataInfo();
				string dataPath = path;
				if (Path.GetExtension(path).ToLower() == ".bni")
				{
					dataPath = path.Substring(0, path.Length - 4);
					if (Path.GetExtension(dataPath) == "")
						dataPath += ".eeg";
				}
				info.m_folder = Path.GetDirectoryName(Path.GetFullPath(dataPath));
				info.m_examName = Path.GetFileNameWithoutExtension(dataPath);
				info.m_headerPath = Path.GetExtension(dataPath).ToLower() == ".eeg" ? Path.ChangeExtension(dataPath, ".bni") : dataPath + ".bni";

				using (StreamReader reader = new StreamReader(dataPath))
				{
					info.m_sampleRate = double.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
					info.m_channelNames = reader.ReadLine().Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
				}
				if (File.Exists(info.m_headerPath))
				{
					info.m_headerLines = File.ReadAllLines(info.m_headerPath);
					foreach (string line in info.m_headerLines)
					{
						string key, value;
						SplitLine(line, out key, out value);
						if (key == "FileFormat")
							info.FileFormat = value;
						else if (key == "Start")
							info.BeginDateTime = DateTime.Parse(value, CultureInfo.InvariantCulture);
					}
				}
				return info;
			}
			catch (Exception e)
			{
				exception = e;
				return null;
			}
		}

		/// <summary>
		/// -1 when the exam has no channel of that name.
		/// </summary>
		public int GetChannelIndexByName(string name)
		{
			return Array.IndexOf(m_channelNames, name);
		}

		/// <summary>
		/// Every channel of a slice shares the rate of its data file.
		/// </summary>
		public double GetSampleRateForChannel(int index)
		{
			return m_sampleRate;
		}

		/// <summary>
		/// The slice file names of the exam in order: NAME.eeg, then NAME.001, NAME.002 ... up to
		/// the first missing number.
		/// </summary>
		public string[] GetAllSliceNames()
		{
			List<string> names = new List<string>();
			names.Add(m_examName + ".eeg");
			for (int i = 1; File.Exists(Path.Combine(m_folder, m_examName + "." + i.ToString("000"))); i++)
				names.Add(m_examName + "." + i.ToString("000"));
			return names.ToArray();
		}

		/// <summary>
		/// The NAME.* file names of the folder that belong to no slice: neither a slice, its header
		/// nor a file named after a slice.
		/// </summary>
		public string[] GetAllExamAuxFileNames()
		{
			string[] sliceNames = GetAllSliceNames();
			List<string> names = new List<string>();
			foreach (string path in Directory.GetFiles(m_folder, m_examName + ".*"))
			{
				string name = Path.GetFileName(path);
				bool ofSlice = name == m_examName + ".bni";
				foreach (string sliceName in sliceNames)
					ofSlice |= name == sliceName || name.StartsWith(sliceName + ".");
				if (!ofSlice)
					names.Add(name);
			}
			return names.ToArray();
		}

		/// <summary>
		/// After a slice has been renamed from oldPath's name to newName, its header's video events
		/// that name the old slice's video files are rewritten to the new name: with "NAME.001" and
		/// "NAME.004", "NAME.001.mpg" becomes "NAME.004.mpg". Returns null on success.
		/// </summary>
		public Exception CorrectMpegFileEvents(string oldPath, string newName)
		{
			if (m_headerLines == null)
				return null;
			string oldName = Path.GetFileName(oldPath);
			try
			{
				for (int i = 0; i < m_headerLines.Length; i++)
				{
					string key, value;
					SplitLine(m_headerLines[i], out key, out value);
					string file = value.Split(',')[0].Trim();
					if (key == "MpegEvent" && (file == oldName || file.StartsWith(oldName + ".")))
						m_headerLines[i] = key + " = " + newName + value.Substring(oldName.Length);
				}
				File.WriteAllLines(m_headerPath, m_headerLines);
				return null;
			}
			catch (Exception e)
			{
				return e;
			}
		}

		/// <summary>
		/// Splits "key = value"; a line with no '=' gives an empty key.
		/// </summary>
		private static void SplitLine(string line, out string key, out string value)
		{
			int equals = line.IndexOf('=');
			key = equals < 0 ? "" : line.Substring(0, equals).Trim();
			value = line.Substring(equals + 1).Trim();
		}
	}
}
