using System.Runtime.InteropServices;
using FenreLin.BData;

namespace EegAnalyzersB
{
	[ComVisible(false)]
	public class EegMatrix
	{
		protected int m_nrow;
		protected int m_ncol;
		protected int[] m_movingAvg;
		protected float[] m_timeSteps;

		protected double m_extractStepSec;
		public double ExtractStepSec
		{
			get { return m_extractStepSec; }
			set { m_extractStepSec = value; }
		}
		public int NumberOfColumns
		{
			get { return m_ncol; }
		}
		public int NumberOfRows
		{
			get { return m_nrow; }
		}

		protected DataBuffer	m_eegBuffer = null;
		protected float[][]		m_eegData = null;

		public EegMatrix(DataBuffer eegBuffer)
		{
			m_eegBuffer = eegBuffer;
		}

		public float GetData(int row, int col)
		{
			return m_eegData[row][col];
		}
		public int SetSize(int nchan, int npoints)
		{
			// Without a buffer no storage is allocated and 0 is returned.
			if (m_eegBuffer == null) return 0;
			m_nrow = nchan;
			m_ncol = npoints;
			m_eegData = new float[m_nrow][];
			for (int i=0;i<m_nrow; i++)
				m_eegData[i] = new float[m_ncol];

			m_movingAvg = new int[m_nrow];
			m_timeSteps = new float[m_nrow];
			return 1;
		}
		public int ExtractNextEeg()
		{
			for (int i=0;i<m_nrow; i++) 
			{
				DataChannel dc = m_eegBuffer.DataChannels[i];
				double yfactor = dc.ChannelInfo.UnitsPerBit;
				// Window start sits one extract step past the review pointer, then backs up
				// m_ncol*m_movingAvg samples; e.g. 250 Hz, 0.5 s step, 100 columns, average 2
				// gives start = review + 125 - 200.
				long start = dc.ReviewPointer + (int)(dc.SampleRate * m_extractStepSec) - m_ncol * m_movingAvg[i];
				// GetData takes an offset relative to the acquisition pointer, so the absolute
				// index is converted here.
				start -= dc.AcqPointer;
				for (int j=0; j<m_ncol; j++) 
				{
					float point = 0.0f;
					for (int k=0; k<m_movingAvg[i]; k++) 
					{
						point += (float)dc.GetData(start);
						start++;
					}

					// A zero moving-average width divides zero by zero, so every column becomes
					// NaN.
					m_eegData[i][j] = (float)(point / m_movingAvg[i] * yfactor);
				}
			}
			// Review pointers advance only after all rows are read, so every channel uses the same
			// window.
			foreach(DataChannel dc in m_eegBuffer.Channels)
				dc.IncreaseReviewPointer(m_extractStepSec);
			return 1;
		}
		public int CalculatePowerSpectrum()
		{
			foreach (float[] eeg in m_eegData)
				EegMath.PowerSpectrum(eeg);
			return 1;
		}
	}
}
