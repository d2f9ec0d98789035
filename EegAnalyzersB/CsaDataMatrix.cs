using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FenreLin.BData;

namespace EegAnalyzersB
{
	/// <summary>
	/// Buffers the EEG of all exam channels and turns the next epoch of each selected channel into
	/// a power spectrum: the epoch is brought to the rate 2*FreqRangeHz, so that the spectrum runs
	/// from 0 to FreqRangeHz, and fills a row of NumberOfPointsInFFT points (a power of two), with
	/// zeros after it when it has fewer points, or with its newest points when it has more.
	/// Row i of the matrix is selected channel i; when no channel is selected, all are.
	/// </summary>
	[ComVisible(false)]
	public class CsaDataMatrix
	{
		private DataBuffer m_buffer;
		private List<DataChannel> m_selected;
		private float[][] m_rows;
		private float[] m_freqSteps;
		private float m_freqRangeHz;
		private int m_numberOfPointsInFFT;
		private double m_numberOfSecondsForFFT;
		private int m_pointsInEpoch;
		private int m_pointsInRow;

		/// <summary>
		/// A setting of 0 is worked out: the range is half the exam's sample rate, the epoch is the
		/// time the FFT's points span at 2*range (1 s when the points are 0 too), the points are
		/// the smallest power of two that holds the epoch, and the buffer holds one epoch. The resampling
		/// mode is the caller's choice of ExtractNextDataAverage or ExtractNextDataResample.
		/// </summary>
		public CsaDataMatrix(string name, string units, int bufferSec, DataChannelInfo[] channelInfos, ExamTechInfo examTechInfo,
			int numberOfPointsInFFT, int numberOfSecondsForFFT, float freqRangeHz, bool averageWhenResampling)
		{
			m_freqRangeHz = freqRangeHz > 0 ? freqRangeHz : examTechInfo.sampleRate / 2;
			m_numberOfSecondsForFFT = numberOfSecondsForFFT > 0 ? numberOfSecondsForFFT
				: numberOfPointsInFFT > 0 ? numberOfPointsInFFT / (2.0 * m_freqRangeHz) : 1;
			m_pointsInEpoch = (int)Math.Round(2 * m_freqRangeHz * m_numberOfSecondsForFFT);
			m_numberOfPointsInFFT = numberOfPointsInFFT > 0 ? numberOfPointsInFFT : 1;
			while (numberOfPointsInFFT <= 0 && m_numberOfPointsInFFT < m_pointsInEpoch)
				m_numberOfPointsInFFT *= 2;
			m_pointsInRow = Math.Min(m_pointsInEpoch, m_numberOfPointsInFFT);

			bool noneSelected = Array.TrueForAll(channelInfos, delegate(DataChannelInfo ci) { return !ci.Selected; });
			double bufferSizeSec = bufferSec > 0 ? bufferSec : m_numberOfSecondsForFFT;
			m_buffer = new DataBuffer(bufferSizeSec);
			for (int i = 0; i < channelInfos.Length; i++)
			{
				if (noneSelected)
					channelInfos[i].Selected = true;
				long size = (long)Math.Ceiling(bufferSizeSec * channelInfos[i].SampleRate);
				m_buffer.AddDataChannel(new DataChannel(size, i, channelInfos[i]));
			}
			m_selected = m_buffer.DataChannels.GetAllSelected();
			m_rows = new float[m_selected.Count][];
			for (int i = 0; i < m_rows.Length; i++)
				m_rows[i] = new float[m_numberOfPointsInFFT];
			m_freqSteps = new float[m_numberOfPointsInFFT / 2 + 1];
			for (int k = 0; k < m_freqSteps.Length; k++)
				m_freqSteps[k] = 2 * m_freqRangeHz * k / m_numberOfPointsInFFT;
		}

		public DataChannels DataChannels { get { return m_buffer.DataChannels; } }

		/// <summary>
		/// The frequency of each spectrum bin, 0 .. FreqRangeHz.
		/// </summary>
		public float[] FreqSteps { get { return m_freqSteps; } }
		public float FreqRangeHz { get { return m_freqRangeHz; } }
		public int NumberOfPointsInFFT { get { return m_numberOfPointsInFFT; } }
		public double NumberOfSecondsForFFT { get { return m_numberOfSecondsForFFT; } }

		/// <summary>
		/// Row i: the last extracted epoch of selected channel i, or its spectrum once calculated.
		/// </summary>
		public float[] GetRowData(int selectedRow)
		{
			return m_rows[selectedRow];
		}

		/// <summary>
		/// Takes nScans scans interleaved over all exam channels.
		/// </summary>
		public void AddData(object[] d, long nScans)
		{
			m_buffer.AddData(d, (int)nScans);
		}

		public void AddData(double[] d, long nScans)
		{
			m_buffer.AddData(d, (int)nScans);
		}

		public void AddData(float[] d, long nScans)
		{
			m_buffer.AddData(d, (int)nScans);
		}

		/// <summary>
		/// Seconds (the matrix's units, "sec") of data added and not yet extracted.
		/// </summary>
		public double GetNonReviewedDataAmountUnits()
		{
			DataChannel channel = m_buffer.DataChannels[0];
			return channel.GetNonReviewedDataAmountUnits() / channel.SampleRate;
		}

		/// <summary>
		/// Each point is the mean of the samples of its 1/(2*FreqRangeHz) s, so what lies above the
		/// range is damped rather than folded into it.
		/// </summary>
		public void ExtractNextDataAverage()
		{
			ExtractNextData(true);
		}

		/// <summary>
		/// Each point is read off the samples at its time (linear interpolation), with no averaging.
		/// </summary>
		public void ExtractNextDataResample()
		{
			ExtractNextData(false);
		}

		private void ExtractNextData(bool average)
		{
			int first = m_pointsInEpoch - m_pointsInRow;
			for (int i = 0; i < m_selected.Count; i++)
			{
				DataChannel dc = m_selected[i];
				int samples = (int)Math.Round(m_numberOfSecondsForFFT * dc.SampleRate);
				double step = dc.SampleRate / (2 * m_freqRangeHz);
				float[] row = m_rows[i];
				Array.Clear(row, 0, row.Length);
				for (int j = 0; j < m_pointsInRow; j++)
				{
					double x = (first + j) * step;
					int from = Math.Min((int)x, samples - 1);
					double value;
					if (average)
					{
						int to = Math.Max(from + 1, Math.Min((int)((first + j + 1) * step), samples));
						value = 0;
						for (int s = from; s < to; s++)
							value += Convert.ToDouble(dc.GetDataForReview(s));
						value /= to - from;
					}
					else
					{
						double frac = Math.Min(x - from, 1);
						value = Convert.ToDouble(dc.GetDataForReview(from));
						if (frac > 0 && from + 1 < samples)
							value += frac * (Convert.ToDouble(dc.GetDataForReview(from + 1)) - value);
					}
					row[j] = (float)(value * dc.ChannelInfo.UnitsPerBit);
				}
				dc.IncreaseReviewPointer((long)samples);
			}
		}

		/// <summary>
		/// Turns each row into its power spectrum, scaled so that a sine of amplitude A shows A*A/2
		/// however many zeros follow the data. skipZeroHz takes the mean off the data first, so the
		/// 0 Hz bin is 0.
		/// </summary>
		public void CalculatePowerSpectrum(bool skipZeroHz)
		{
			double scale = Math.Pow((double)m_numberOfPointsInFFT / m_pointsInRow, 2);
			foreach (float[] row in m_rows)
			{
				if (skipZeroHz)
				{
					double mean = 0;
					for (int j = 0; j < m_pointsInRow; j++)
						mean += row[j];
					mean /= m_pointsInRow;
					for (int j = 0; j < m_pointsInRow; j++)
						row[j] -= (float)mean;
				}
				EegMath.PowerSpectrum(row);
				for (int k = 0; k < row.Length; k++)
					row[k] = (float)(row[k] * scale);
			}
		}
	}
}
