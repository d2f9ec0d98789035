using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace EegAnalyzersB
{
	/// <summary>
	/// One channel of the exam as the host describes it.
	/// </summary>
	[ComVisible(false)]
	public class Channel
	{
		public string name = "";
		public double sampleRate;
		public double uvPerBit = 1.0;
	}

	/// <summary>
	/// The exam's technical information that the host sends as XML: file, rate, channels and
	/// which channels are selected.
	/// </summary>
	[ComVisible(false)]
	public class ExamTechInfo
	{
		public string fileName = "";
		public float sampleRate;
		public int epochsPerSecond = 1;
		public int Nchan;
		public DateTime BeginDateTime;
		public Channel[] channels = new Channel[0];
		public bool[] chChecked = new bool[0];

		/// <summary>
		/// Returns null when the XML is not an ExamTechInfo.
		/// </summary>
		public static ExamTechInfo DeserializeXml(string xml)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ExamTechInfo));
				return (ExamTechInfo)serializer.Deserialize(new StringReader(xml));
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}
	}
}
