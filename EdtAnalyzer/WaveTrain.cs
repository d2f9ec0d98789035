/*
 * Defines the wave-specific train types. WaveTrainParam is a snapshot of a train's wave count,
 * summed amplitude and duration, finder thresholds and onset, and WaveBackground holds an
 * amplitude and a duration. WaveTrain derives from Train and writes snapshots of its collected
 * waves into the inherited parameter history, where WaveThreshold reads the newest one.
 */
using System.Runtime.InteropServices;

namespace EdtAnalyzer
{
    [ComVisible(false)]
    public class WaveTrainParam
    {
        private WaveTrain m_waveTrain;

        /// <summary>
        /// Sums, not means; readers divide by m_numberOfWaves and must treat zero as no data.
        /// </summary>
        public int m_numberOfWaves;
        public double m_ampSum;
        public double m_durSum;
        public double m_thresholdUV;
        public double m_thresholdMsec;
        public double m_onset;
        public WaveTrainParam(WaveTrain waveTrain)
        {
            m_waveTrain = waveTrain;
        }
    }

    [ComVisible(false)]
    public class WaveBackground
    {
        private double m_amp;
        private double m_dur;
        private bool m_custom;

        public double Amplitude { get => m_amp; set => m_amp = value; }
        public double Duration { get => m_dur; set => m_dur = value; }
        public bool Custom { get => m_custom; set => m_custom = value; }

        public WaveBackground() { }
    }

    [ComVisible(false)]
    public class WaveTrain : Train
    {
        private WaveFinder m_waveFinder;
        public WaveFinder WaveFinder { get => m_waveFinder; set => m_waveFinder = value; }
        public WaveTrain(uint trainLengthScan, uint chugLengthScan, uint trainParamHistorySize)
            : base(trainLengthScan, chugLengthScan, trainParamHistorySize) { }
        /// <summary>
        /// WaveFinder must be set, because the finder's current thresholds are copied into each
        /// snapshot. An empty train yields a count and sums of zero.
        /// </summary>
        public override void CalculateParams()
        {
            WaveTrainParam waveTrainParam = new WaveTrainParam(this);
            waveTrainParam.m_numberOfWaves = m_objectTrain.Count;
            waveTrainParam.m_ampSum = 0;
            waveTrainParam.m_durSum = 0;
            foreach (Wave wave in m_objectTrain)
            {
                waveTrainParam.m_ampSum += wave.AbsAmp;
                waveTrainParam.m_durSum += wave.DurationMsec;
            }
            waveTrainParam.m_thresholdUV = m_waveFinder.ThresholdUV;
            waveTrainParam.m_thresholdMsec = m_waveFinder.ThresholdMsec;
            waveTrainParam.m_onset = TrainOnsetScan;
            AddParamToHistory(waveTrainParam);
        }
        /// <summary>
        /// Returns the most recently added wave, so the train must not be empty.
        /// </summary>
        public Wave GetNextReadyWave()
        {
            return (Wave)m_objectTrain[m_objectTrain.Count - 1];
        }

        /// <summary>
        /// Returns null until the history holds exactly m_trainParamHistorySize items, so indexed
        /// access works only on a full history.
        /// </summary>
        public WaveTrainParam GetParamsHistoryItem(int index)
        {
            if (m_trainParamHistory.Count != m_trainParamHistorySize)
            {
                return null;
            }
            else
            {
                return (WaveTrainParam)m_trainParamHistory[index];
            }
        }
        public WaveTrainParam GetFirstParamsHistoryItem()
        {
            if (m_trainParamHistory.Count == 0)
            {
                return null;
            }
            else
            {
                return (WaveTrainParam)m_trainParamHistory[0];
            }
        }
        /// <summary>
        /// Newest snapshot, or null before the first CalculateParams; WaveThreshold.Adjust reads
        /// this one.
        /// </summary>
        public WaveTrainParam GetLastParamsHistoryItem()
        {
            if (m_trainParamHistory.Count == 0)
            {
                return null;
            }
            else
            {
                return (WaveTrainParam)m_trainParamHistory[m_trainParamHistory.Count - 1];
            }
        }
    }
}
