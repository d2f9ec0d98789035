/*
 * Describes one detected wave on a channel as two half-waves that meet at a peak, together with an
 * amplitude and rise and fall durations in samples set by SetParams, plus background values set
 * through properties. The getters turn durations into milliseconds using the channel's sample rate
 * and scale amplitudes by the channel's UnitsPerBit. The wave's scan is the left half-wave's end
 * peak, or the right half-wave's start when that peak is undefined. CreateEventXml serializes
 * these measures into a wave event whose orientation and line colour follow the left half-wave.
 * The copy constructor shares the source's half-wave objects.
 */
namespace EdtAnalyzer
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using FenreLin.BData;

	/// <summary>
    /// Data structure for EDT Analyzer
	/// </summary>
	[ComVisible (false)]
	public class Wave : IScan
	{
		#region channel
		/// <summary>
		/// 
		/// </summary>
		protected DataChannelInfo m_channel;
        /// <summary>
        /// 
        /// </summary>
        public double AbsAmp
        {
            get
            {
                // The sign of m_amp gives the wave's direction. This drops it.
                return Math.Abs(m_amp);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public double AbsAmpUv
        {
            get
            {
                // For example, an amplitude of 200 units at 0.1 units per bit gives 20.
                return AbsAmp * m_channel.UnitsPerBit;
            }
        }
        /// <summary>
        /// 
        /// </summary>
		public DataChannelInfo Channel		{ get { return m_channel; } }
        /// <summary>
        /// 
        /// </summary>
        public ulong WaveScan { 
            get { 
                // UNDEFINED_SCAN is uint.MaxValue widened to ulong, the same value a half-wave's
                // end peak holds until Complete sets it.
                if(m_leftHalfWave.EndPeakScan != HalfWave.UNDEFINED_SCAN) {
                    return m_leftHalfWave.EndPeakScan; 
                }
                else {
                    return m_rightHalfWave.StartScan; 
                }
            } 
        }
        /// <summary>
        /// 
        /// </summary>
        public double RiseTimeMsec
        {
            get
            {
                // m_leftDur is in samples and may be fractional. For example, 10 samples at 250 Hz
                // gives 40 ms.
                return m_leftDur / m_channel.SampleRate * 1000.0;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public double FallTimeMsec
        {
            get
            {
                return m_rightDur / m_channel.SampleRate * 1000.0;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public double DurationMsec
        {
            get
            {
                return RiseTimeMsec + FallTimeMsec;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                // Only the left half-wave decides the orientation. An Undefined left half gives
                // Undefined here.
                return m_leftHalfWave.Orientation;
            }
        }
		#endregion
        #region wave peak-to-background properties

        /// <summary>
        /// 
        /// </summary>
        public double PeakBgRatio
        {
            get
            {
                return m_peakBgRatio;
            }
            set
            {
                m_peakBgRatio = value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public double BgAmp
        {
            get
            {
                return this.m_bgAmp;
            }
            set
            {
                this.m_bgAmp = value;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public double BgAmpUv
        {
            get
            {
                return this.m_bgAmp * m_channel.UnitsPerBit;
            }
        }
        #endregion
		#region ctors
		/// <summary>
        /// construsts a wave from separate left and a right halves of it
		/// </summary>
		public Wave(DataChannelInfo channel, HalfWave leftHalfWave, HalfWave rightHalfWave)
		{
			m_channel = channel;
			// Both half-waves are kept as given, and amplitude and durations stay zero until
			// SetParams is called.
			m_leftHalfWave = leftHalfWave;
			m_rightHalfWave = rightHalfWave;
		}
        /// <summary>
        /// constructs clone
        /// </summary>
        public Wave(Wave wave)
        {
            m_channel = wave.Channel;
            // The copy shares these half-wave objects, so a later Complete on one is seen through
            // both waves.
            this.m_leftHalfWave = wave.m_leftHalfWave;
            this.m_rightHalfWave = wave.m_rightHalfWave;
            this.m_amp = wave.m_amp;
            this.m_bgAmp = wave.BgAmp;
            this.m_peakBgRatio = wave.PeakBgRatio;
            this.m_leftDur = wave.m_leftDur;
            this.m_rightDur = wave.m_rightDur;
        }
		#endregion

		#region wave parameters - channel, amp, left duration, right duration
		/// <summary>
		/// 
		/// </summary>
		protected HalfWave m_leftHalfWave;
		/// <summary>
		/// 
		/// </summary>
		protected HalfWave m_rightHalfWave;
        /// <summary>
        /// 
        /// </summary>
		protected double m_amp;
        /// <summary>
        /// Left and right durations are in samples, not milliseconds.
        /// </summary>
        protected double m_leftDur;
        protected double m_rightDur;
        protected double m_peakBgRatio;
        protected double m_bgAmp;
 
        /// <summary>
        /// 
        /// </summary>
        public void SetParams(double amp, double leftDur, double rightDur)
		{
			m_amp = amp;
            m_leftDur = leftDur;
			m_rightDur = rightDur;
		}
		#endregion

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public string CreateEventXml()
        {
            AnalEvent analEvent = new AnalEvent();
            analEvent.type = "Wave";
            analEvent.source = "Spike and Seizure Detector";

            analEvent.chName = m_channel.Name;
            analEvent.scan = Scan;
            analEvent.text = "Wave in channel: ";
            analEvent.text += analEvent.chName;

            analEvent.body.saveToRev = false;
            analEvent.body.whereToShow = WhereToShowEnum.Everywhere;

            // The "###.###" format prints 12.5 as "12.5" and 0.25 as ".25", and an exact zero
            // gives an empty string.
            analEvent.body.AddParam("Duration(msec)", this.DurationMsec.ToString("###.###"));
            analEvent.body.AddParam("WaveAmp(uV)", this.AbsAmpUv.ToString("###.###"));
            analEvent.body.AddParam("R.Time(msec)", this.RiseTimeMsec.ToString("###.###"));
            analEvent.body.AddParam("F.Time(msec)", this.FallTimeMsec.ToString("###.###"));

            // The background parameters are added only when a positive background amplitude has
            // been set.
            if (this.BgAmp > 0)
            {
                analEvent.body.AddParam("BgAmp", this.BgAmp.ToString("###.###"));
                analEvent.body.AddParam("PeakBgRatio", this.PeakBgRatio.ToString("###.###"));
            }
            // orientation
            if (this.Orientation == Orientation.Up)
            {
                analEvent.body.AddParam("Orient", "up");
                analEvent.body.orientation = "up";

                analEvent.body.draw.SetDrawLine(Color.Green, 1/*px*/, 10/*len*/);
            }
            else if (this.Orientation == Orientation.Down)
            {
                analEvent.body.AddParam("Orient", "down");
                analEvent.body.orientation = "down";

                analEvent.body.draw.SetDrawLine(Color.Red, 1/*px*/, 10/*len*/);
            }
            return analEvent.SerializeXml();
        }

        /// <summary>
        /// 
        /// </summary>
        public ulong Scan
        {
            get
            {
                // Same value as WaveScan. Event XML and any IScan consumer use this position.
                return WaveScan;
            }
        }
    }
}
