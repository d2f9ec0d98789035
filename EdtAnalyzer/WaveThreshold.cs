/*
 * Holds a detection threshold that can follow a background wave train. Adjust sets it to a
 * percentage of the mean amplitude or mean duration in the train's latest parameter snapshot, then
 * clamps it to the given range.
 */
namespace EdtAnalyzer
{
	public class WaveThreshold
    {
        public enum ThresholdType
        {
            Vertical,
            Horizontal
        }
        /// <summary>
        /// Starts at the configured minimum until Adjust replaces it.
        /// </summary>
        private double m_threshold;
        private double m_thresholdMin;
        private double m_thresholdMax;
        private double m_percentOfAmp;
        private double m_numberOfSd;
        WaveTrain m_waveTrain;
        public double Threshold
        {
            get { return m_threshold; }
        }
        public WaveThreshold(WaveTrain waveTrain, ThresholdSettings thresholdSettings)
		{
			m_thresholdMin = thresholdSettings.min;
            m_thresholdMax = thresholdSettings.max;
            m_percentOfAmp = thresholdSettings.percentOfAmp;
            m_numberOfSd = thresholdSettings.numberOfSd;
            m_threshold = m_thresholdMin;
            m_waveTrain = waveTrain;
        }
        /// <summary>
        /// A zero percentage returns the current value unclamped. With no snapshot, or one with
        /// zero waves, the previous value is only clamped. Example: amplitude sum 500 over 10 waves
        /// with unitsPerBit 0.5 gives a mean of 25, and 80 percent of that gives 20.
        /// </summary>
        public double Adjust(ThresholdType type, WaveTrain bgWaveTrain, double unitsPerBit, double minVal, double maxVal)
        {
            if(m_percentOfAmp == 0)
            {
                return m_threshold;
            }
            WaveTrainParam waveTrainParam = bgWaveTrain.GetLastParamsHistoryItem();
            
            if(waveTrainParam != null && waveTrainParam.m_numberOfWaves != 0)
            {
                double mean;
                if (type == ThresholdType.Vertical)
                {
                    mean = waveTrainParam.m_ampSum / waveTrainParam.m_numberOfWaves * unitsPerBit;
                }
                else
                {
                    // Durations are used as stored; only amplitudes are scaled by unitsPerBit.
                    mean = waveTrainParam.m_durSum / waveTrainParam.m_numberOfWaves;
                }
                m_threshold = m_percentOfAmp * mean / 100;
            }
            
            if (m_threshold < minVal)
            {
                m_threshold = minVal;
            }
            if (m_threshold > maxVal)
            {
                m_threshold = maxVal;
            }
            return m_threshold;
        }
    }
}
