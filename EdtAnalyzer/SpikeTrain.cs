using System;
using System.Runtime.InteropServices;

namespace EdtAnalyzer
{
	/// <summary>
	/// Данный класс является частным случаем класса Train
	/// </summary>
	[ComVisible(false)]
	public class SpikeTrain : Train
	{
		// Средняя разница межспайковых интервалов
		private double	m_interSpikeVariance;		
		public double	InterSpikeVariance
		{
			get	{ return m_interSpikeVariance; }
		}

		/// <summary>
		/// SpikeTrain constructor
		/// </summary>
		public SpikeTrain(uint trainLengthScan,	uint chugLengthScan, uint trainParamHistorySize)
			: base(trainLengthScan, chugLengthScan,	trainParamHistorySize)
		{
		}

		/// <summary>
		/// Рассчитывает среднюю разницу межспайковых интервалов и её станд. отклонение
		/// </summary>
		public override void CalculateParams()
		{
			double avgInterSpikeInterval = CalcInterSpikeInterval_Avg();
			double stdDev = CalcInterSpikeInterval_StdDev(avgInterSpikeInterval);
			// Coefficient of variation in percent: mean absolute deviation of intervals over the
			// mean interval, times 100. Spikes at scans 0, 100, 300 give avg 150, deviations 50
			// and 50, so 33.3%. With fewer than two spikes the average is 0 and the result is -1.
			m_interSpikeVariance = (avgInterSpikeInterval > 0) ? (stdDev/avgInterSpikeInterval)*100 : -1;
		}

		/// <summary>
		/// Рассчитывает средний межспайковый интервал
		/// </summary>
		private double CalcInterSpikeInterval_Avg()
		{
			if (ObjectTrain.Count < 2)
				return 0;

			// вычисляем
			double	totalInterSpikeInterval = ((Spike)ObjectTrain[ObjectTrain.Count-1]).Scan - ((Spike)ObjectTrain[0]).Scan;
			// Only the first and last scans matter, so this equals the mean of consecutive
			// intervals: spikes at 10, 40, 100 give 90/2 = 45.
			return	totalInterSpikeInterval / (ObjectTrain.Count-1);
		}
		
		/// <summary>
		/// Рассчитывает станд. отклонение межспайкового интервала
		/// </summary>
		private double CalcInterSpikeInterval_StdDev(double avg)
		{
			// With two spikes the single interval always equals the average, so the deviation is 0
			// anyway.
			if (ObjectTrain.Count < 3)
				return 0;

			// вычисляем межсп. интервалы и их отклонения от среднего
			// суммируем модули отклонений
			double	resStdDev = 0;
			for (int i = 1; i < ObjectTrain.Count; i++)
			{
				// Assumes spikes are stored in ascending scan order; the subtraction is done on
				// UInt64 before conversion, so a reversed pair would wrap to a huge positive
				// value.
				double	interSpikeInterval = ((Spike)ObjectTrain[i]).Scan - ((Spike)ObjectTrain[i-1]).Scan;
				double	diff = interSpikeInterval - avg;
				// Absolute deviation, not squared, so this is a mean absolute deviation rather
				// than a true standard deviation.
				resStdDev += Math.Abs(diff);
			}

			// вычисляем среднее от суммы разниц
			return	resStdDev / (ObjectTrain.Count-1);
		}
	}
}
