// Stand-in for the maker's FenreLin.BData library (not available): the result writer.
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace FenreLin.BData
{
	/// <summary>
	/// What a writer records about its data: start, rate, channels and the time column mode.
	/// </summary>
	public class DataFormatInfo
	{
		public enum IncludeTimeWithEachScanMode
		{
			TimeNever
		}

		public IncludeTimeWithEachScanMode IncludeTimeWithEachScan;
		public DateTime StartDateTime;
		public double SampleRate;
		public string[] ChannelNames = new string[0];
		public string[] Units = new string[0];
	}

	/// <summary>
	/// Writes a processor's output channels as text, one scan per line, to "name.extension" in the
	/// folder it is opened on. The format info goes beside it with the writer's own extension.
	/// </summary>
	public class DataWriter
	{
		private string m_Name;
		private string m_Extension;
		private string m_Folder = "";
		private StreamWriter m_DataFile = null;
		private DataFormatInfo m_DataFormatInfo = new DataFormatInfo();
		protected Exception m_Exception = null;

		public DataWriter(string name, string extension)
		{
			m_Name = name;
			m_Extension = extension;
		}

		public Exception Exception { get { return m_Exception; } }
		public bool Opened { get { return m_DataFile != null; } }
		public DataFormatInfo DataFormatInfo { get { return m_DataFormatInfo; } }

		/// <summary>
		/// Takes the clock and channels of the data it will be fed.
		/// </summary>
		public void SetFormat(DataClock clock, DataChannelInfo[] channelInfos)
		{
			m_DataFormatInfo.StartDateTime = clock.StartDateTime;
			m_DataFormatInfo.SampleRate = clock.MasterSampleRate;
			m_DataFormatInfo.ChannelNames = new string[channelInfos.Length];
			m_DataFormatInfo.Units = new string[channelInfos.Length];
			for (int i = 0; i < channelInfos.Length; i++)
			{
				m_DataFormatInfo.ChannelNames[i] = channelInfos[i].Name;
				m_DataFormatInfo.Units[i] = channelInfos[i].Units;
			}
		}

		public bool Open(string path, string extension, FileMode mode)
		{
			try
			{
				Directory.CreateDirectory(path);
				m_Folder = path;
				m_DataFile = new StreamWriter(new FileStream(FilePath("." + extension), mode, FileAccess.Write));
			}
			catch (Exception e)
			{
				m_Exception = e;
				return false;
			}
			return WriteFormatInfo();
		}

		public void Close()
		{
			if (m_DataFile != null)
				m_DataFile.Close();
			m_DataFile = null;
		}

		public void WriteData(double[] data, int numberOfScans, DataClock clock)
		{
			if (m_DataFile == null)
				return;
			int nchan = data.Length / Math.Max(numberOfScans, 1);
			for (int scan = 0; scan < numberOfScans; scan++)
			{
				for (int i = 0; i < nchan; i++)
					m_DataFile.Write((i > 0 ? "\t" : "") + data[scan * nchan + i].ToString(CultureInfo.InvariantCulture));
				m_DataFile.WriteLine();
			}
			m_DataFile.Flush();
		}

		protected virtual bool WriteFormatInfo()
		{
			return WriteCustomInfoXml(m_DataFormatInfo, typeof(DataFormatInfo), new XmlAttributeOverrides(), m_Extension);
		}

		protected bool WriteCustomInfoXml(object o, Type type, XmlAttributeOverrides overrides, string extension)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(type, overrides);
				using (StreamWriter writer = new StreamWriter(FilePath(extension)))
					serializer.Serialize(writer, o);
			}
			catch (Exception e)
			{
				m_Exception = e;
				return false;
			}
			return true;
		}

		private string FilePath(string extension)
		{
			return Path.Combine(m_Folder, m_Name + extension);
		}
	}
}
