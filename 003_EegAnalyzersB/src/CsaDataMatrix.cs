// PLACEHOLDER (compile only): replaced by the FFT work.
using System;
using System.Drawing;
using System.Windows.Forms;
using FenreLin.BData;

namespace EegAnalyzersB
{
	public class CsaDataMatrix
	{
		public CsaDataMatrix(string name, string units, int bufferSec, DataChannelInfo[] channelInfos, ExamTechInfo examTechInfo,
			int numberOfPointsInFFT, int numberOfSecondsForFFT, float freqRangeHz, bool averageWhenResampling) { }
		public float[] FreqSteps = new float[0];
		public float FreqRangeHz = 1;
		public int NumberOfPointsInFFT = 1;
		public int NumberOfSecondsForFFT = 1;
		public DataChannels DataChannels = new DataChannels();
		public float[] GetRowData(int row) { return new float[0]; }
		public void AddData(object[] d, long n) { }
		public void AddData(double[] d, long n) { }
		public void AddData(float[] d, long n) { }
		public double GetNonReviewedDataAmountUnits() { return 0; }
		public void ExtractNextDataAverage() { }
		public void ExtractNextDataResample() { }
		public void CalculatePowerSpectrum(bool skipZeroHz) { }
	}

	public class EegControl : UserControl
	{
		public Color BackgroundColor;
		public DataBuffer EegBuffer;
		public Font EventsFont;
		public bool Grid200msec;
		public Color GridColor;
		public bool GridSec;
		public Font LabelsFont;
		public event MouseEventHandler LeftButtonUp;
		public void DrawEeg() { }
		public void Reset(DataBuffer buffer) { }
	}

	public static class EegMath
	{
		public static void PowerSpectrum(float[] data) { }
	}
}
