using System;
using System.Collections.Generic;

namespace EdtAnalyzer
{
	/// <summary>
	/// Класс для хранения спайка и количества случаев его перекрытия на всех каналах
	/// </summary>	
	public class ScanDesc
	{
		// Скан спайка
		private	UInt64		m_scan;
		public	UInt64		Scan
		{
			get	{ return	m_scan; }
		}		
		
		// Количество случаев его перекрытия на всех каналах
		UInt64				m_count;
		public	UInt64		Count
		{
			get	{ return	m_count; }
			set	{ m_count = value; }
		}

		public ScanDesc(UInt64 scan, UInt64 count)
		{
			m_scan = scan;
			m_count = count;
		}

		public ulong RealCount
		{
			// Inverts the triangular number: Count = n(n+1)/2 gives n. Count 1 gives 1, 3 gives 2,
			// 6 gives 3; values in between round down.
			get { return (((ulong)(Math.Sqrt(8*Count + 1))-1)/2); }
		}

		public bool BelongsTo(List<ScanDesc> scanDescs, uint delta)
		{
			// True if any scan is within delta on either side; an empty list gives false.
			foreach (ScanDesc scanDesc in scanDescs)
				if (Math.Abs((long)(scanDesc.Scan - Scan)) <= delta)
					return true;
			
			return false;
		}
	}
}
