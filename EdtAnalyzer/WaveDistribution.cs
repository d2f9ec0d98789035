using System;
using System.Collections.Generic;
using System.Linq;

namespace EdtAnalyzer
{
	public class WaveDistribution
	{
		// Channel name
		private	string				m_channelName = "";
		public string ChannelName
		{
			get	{ return m_channelName; }
		}

		// Scans распределения
		private	List<ScanDesc>		m_scans = new List<ScanDesc>();
		public List<ScanDesc>		Scans
		{
			get	{ return m_scans; }
		}

		public WaveDistribution(string channelName)
		{
			m_channelName = channelName;
		}

		public WaveDistribution(string channelName, List<ScanDesc> scans)
		{
			m_channelName = channelName;
			m_scans = scans; 
		}
		
		/// <summary>
		/// Adds scans list to the distribution
		/// </summary>
		/// <param name="matches">ScanDesc-ы, которыми дополняется распределение сцепления</param>
		/// <param name="delta">Значение дельта, в пределах которой происходит перекрытие</param>
		public void AddDistribution(List<ScanDesc> matches, uint delta, bool fillMatch)
		{
			// в каких-то значениях scan-ов распределения принимает участие данный match - сохраняем эти значения
			for (int matchIndex = 0; matchIndex < matches.Count; matchIndex++)
			{
				ScanDesc	matchDesc = matches[matchIndex];
				int			scansIndex = 0;
				for (; scansIndex < m_scans.Count; scansIndex++)
				{
					ScanDesc	scanDesc = m_scans[scansIndex];
					// The wrapped unsigned difference cast to long gives the signed gap.
					long	diffScans = (long)(scanDesc.Scan - matchDesc.Scan);
					// видимо это из-за ulong
					if (Math.Abs(diffScans) <= delta)
					{						
						if (fillMatch)
						{
							// With fillMatch the existing entry's pair count is raised and the
							// caller's match is swapped for it, so the second channel shares the
							// same object.
							scanDesc.Count++;

							matches[matchIndex] = scanDesc;
							break;
						}

						// Without fillMatch the entry is replaced by the match, which after the
						// fillMatch pass is already the shared, counted object.
						m_scans[scansIndex] = matchDesc;
						break;
					}
				}
				
				// если мы вышли из цикла не по break, а по "счетчику цикла" - надо 
				// добавить один элемент к распределению
				if (scansIndex == m_scans.Count)
				{
					if (fillMatch)
					{
						// A new scan starts at 2; RealCount(2) is 1.
						ScanDesc	newScan = new ScanDesc(matchDesc.Scan, 2);
						m_scans.Add(newScan);
						matches[matchIndex] = newScan;
					}
					else
					{
						// Increments a match not found in this channel; it may be shared with
						// another distribution.
						matchDesc.Count++;
						m_scans.Add(matchDesc);
					}
				}
			}
		}		
	}
}
