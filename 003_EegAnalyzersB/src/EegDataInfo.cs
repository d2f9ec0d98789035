// PLACEHOLDER (compile only): replaced by the Exam Combiner work.
using System;

namespace EegAnalyzersB
{
	public class EegDataInfo
	{
		public string FileFormat = "";
		public DateTime BeginDateTime;
		public static EegDataInfo GetEegDataInfoFromExamFile(string path, ref Exception exception) { return null; }
		public string[] GetAllSliceNames() { return new string[0]; }
		public string[] GetAllExamAuxFileNames() { return new string[0]; }
		public Exception CorrectMpegFileEvents(string oldPath, string newName) { return null; }
		public int GetChannelIndexByName(string name) { return -1; }
		public double GetSampleRateForChannel(int index) { return 0; }
	}
}
