namespace EdtAnalyzer
{
	/// <summary>
	/// Summary description for WaveParamCalculator.
	/// </summary>
    [System.Runtime.InteropServices.ComVisible (false)]
	public class WaveParamCalculator
	{
		private double[] m_dataArray;

		/// <summary>
        /// The waveform (with Gain!) must be at least 3 points (the last one can be the same!!!)
		/// </summary>
		public WaveParamCalculator(int len)
		{
			m_dataArray = new double[len];
			Reset();
		}

		/// <summary>
        /// 
		/// </summary>
		public void Reset()
		{
			// Pointing every marker at the last slot means a freshly reset calculator fails the
			// equal-point checks until the Set calls run.
			m_startPnt = m_dataArray.Length - 1;
			m_middlePnt = m_dataArray.Length - 1;
			m_endPnt = m_dataArray.Length - 1;
			m_pnt = 0;
			m_overrun = false;
		}

        /// <summary>
        /// dataArray + pnt => COUNTER MUST BE DELAYED!!!
        /// </summary>
		public void AddData(double eegData)
		{
			// Overrun is raised when writing reaches the start point, since that sample would be
			// overwritten. The next CalcWaveParams call then fails once and clears the flag.
			if ( m_pnt == m_startPnt )
				m_overrun = true;
			m_dataArray [m_pnt ++] = eegData;
			m_pnt %= m_dataArray.Length;
		}
		#region start, middle, end points
		private int m_pnt;
		private bool m_overrun = false;

		/// <summary>
        /// end point within the buffer
		/// </summary>
		public void SetEndPnt (ulong endPnt)
		{
			// The modulo comes before the cast, so scans above int range still give an index in
			// the buffer.
			m_endPnt = (int)(endPnt % (ulong)m_dataArray.Length);
		}

		/// <summary>
        /// should be set prior to calling CalcWaveParams
		/// </summary>
		public void SetStartPnt (ulong startPnt)
		{
			m_startPnt = (int)(startPnt % (ulong)m_dataArray.Length);
		}

		/// <summary>
        /// middle point within the buffer
		/// </summary>
		public void SetMiddlePnt (ulong middlePnt)
		{
			m_middlePnt = (int)(middlePnt % (ulong)m_dataArray.Length);
		}

		private int m_startPnt;
		private int m_middlePnt;
		private int m_endPnt;
		#endregion

		#region wave processing - CalcWaveParams
        /// <summary>
        /// 
        /// </summary>
        public double DurationLine
        {
            set
            {
                // The value is given in percent and stored as a fraction. The default of 0.9
                // corresponds to 90.
                this.m_durationLineLevel = value / 100.0;
            }
        }
        double m_durationLineLevel = 0.9;

		/// <summary>
        /// must be invoked after all the SetXxx calls
		/// </summary>
		public bool CalcWaveParams (out double amp, out double leftDist, out double rightDist)
		{
			amp = 0.0;
			leftDist = 0.0;
			rightDist = 0.0;
			if (m_overrun)
			{
				m_overrun = false;
				return false;
			}
			double startVal = m_dataArray [m_startPnt];
			double middleVal = m_dataArray [m_middlePnt];
			double endVal = m_dataArray [m_endPnt];

			// do some checks
			if (m_startPnt == m_middlePnt || m_middlePnt == m_endPnt)
				return false;
			if (startVal == middleVal || middleVal == endVal)
				return false;
			// A monotonic run of three points has no peak in the middle, so it is rejected.
			if (startVal > middleVal && middleVal > endVal)
				return false;
			if (startVal < middleVal && middleVal < endVal)
				return false;
            // determine sign - wave orientation
            int sign = startVal < middleVal ? 1 : (startVal > middleVal ? -1 : 0);
            if (sign == 0) {
                // if the start and the middle have the same value => determine sign by two last pts
                sign = middleVal < endVal ? 1 : (middleVal > endVal ? -1 : 0);
            }

            if (sign == 0) {
                return false;  // bad wave - all points are the same
            }

			// level changes to baseline if s_p_p is max
			double localEnd = sign*(endVal-startVal)>0 ? endVal : startVal;
			// the line normal to the amp of the wave part
			double durationLine = sign*(middleVal - m_durationLineLevel*(middleVal - localEnd));
			amp = (middleVal - localEnd);
			int pnt;
			// the right duration - still pnts is needed
			if (m_middlePnt != m_endPnt)
			{
                int foundPnt = -1;
				int pos = (m_middlePnt + 1) % m_dataArray.Length;
				int end = (m_endPnt + 1) % m_dataArray.Length;
				// The scan walks forward, wrapping around the ring buffer, to the first sample at
				// or below the line.
				for (pnt = pos; pnt != end; pnt = (pnt + 1) % m_dataArray.Length)
				{
					if (sign * m_dataArray [pnt] <= durationLine)
						break;
				}
				if (pnt == end) // if not found => set the middle pnt to the end one
                {
                    foundPnt = m_endPnt;
                }
                else
                {
                    foundPnt = pnt;
                }
                int topPnt = (foundPnt - 1 + m_dataArray.Length) % m_dataArray.Length;
                int bottomPnt = foundPnt;
                double topVal = sign * m_dataArray[topPnt];
                double bottomVal = sign * m_dataArray[bottomPnt];
				// The whole-sample distance is counted to the sample just before the crossing,
				// then a linear interpolation adds the fraction. For example, if the values are 30
				// then 5 and the line is 10, the fraction is (10-30)/(5-30) = 0.8.
				rightDist = (topPnt - m_middlePnt + m_dataArray.Length) % m_dataArray.Length;
                if (bottomVal != topVal)
				    rightDist += (durationLine - topVal) / (bottomVal - topVal);
			}
			// the left duration
			if (m_startPnt != m_middlePnt)
			{
                int foundPnt = -1;
				int pos = (m_middlePnt - 1 + m_dataArray.Length) % m_dataArray.Length;
				int end = (m_startPnt - 1 + m_dataArray.Length) % m_dataArray.Length;
				for (pnt = pos; pnt != end; pnt = (pnt - 1 + m_dataArray.Length) % m_dataArray.Length)
				{
					if (sign * m_dataArray [pnt] <= durationLine)
						break;
                }
                if (pnt == end) // if not found => set the middle pnt to the start one
                {
                    foundPnt = m_startPnt;
                }
                else
                {
                    foundPnt = pnt;
                }
                int bottomPnt = foundPnt;
                int topPnt = (bottomPnt + 1) % m_dataArray.Length;
                double topVal = sign * m_dataArray[topPnt];
                double bottomVal = sign * m_dataArray[bottomPnt];
				// This mirrors the right side by walking backward. The fraction is subtracted
				// because the interpolation runs from the sample after the crossing toward the
				// peak.
				leftDist = (m_middlePnt - bottomPnt + m_dataArray.Length) % m_dataArray.Length;
                if (leftDist != 0.0 && topVal != bottomVal)
				    leftDist -= (durationLine - bottomVal) / (topVal - bottomVal);
			}
			return true;
		}
		#endregion
	}

}
