using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EdtAnalyzer
{
	/// <summary>
	/// Класс отвечает за построение спайка. 
	/// A Spike is a special type of wave so it is selected from a Wave list. Ok!    
	/// </summary>
	[ComVisible(false)]
	public class SpikeBuilder
	{
		// Настройки спайка для данного канала
		private SpikeSettings m_spikeSettings;

		// Основной массив волн
		private WaveTrain	m_mainWaveTrain;
		// Массив волн, используемый для рассчета фона
		private WaveTrain	m_bgWaveTrain;

		/// <summary>
		/// SpikeBuilder constructor
		/// </summary>
		public SpikeBuilder(SpikeSettings spikeSettings, WaveTrain mainWaveTrain, WaveTrain bgWaveTrain)
		{
			// Settings and both wave trains are held by reference, so later changes made through
			// ChannelEdt are seen here.
			m_spikeSettings = spikeSettings;
			m_mainWaveTrain = mainWaveTrain;
			m_bgWaveTrain = bgWaveTrain;			
		}

		/// <summary>
		/// Строит спайк по переданной волне
		/// </summary>
		public Spike MakeSpike(Wave wave)
		{
			// По ВОЛНЕ (проверяются условия, определяющие волну)
			// Если есть условие
			if (m_spikeSettings.riseTimeMsec.on)
				// Если условие не выполняется
				if (!m_spikeSettings.riseTimeMsec.Comply(wave.RiseTimeMsec))
					return null;

			// Если волна не принадлежит спайку (момент описания спада волны раньше
			// момента опознания ее фронта)
			if (m_spikeSettings.fallLongerRise)
				// Если условие не выполняется
				if (wave.FallTimeMsec < wave.RiseTimeMsec)
					return null;

			
			// По СПАЙКУ (проверяются условия, определяющие спайк)
			// Если есть условие
			if (m_spikeSettings.durationMsec.on)
				// Если условие не выполняется
				if (!m_spikeSettings.durationMsec.Comply(wave.DurationMsec))
					return null;

			// Если есть условие
			if (m_spikeSettings.peakAmpBgRatio.on)
				// Если условие не выполняется
				if (!m_spikeSettings.peakAmpBgRatio.Comply(wave.PeakBgRatio))
					return null;

			// Если у медработника появилось дополнительное условие для устанавливаемого спайка
			if(m_spikeSettings.slowerCondition.on)
			{
				// Counts come from the main wave train around the current ready wave, using the
				// windows set by SetReadyConditions in ChannelEdt.
				int wavesAfterReady = m_mainWaveTrain.GetWavesAfterReady();
				int wavesBeforeReady = m_mainWaveTrain.GetWavesBeforeReady();
				// The spike is rejected unless strictly fewer waves follow it than precede it;
				// equal counts, including zero and zero, also reject.
				if(wavesAfterReady >= wavesBeforeReady) return null;
			}

			// Если мы здесь, значит все условия выполнились - формируем спайк
			
			return new Spike(wave);
		}
	}
}
