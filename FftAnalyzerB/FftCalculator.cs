/*
 * Adapts an FFT analyzer to the Calculator framework. Incoming data epochs are appended to the
 * analyzer's CsaDataMatrix. DoCalculate extracts the next data window, computes a power spectrum
 * and copies each matrix row into the matching result channel, whose x-axis is labelled
 * "Frequency(Hz)". Feed calls report false while the matrix is null.
 */
using System;
using System.Collections.Generic;
using FenreLin.BData;

namespace FftAnalyzerB
{
    public class FftCalculator : Calculator
    {
        private FftAnalyzer m_FftAnalyzer;
        public FftCalculator(CalculatorsContainer calculatorsContainer, FftAnalyzer fftAnalyzer)
            : base("FFT", calculatorsContainer)
        {
            m_FftAnalyzer = fftAnalyzer;
        }
        public override void DoCalculate(CalcResult calcResultToFill)
        {
            // DoFft returns 1 on every path, so its result is ignored. When too little data has
            // arrived it computes nothing, and the copy below still runs on the matrix's current
            // rows.
            DoFft();
            List<DataChannel> csaDataChannelList = m_FftAnalyzer.CsaDataMatrix.DataChannels.GetAllSelected();
            for (int i = 0; i < csaDataChannelList.Count; i++)
            {
                // Row i of the matrix goes to channel i of the result. The copy length is the
                // destination array's length, so each row must be at least that long. The result
                // buffer needs at least as many channels as the matrix has selected.
                Array.Copy(m_FftAnalyzer.CsaDataMatrix.GetRowData(i), calcResultToFill.DataBuffer.DataChannels[i].DataArray, calcResultToFill.DataBuffer.DataChannels[i].DataArray.Length);
            }
        }
        /// <summary>
        /// Empty because all sizing and setup is handled by the analyzer.
        /// </summary>
        public override void Initialize(long sizeInScansIn, double sampleRateIn, DataChannelInfo[] channelInfosIn)
        {
        }
        public override void CreateResult(long sizeInScansOut, double sampleRateOut, DataChannelInfo[] channelInfosOut, DateTime dateTime, CalcResultDrawSettings drawSettings)
        {
            CurrentResult = new CalcResult(this, dateTime, "Frequency(Hz)", sizeInScansOut, sampleRateOut, channelInfosOut,drawSettings);
        }
        public override bool FeedData(object[] oneDataEpoch, long numberOfScans)
        {
            if (m_FftAnalyzer.CsaDataMatrix == null)
            {
                return false;
            }
            m_FftAnalyzer.CsaDataMatrix.AddData(oneDataEpoch, numberOfScans);
            return true;
        }
        public override bool FeedData(double[] oneDataEpoch, long numberOfScans)
        {
            if (m_FftAnalyzer.CsaDataMatrix == null)
            {
                return false;
            }
            m_FftAnalyzer.CsaDataMatrix.AddData(oneDataEpoch, numberOfScans);
            return true;
        }
        public override bool FeedData(float[] oneDataEpoch, long numberOfScans)
        {
            if (m_FftAnalyzer.CsaDataMatrix == null)
            {
                return false;
            }
            m_FftAnalyzer.CsaDataMatrix.AddData(oneDataEpoch, numberOfScans);
            return true;
        }
        public override void Setup()
        {
            m_FftAnalyzer.SetupClick();
        }
        private int DoFft()
        {
            // Nothing is extracted until the unreviewed data covers a full FFT window.
            if (m_FftAnalyzer.CsaDataMatrix.GetNonReviewedDataAmountUnits() < m_FftAnalyzer.CsaDataMatrix.NumberOfSecondsForFFT)
            {
                return 1;
            }
            m_FftAnalyzer.CurrentFftScan = m_FftAnalyzer.CurrentScan;
            if (m_FftAnalyzer.FftSettings.AverageWhenResampling)
            {
                m_FftAnalyzer.CsaDataMatrix.ExtractNextDataAverage();
            }
            else
            {
                m_FftAnalyzer.CsaDataMatrix.ExtractNextDataResample();
            }
            // The flag is the negation of Show0Hz, so it is true when the 0 Hz bin is hidden.
            m_FftAnalyzer.CsaDataMatrix.CalculatePowerSpectrum(!m_FftAnalyzer.FftSettings.Show0Hz);
            return 1;
        }

    }
}
