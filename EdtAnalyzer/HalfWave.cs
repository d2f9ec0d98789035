namespace EdtAnalyzer
{
	using System.Runtime.InteropServices;

	/// <summary>
    /// The one part of wave which starts from part EndPoint to peakEndPoint. The second one - from
    /// peakEndPoint to EndPoint
	/// </summary>
	[ComVisible (false)]
	public class HalfWave
	{
		#region start/end points
		/// <summary>
		/// Every scan starts as UNDEFINED_SCAN, and the half-wave counts as Completed only once an
		/// end scan has been set.
		/// </summary>
		private ulong m_startScan = UNDEFINED_SCAN;
		private double m_startValue;
		private ulong m_endScan = UNDEFINED_SCAN;
		private double m_endValue;
		private ulong m_endPeakScan = UNDEFINED_SCAN;
		private double m_endPeakValue;

		/// <summary>
		/// 
		/// </summary>
		public ulong StartScan		{ get { return m_startScan; } }
		/// <summary>
		/// 
		/// </summary>
		public double StartValue	{ get { return m_startValue; } }
		/// <summary>
		/// 
		/// </summary>
		public ulong EndScan		{ get { return m_endScan; } }
		/// <summary>
		/// 
		/// </summary>
		public double EndValue		{ get { return m_endValue; } }
		/// <summary>
		/// 
		/// </summary>
		public ulong EndPeakScan	{ get { return m_endPeakScan; } }
		/// <summary>
		/// 
		/// </summary>
		public double EndPeakValue	{ get { return m_endPeakValue; } }
		/// <summary>
		/// 
		/// </summary>
		public bool Completed		{ get { return (m_endScan != UNDEFINED_SCAN); } }
		#endregion
		/// <summary>
		/// 
		/// </summary>
		/// <param name="startScan"></param>
		/// <param name="startValue"></param>
		/// <param name="orientation"></param>
		public HalfWave(ulong startScan, double startValue, Orientation orientation)
		{
			m_startScan = startScan;
			m_startValue = startValue;
			m_orientation = orientation;
		}
		/// <summary>
        /// Orientation is determined by startValue and endPeak. 
        /// 
        /// If EndValue > StartValue, Orientation.Up; else -> Orientation.Down
		/// </summary>
		public HalfWave(ulong startScan, double startValue,
			ulong endScan, double endValue)
		{
			m_startScan = startScan;
			m_startValue = startValue;
			m_endScan = endScan; m_endValue = endValue;
			// Equal start and end values give Orientation.Undefined. This constructor leaves the
			// end peak undefined.
			m_orientation = m_endValue > m_startValue ? Orientation.Up :
				(m_endValue < m_startValue ? Orientation.Down : Orientation.Undefined);
		}
		/// <summary>
		/// 
		/// </summary>
		/// <param name="endScan"></param>
		/// <param name="endValue"></param>
		/// <param name="endPeakScan"></param>
		/// <param name="endPeakValue"></param>
		public void Complete(ulong endScan, double endValue, ulong endPeakScan, double endPeakValue)
		{
			m_endScan = endScan; m_endValue = endValue;
			m_endPeakScan = endPeakScan; m_endPeakValue = endPeakValue;
			// Completing the half-wave re-derives its orientation from the new end value,
			// overriding the orientation given at construction.
			m_orientation = m_endValue > m_startValue ? Orientation.Up :
				(m_endValue < m_startValue ? Orientation.Down : Orientation.Undefined);
		}
		#region UNDEFINED_SCAN
		/// <summary>
        /// 
		/// </summary>
		public static uint UNDEFINED_SCAN = uint.MaxValue;

		#endregion
		#region orientation
		Orientation m_orientation;
		/// <summary>
        /// 
		/// </summary>
		public Orientation Orientation { get { return m_orientation; } }
		#endregion
	}

}
