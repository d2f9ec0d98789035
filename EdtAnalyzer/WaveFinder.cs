/*
 * Splits one channel's sample stream into waves, each built from a left and a right half-wave, by
 * watching for swings larger than ThresholdUV. findAllNewWaves reads every unreviewed sample from
 * the channel and feeds it to the WaveParamCalculator. It switches between a settled mode
 * (m_inThreshold true) and an excursion mode: the settled mode tracks extremes inside a window
 * opened by startTimeout, and the excursion mode follows a swing once it has crossed the
 * threshold. When a right half-wave is finished, createNewWave turns the pair into a wave; the
 * calculator's start, middle and end points are offsets from the first scan seen. Tracking state
 * persists between FindNewWaves calls until Reset, so samples can arrive in chunks.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace EdtAnalyzer
{
    [ComVisible(false)]
    public class WaveFinder
    {
        /// <summary>
        /// Scan of the first sample processed; UNDEFINED_SCAN means no sample has been seen yet,
        /// and every point handed to the calculator is an offset from this scan.
        /// </summary>
        private ulong m_firstExamScan = HalfWave.UNDEFINED_SCAN;
        private ulong m_lastExamScan = HalfWave.UNDEFINED_SCAN;
        private ChannelEdt m_ChannelEdt;
        private ArrayList m_newWaves;
        /// <summary>
        /// Minimum swing, in sample units, that opens or closes a half-wave.
        /// </summary>
        private float m_thresholdUV = 20;
        /// <summary>
        /// Time the signal may stay inside the threshold before pending half-waves are flushed.
        /// </summary>
        private float m_thresholdMsec = 5;

        private WaveParamCalculator m_WaveParamCalculator;

        /// <summary>
        /// Start of the current window; elapsed time since this scan drives the ThresholdMsec
        /// flush.
        /// </summary>
        private ulong m_timeoutStart = HalfWave.UNDEFINED_SCAN;
        private float m_lastEegData;
        private Orientation m_orientation = Orientation.Undefined;
        private float m_timeoutStartValue;
        /// <summary>
        /// Last local minimum and maximum, recorded where the direction turns; new half-waves start
        /// at these points.
        /// </summary>
        private ulong m_lastMinPos = HalfWave.UNDEFINED_SCAN;
        private float m_lastMinValue;
        private ulong m_lastMaxPos = HalfWave.UNDEFINED_SCAN;
        private float m_lastMaxValue;
        /// <summary>
        /// Absolute extremes since the window start, against which threshold crossings are
        /// measured.
        /// </summary>
        private ulong m_absMinPos = HalfWave.UNDEFINED_SCAN;
        private float m_absMinValue;
        private ulong m_absMaxPos = HalfWave.UNDEFINED_SCAN;
        private float m_absMaxValue;
        /// <summary>
        /// True while the signal moves inside the window; false right after a crossing, while the
        /// excursion is followed sample by sample.
        /// </summary>
        private bool m_inThreshold = true;
        /// <summary>
        /// Pending half-waves: the left one opens a wave and the right one is its second half. A
        /// wave is emitted only when both exist.
        /// </summary>
        private HalfWave m_leftHW = null;
        private HalfWave m_rightHW = null;

        public ulong LastExamScan => m_lastExamScan;
        /// <summary>
        /// Cleared at the start of each FindNewWaves call, so it holds only the waves found in the
        /// latest call.
        /// </summary>
        public ArrayList NewWaves => m_newWaves;

        public float ThresholdUV
        {
            get { return m_thresholdUV; }
            set { m_thresholdUV = value; }
        }
        public float ThresholdMsec
        {
            get { return m_thresholdMsec; }
            set { m_thresholdMsec = value; }
        }
        public double DurationLine
        {
            set { m_WaveParamCalculator.DurationLine = value; }
        }
        public FenreLin.BData.DataChannelInfo ChannelInfo
        {
            get { return m_ChannelEdt.DataChannel.ChannelInfo; }
        }

        /// <summary>
        /// Excursion mode uses this to tell whether a sample continues the newest half-wave or
        /// reverses it.
        /// </summary>
        public Orientation LastHWOrientation
        {
            get
            {
                if(m_rightHW != null)
                {
                    return m_rightHW.Orientation;
                }
                else if (m_leftHW != null)
                {
                    return m_leftHW.Orientation;
                }
                else
                {
                    return Orientation.Undefined;
                }
            }
        }   

        public WaveFinder(ChannelEdt channelEdt)
        {
            m_ChannelEdt = channelEdt;
            m_WaveParamCalculator = new WaveParamCalculator(4000);
            m_newWaves = new ArrayList(100);
        }
        /// <summary>
        /// Any exception stops processing and yields false. NewWaves keeps the waves added before
        /// the failure, and samples already consumed stay reviewed.
        /// </summary>
        public bool FindNewWaves()
        {
            m_newWaves.Clear();
            try
            {
                findAllNewWaves();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Collapses the timeout start and every local and absolute extreme onto one sample, so
        /// later crossings are measured from this point.
        /// </summary>
        private void startTimeout(ulong eegDataExamScan, float eegData)
        {
            m_timeoutStart = eegDataExamScan;
            m_timeoutStartValue = eegData;
            m_lastMinPos = eegDataExamScan;
            m_lastMinValue = eegData;
            m_lastMaxPos = eegDataExamScan;
            m_lastMaxValue = eegData;
            m_absMinPos = eegDataExamScan;
            m_absMinValue = eegData;
            m_absMaxPos = eegDataExamScan;
            m_absMaxValue = eegData;
        }
        /// <summary>
        /// Gives one comparison both directions: with Down (-1), last 10 and new 8, -8 &gt; -10
        /// holds, so the fall continues. Undefined gives 0 &gt; 0, which is always false.
        /// </summary>
        private static int OrientationToInt(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Up:
                    return 1;
                case Orientation.Down:
                    return -1;
                default:
                    return 0;
            }
        }
        private void createNewWave()
        {
            Wave newWave = new Wave(m_ChannelEdt.DataChannel.ChannelInfo, m_leftHW, m_rightHW);
            double amp = 0;
            double halfWidth = 0;
            double durationLine = 0;
            if(m_WaveParamCalculator.CalcWaveParams(out amp, out halfWidth, out durationLine))
            {
                newWave.SetParams(amp, halfWidth, durationLine);
                m_newWaves.Add(newWave);
            }
        }
        /// <summary>
        /// Equal consecutive values give Undefined, which the settled mode retries on later
        /// samples.
        /// </summary>
        private void SetOrientation(float eegData)
        {
            if (eegData < m_lastEegData)
            {
                m_orientation = Orientation.Down;
            }
            else if (eegData > m_lastEegData)
            {
                m_orientation = Orientation.Up;
            }
            else
            {
                m_orientation = Orientation.Undefined;
            }

        }
        private void findAllNewWaves()
        {
            FenreLin.BData.DataChannel dataChannel = m_ChannelEdt.DataChannel;
            FenreLin.BData.DataBufferT analysisBuffer = ((EdtFilter)m_ChannelEdt.EdtAnalyzer.ExamComponent.Analyzer.Filter).BufferIn;

            while (dataChannel.GetNonReviewedDataAmountUnits() != 0)
            {
                object obj = dataChannel.GetDataForReview(0);
                // The scan is read before the review pointer moves by one, so the value and the
                // scan belong to the same sample.
                ulong eegDataExamScan = (ulong)analysisBuffer.ExamScanToBeReviewed(dataChannel.Index);
                dataChannel.IncreaseReviewPointer(1);
                float eegData = (float)obj;
                m_WaveParamCalculator.AddData(eegData);

                // First sample ever, or the first after Reset: it only seeds the window and the
                // previous-sample values.
                if (m_firstExamScan == HalfWave.UNDEFINED_SCAN)
                {
                    startTimeout(eegDataExamScan, eegData);
                    m_lastExamScan = eegDataExamScan;
                    m_lastEegData = eegData;
                    m_inThreshold = true;
                    m_firstExamScan = eegDataExamScan;
                    continue;
                }

                // Excursion mode: follow the swing while it keeps the newest half-wave's
                // direction.
                if (!m_inThreshold)
                {
                    int orientation = OrientationToInt(LastHWOrientation);
                    // Still moving the same way, so the window is dragged along and its extremes
                    // stay on the newest sample.
                    if (orientation * eegData > orientation * m_lastEegData)
                    {
                        startTimeout(eegDataExamScan, eegData);
                        m_lastExamScan = eegDataExamScan;
                        m_lastEegData = eegData;
                        continue;
                    }
                    else if (eegData - m_lastEegData > m_thresholdUV)
                    {
                        if (m_leftHW != null && m_rightHW != null)
                        {
                            m_rightHW.Complete(m_lastExamScan, m_lastEegData, m_absMinPos, m_absMinValue);
                            m_WaveParamCalculator.SetEndPnt(m_rightHW.EndScan - m_firstExamScan);
                            createNewWave();

                            // The finished right half becomes the left half of the next wave, so
                            // consecutive waves share a half-wave.
                            m_leftHW = m_rightHW;
                            m_WaveParamCalculator.SetStartPnt(m_leftHW.StartScan - m_firstExamScan);
                            m_rightHW = new HalfWave(m_leftHW.EndScan, m_leftHW.EndValue, Orientation.Up);
                            m_WaveParamCalculator.SetMiddlePnt(m_rightHW.StartScan - m_firstExamScan);
                        }
                        else if (m_leftHW != null)
                        {
                            if (!m_leftHW.Completed)
                            {
                                m_leftHW.Complete(m_lastExamScan, m_lastEegData, m_absMinPos, m_absMinValue);
                            }
                            m_WaveParamCalculator.SetEndPnt(m_leftHW.EndScan - m_firstExamScan);

                            m_rightHW = new HalfWave(m_leftHW.EndScan, m_leftHW.EndValue, Orientation.Up);
                            m_WaveParamCalculator.SetMiddlePnt(m_rightHW.StartScan - m_firstExamScan);
                        }
                        startTimeout(eegDataExamScan, eegData);
                        m_lastExamScan = eegDataExamScan;
                        m_lastEegData = eegData;

                        continue;
                    }
                    else if (m_lastEegData - eegData > m_thresholdUV)
                    {
                        if(m_leftHW != null && m_rightHW != null)
                        {
                            m_rightHW.Complete(m_lastExamScan, m_lastEegData, m_absMaxPos, m_absMaxValue);
                            m_WaveParamCalculator.SetEndPnt(m_rightHW.EndScan - m_firstExamScan);
                            createNewWave();

                            m_leftHW = m_rightHW;
                            m_WaveParamCalculator.SetStartPnt(m_leftHW.StartScan - m_firstExamScan);
                            m_rightHW = new HalfWave(m_leftHW.EndScan, m_leftHW.EndValue, Orientation.Down);
                            m_WaveParamCalculator.SetMiddlePnt(m_rightHW.StartScan - m_firstExamScan);
                        }
                        else if(m_leftHW != null)
                        {
                            if (!m_leftHW.Completed)
                            {
                                m_leftHW.Complete(m_lastExamScan, m_lastEegData, m_absMaxPos, m_absMaxValue);
                            }
                            m_WaveParamCalculator.SetEndPnt(m_leftHW.EndScan - m_firstExamScan);

                            m_rightHW = new HalfWave(m_leftHW.EndScan, m_leftHW.EndValue, Orientation.Down);
                            m_WaveParamCalculator.SetMiddlePnt(m_rightHW.StartScan - m_firstExamScan);
                        }
                        startTimeout(eegDataExamScan, eegData);
                        m_lastExamScan = eegDataExamScan;
                        m_lastEegData = eegData;

                        continue;
                    }
                    else
                    {
                        // Neither continuing nor reversing sharply, so the finder returns to
                        // settled mode with this step's direction. The sample still passes through
                        // the threshold checks below.
                        m_inThreshold = true;
                        SetOrientation(eegData);
                    }
                }
                else if (m_orientation == Orientation.Undefined)
                {
                    SetOrientation(eegData);
                }

                // A rise more than ThresholdUV above the window's lowest sample, e.g. minimum 100,
                // threshold 20, sample 125: 25 > 20, so the Up side is built.
                if(eegData - m_absMinValue > m_thresholdUV)
                {
                    m_inThreshold = false;

                    // No half-wave yet: open an Up one at the last local minimum, where the rise
                    // began.
                    if (m_leftHW == null)
                    {
                        m_leftHW = new HalfWave(m_lastMinPos, m_lastMinValue, Orientation.Up);
                        m_WaveParamCalculator.SetStartPnt(m_leftHW.StartScan - m_firstExamScan);
                    }
                    else if(m_rightHW == null)
                    {
                        // A falling left half ends at the last local minimum and an Up right half
                        // starts there. A rising left half leaves the state unchanged.
                        if (m_leftHW.Orientation == Orientation.Down)
                        {
                            if (!m_leftHW.Completed)
                            {
                                m_leftHW.Complete(m_lastMinPos, m_lastMinValue, m_absMinPos, m_absMinValue);
                            }
                            m_WaveParamCalculator.SetEndPnt(m_leftHW.EndScan - m_firstExamScan);

                            m_rightHW = new HalfWave(m_leftHW.EndScan, m_leftHW.EndValue, Orientation.Up);
                            m_WaveParamCalculator.SetMiddlePnt(m_rightHW.StartScan - m_firstExamScan);
                        }
                    }
                    else if (m_rightHW.Orientation == Orientation.Down)
                    {
                        // The falling right half ends at the window start, the pair is emitted as
                        // a wave, and a new Up half opens.
                        m_rightHW.Complete(m_timeoutStart, m_timeoutStartValue, m_absMinPos, m_absMinValue);
                        m_WaveParamCalculator.SetEndPnt(m_rightHW.EndScan - m_firstExamScan);
                        createNewWave();

                        m_leftHW = m_rightHW;
                        m_WaveParamCalculator.SetStartPnt(m_leftHW.StartScan - m_firstExamScan);
                        m_rightHW = new HalfWave(m_leftHW.EndScan, m_leftHW.EndValue, Orientation.Up);
                        m_WaveParamCalculator.SetMiddlePnt(m_rightHW.StartScan - m_firstExamScan);
                    }
                    
                    // Restarting the window here measures the next crossing from this sample.
                    startTimeout(eegDataExamScan, eegData);
                }
                else if (m_absMaxValue - eegData > m_thresholdUV)
                {
                    m_inThreshold = false;

                    if (m_leftHW == null)
                    {
                        m_leftHW = new HalfWave(m_lastMaxPos, m_lastMaxValue, Orientation.Down);
                        m_WaveParamCalculator.SetStartPnt(m_leftHW.StartScan - m_firstExamScan);
                    }
                    else if (m_rightHW == null)
                    {
                        if (m_leftHW.Orientation == Orientation.Up)
                        {
                            if (!m_leftHW.Completed)
                            {
                                m_leftHW.Complete(m_lastMaxPos, m_lastMaxValue, m_absMaxPos, m_absMaxValue);
                            }
                            m_WaveParamCalculator.SetEndPnt(m_leftHW.EndScan - m_firstExamScan);

                            m_rightHW = new HalfWave(m_leftHW.EndScan, m_leftHW.EndValue, Orientation.Down);
                            m_WaveParamCalculator.SetMiddlePnt(m_rightHW.StartScan - m_firstExamScan);
                        }
                    }
                    else if (m_rightHW.Orientation == Orientation.Up)
                    {
                        m_rightHW.Complete(m_timeoutStart, m_timeoutStartValue, m_absMaxPos, m_absMaxValue);
                        m_WaveParamCalculator.SetEndPnt(m_rightHW.EndScan - m_firstExamScan);
                        createNewWave();

                        m_leftHW = m_rightHW;
                        m_WaveParamCalculator.SetStartPnt(m_leftHW.StartScan - m_firstExamScan);
                        m_rightHW = new HalfWave(m_leftHW.EndScan, m_leftHW.EndValue, Orientation.Down);
                        m_WaveParamCalculator.SetMiddlePnt(m_rightHW.StartScan - m_firstExamScan);
                    }

                    startTimeout(eegDataExamScan, eegData);
                }
                else if(m_timeoutStart != HalfWave.UNDEFINED_SCAN)
                {
                    // Quiet period, e.g. at 250 samples per second, 2 scans give 2 * 1000 / 250 =
                    // 8 ms, above the default 5. A full pair is then flushed as a wave; a lone
                    // left half is dropped.
                    if(m_thresholdMsec < (eegDataExamScan - m_timeoutStart) * 1000ul / dataChannel.SampleRate)
                    {
                        if(m_leftHW != null && m_rightHW != null)
                        {
                            if (m_rightHW.Orientation == Orientation.Up)
                            {
                                m_rightHW.Complete(m_timeoutStart, m_timeoutStartValue, m_absMaxPos, m_absMaxValue);
                            }
                            else if(m_rightHW.Orientation == Orientation.Down)
                            {
                                m_rightHW.Complete(m_timeoutStart, m_timeoutStartValue, m_absMinPos, m_absMinValue);
                            }
                            m_WaveParamCalculator.SetEndPnt(m_rightHW.EndScan - m_firstExamScan);
                            createNewWave();
                        }

                        m_rightHW = null;
                        m_leftHW = null;
                    }
                }

                // Only the settled mode updates absolute extremes and turning points.
                if (m_inThreshold)
                {
                    if (eegData < m_absMinValue)
                    {
                        m_absMinValue = eegData;
                        m_absMinPos = eegDataExamScan;
                    }
                    else if (eegData > m_absMaxValue)
                    {
                        m_absMaxValue = eegData;
                        m_absMaxPos = eegDataExamScan;
                    }
                    // A turn from Down to Up makes the previous sample a local minimum, and a turn
                    // from Up to Down makes it a local maximum.
                    if (m_orientation == Orientation.Down && eegData > m_lastEegData)
                    {
                        m_lastMinValue = m_lastEegData;
                        m_lastMinPos = m_lastExamScan;
                        m_orientation = Orientation.Up;
                    }
                    else if (m_orientation == Orientation.Up && eegData < m_lastEegData)
                    {
                        m_lastMaxValue = m_lastEegData;
                        m_lastMaxPos = m_lastExamScan;
                        m_orientation = Orientation.Down;
                    }
                    else if (m_orientation == Orientation.Undefined)
                    {
                        m_lastMinValue = eegData;
                        m_lastMinPos = eegDataExamScan;
                        m_lastMaxValue = eegData;
                        m_lastMaxPos = eegDataExamScan;
                        SetOrientation(eegData);
                    }
                }

                // Every path that does not continue early ends here; the early-continue branches
                // set these values themselves.
                m_lastExamScan = eegDataExamScan;
                m_lastEegData = eegData;
            }
        }
        /// <summary>
        /// With m_firstExamScan undefined again, the next sample reseeds the window before any
        /// half-wave can form.
        /// </summary>
        public void Reset()
        {
            m_newWaves.Clear();
            m_leftHW = null;
            m_rightHW = null;
            m_timeoutStart = HalfWave.UNDEFINED_SCAN;
            m_firstExamScan = HalfWave.UNDEFINED_SCAN;
            m_lastExamScan = HalfWave.UNDEFINED_SCAN;
            m_WaveParamCalculator.Reset();
        }
    }
}
