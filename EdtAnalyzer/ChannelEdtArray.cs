using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FenreLin.BData;
using System;

namespace EdtAnalyzer
{
	[ComVisible(false)]
	public class ChannelEdtArray : System.Collections.Generic.List<ChannelEdt>
	{
		// EdtAnalyzer-родитель ChannelEdtArray-а
		private	EdtAnalyzer				m_EdtAnalyzer;

		/// <summary>
		/// ChannelEdtArray constructor
		/// </summary>
		public ChannelEdtArray(EdtAnalyzer edtAnalyzer)
			: base(edtAnalyzer.ExamTechInfo.chChecked.Length)
		{
			m_EdtAnalyzer = edtAnalyzer;
			
			bool[]		chChecked		= m_EdtAnalyzer.ExamTechInfo.chChecked;
			// Capacity comes from the checked-channel count, but one ChannelEdt is created per
			// entry in DataChannels.
			int			chInfosLength	= m_EdtAnalyzer.Node.DataSource.ChannelInfos.Length;
			// создаем по объекту ChannelEdt на каждый используемый канал
			foreach (DataChannel dataChannel in edtAnalyzer.DataChannels)
					Add(new ChannelEdt(edtAnalyzer, dataChannel));			
		}
		
		/// <summary>
		/// Bg-wave-analysis
		/// --> вызывается по получению порции данных (обычно раз в 100-200 миллисекунд в зависимости от настроек)
		/// </summary>
		/// <returns>
		/// 0 - обработка еще не закончена,
		/// 1 - обработка порции данных завершена
		/// </returns>
		public int		DoBgCalculation()
		{
			// Обработка порции данных в каждом используемом канале
			foreach (ChannelEdt channelEdt in this)
			{
				// Stops at the first channel whose WaveFinder has no new data; later channels wait
				// for the next call.
				int		resOK = channelEdt.DoBgCalculation();
				// Обработка еще не закончена
				if (resOK == 0)
					return	0;
			}

			// Обработка порции данных была завершена успешно
			return	1;
		}

		/// <summary>
		/// Reset all WaveFinders in all the channels 
		/// </summary>		
		public void ResetWaveFinders()
		{
			// Обработка порции данных в каждом используемом канале
			foreach (ChannelEdt channelEdt in this)
			{				
				channelEdt.ResetWaveFinder();
			}
		}

		/// <summary>
		/// Wave-analysis
		/// --> вызывается по получению порции данных (обычно раз в 100-200 миллисекунд в зависимости от настроек)
		/// </summary>
		/// <returns>
		/// 0 - обработка еще не закончена,
		/// 1 - обработка порции данных завершена
		/// </returns>
		public int		DoSpikeDetection()
		{
			// Обработка порции данных в каждом используемом канале
			foreach (ChannelEdt channelEdt in this)
			{
				// Same early return as DoBgCalculation, so channels before the stopping one are
				// already updated for this portion.
				int		resOK = channelEdt.DoSpikeDetection();

				// Обработка еще не закончена
				if (resOK == 0)
					return	0;
			}

			// Обработка порции данных была завершена успешно
			return	1;
		}

		/// <summary>
		/// Identification of seizure activity
		/// 
		/// May be called by the Seizure Detection's GUI to provide "on-the-fly"
		/// functionality
		/// 
		/// Not made private and no private-related members outside this call are accessed!		
		/// </summary>
		/// <param name="numberOfSpikeMatches">Количество матчей, выше которого происходит определение припадка</param>
		/// <param name="matchingChannelsThreshold">
		/// Пороговый порог (в количестве сцепленных каналов) для фиксации спайка на 
		/// всех каналах, на которых он произошел
		/// </param>
		/// <param name="delta">Дельта - интервал сцепления (по скану между соответствующими спайками)</param>
		/// <param name="scanDescs">Массив найденных и используемых сканов между каналами</param>
		/// <returns>Массив WaveDistribution-ов - распределений сцепления по сканам</returns>
		public List<WaveDistribution>		DoSeizureDetection(UInt32 numberOfSpikeMatches,
			UInt32 matchingChannelsThreshold, UInt32 delta, out List<ScanDesc> scanDescs)
		{
			scanDescs = null;

			// поиск первого канала, в котором есть спайки
			int		firstChWithSpikes = -1;
			for (int c = 0; c < Count; c++)
				// если спайки есть
				if (this[c].SpikeTrain.ObjectTrain.Count > 0)
				{
					firstChWithSpikes = c;
					break;
				}
			
			// проверяем есть ли спайки вообще
			if(firstChWithSpikes == -1 || firstChWithSpikes == (Count - 1))
				return null;

			// возвращаемый array of WaveDistribution-s
			List<WaveDistribution>		waveDistributions = new List<WaveDistribution>();
			foreach (ChannelEdt channelEdt in this)
				waveDistributions.Add(new WaveDistribution(channelEdt.DataChannel.ChannelInfo.Name));


			// проход, ищем в каждом канале, начиная с того, который содержит спайки
			List<ScanDesc>	scanDescsMatching;
			// Each unordered channel pair is compared once. Channel ch1 fills the counts and ch2
			// copies the updated entries.
			for (int ch1 = firstChWithSpikes; ch1 < Count; ch1++)
			{
				ChannelEdt	chEdt1 = this[ch1];
				for (int ch2 = ch1 + 1; ch2 < Count; ch2++)
				{
					ChannelEdt		chEdt2 = this[ch2];
					// ищем сцепление как два матча scans[channel1 + channel2]
					scanDescsMatching = FindTwoChannelMatch(chEdt1.SpikeTrain.ObjectTrain,
						chEdt2.SpikeTrain.ObjectTrain, delta);

					// если необходимо добавляем scans в матче сканов массива waveDistributions[channelEdt.DataChannel.ChannelInfo.Name]
					if (scanDescsMatching!=null && scanDescsMatching.Count > 0)
					{
						// Order matters: the call with true updates matches in place with counted
						// entries, and the call with false then stores those same objects in ch2.
						waveDistributions[ch1].AddDistribution(scanDescsMatching, delta, true);
						waveDistributions[ch2].AddDistribution(scanDescsMatching, delta, false);
					}
				}
			}

			// Смотрим, какие ScanDesc в waveDistributions на канале пересекают порог matchingChannelsThreshold
			List<WaveDistribution>	waveDist = new List<WaveDistribution>();
			List<ScanDesc>			waveScanDescs = new List<ScanDesc>();
			// для каждого wave distribution в каждом канале - ищем Coupled scans
			foreach (WaveDistribution waveDistribution in waveDistributions)
			{
				// do not count empty distributions
				if (waveDistribution != null && waveDistribution.Scans.Count > 0)
				{
					List<ScanDesc>	scanCoupled = new List<ScanDesc>();
					foreach (ScanDesc scanDesc in waveDistribution.Scans)
						// if equal or above the wanted value
						if (scanDesc.RealCount >= matchingChannelsThreshold)
						{
							scanCoupled.Add(scanDesc);

							// if we're seeing this spike (by it's 'delta-belonging') for the first time
							if (!scanDesc.BelongsTo(waveScanDescs, delta))
								waveScanDescs.Add(scanDesc);
						}

					// if got something
					if (scanCoupled.Count > 0)
						waveDist.Add(new WaveDistribution(waveDistribution.ChannelName, scanCoupled));
				}
			}


			// Сравнить Coupled scans на всех каналах - если есть хотя бы NUM совпадений in both ScanDesc-s -
			// то возвращаем массив WaveDistribution
			scanDescs = waveScanDescs;
	
			// Strictly greater: with numberOfSpikeMatches 3, four distinct coupled scans are
			// needed. scanDescs is still filled when null is returned.
			if (waveScanDescs.Count > numberOfSpikeMatches)
		        return	waveDist;		

			// Если матчи не превысили порог - ничего не возвращаем
			return	null;
		}

		/// <summary>
		/// Sets MainWaveTrain & SpikeTrain's Scan onset if it hasn't been set yet
		/// </summary>
		/// <param name="onsetScan"></param>
		public void SetTrainsOnsetScanIfNotSet(UInt32 onsetScan)
		{
			EdtProfile	curProfile = m_EdtAnalyzer.EdtSettings.GetCurrentProfile();
			
			// Обработка порции данных в каждом используемом канале
			foreach (ChannelEdt channelEdt in this)
			{
				channelEdt.MainWaveTrain.SetTrainOnsetScanIfNotSet(onsetScan);
				channelEdt.BgWaveTrain.SetTrainOnsetScanIfNotSet(onsetScan);

				// Для фиксированного фона спайк-трэйн начинается сразу
				if (curProfile.m_bgSettings.bgMode == BackgroundModes.Custom) {
					channelEdt.SpikeTrain.SetTrainOnsetScanIfNotSet(onsetScan);
				}
				else {
					// Чтобы справляться с хвостом - этот спайк-трэйн не начинался с начала SZ-ассессмента
					channelEdt.SpikeTrain.SetTrainOnsetScanIfNotSet(onsetScan + (channelEdt.BgWaveTrain.LengthChugs * channelEdt.BgWaveTrain.ChugLengthScans));
				}
			}
		}

		/// <summary>
		/// Sets MainWaveTrain & SpikeTrain's Scan onset in any case
		/// It's called when the scrollbar on EEG-Viewer is moved by the user
		/// </summary>
		/// <param name="onsetScan"></param>
		public void SetTrainsOnsetScan(UInt32 onsetScan)
		{
			EdtProfile	curProfile = m_EdtAnalyzer.EdtSettings.GetCurrentProfile();
			
			// Обработка порции данных в каждом используемом канале
			foreach (ChannelEdt channelEdt in this) {
				channelEdt.MainWaveTrain.TrainOnsetScan = onsetScan;
				switch (curProfile.m_bgSettings.bgMode) {
					// Custom mode leaves the background train onset unchanged because its interval
					// is fixed.
					case BackgroundModes.Custom:
						channelEdt.SpikeTrain.TrainOnsetScan = onsetScan;
						break;
					case BackgroundModes.Moving:
					default:
						// Чтобы справляться с хвостом - этот спайк-трэйн не начинался с начала SZ-ассессмента
						channelEdt.SpikeTrain.TrainOnsetScan = onsetScan + (channelEdt.BgWaveTrain.LengthChugs * channelEdt.BgWaveTrain.ChugLengthScans);
						channelEdt.BgWaveTrain.TrainOnsetScan = onsetScan;
						break;
					case BackgroundModes.Startup:
						channelEdt.SpikeTrain.TrainOnsetScan = onsetScan + (channelEdt.BgWaveTrain.LengthChugs * channelEdt.BgWaveTrain.ChugLengthScans);
						channelEdt.BgWaveTrain.TrainOnsetScan = onsetScan;
						break;
				}
			}
		}

		/// <summary>
		/// Fins a match between two channel train lists (ArrayLists with Spike-s inside)
		/// </summary>
		/// <param name="ch1train">Train of the first channel</param>
		/// <param name="ch2train">Train of the second channel</param>
		/// <param name="delta">Значение дельта, в пределах которой происходит перекрытие</param>
		/// <returns>List of matching scans</returns>
		List<ScanDesc>	FindTwoChannelMatch(ArrayList ch1train, ArrayList ch2train, uint delta)
		{
			// out - матчи (list of synchronized waves - one per list)
			List<ScanDesc>	scanDescList = new List<ScanDesc>();
			
			// точка начала поиска перекрытий для дочернего ArrayList-а
			int		subStartApertureIndex = -1;
			// Both lists are expected in ascending scan order; each ch2 spike pairs with at most
			// one ch1 spike because the search resumes after the last match.
			for (int ch1ScanIndex = 0; ch1ScanIndex < ch1train.Count; ch1ScanIndex++)
			{
				Spike							ch1Spike = (Spike)ch1train[ch1ScanIndex];
				for (int ch2ScanIndex = subStartApertureIndex + 1; ch2ScanIndex < ch2train.Count; ch2ScanIndex++)
				{
					Spike						ch2Spike = (Spike)ch2train[ch2ScanIndex];

					// если есть перекрытие между сканами - добавляем его в match
					UInt64		ch1Scan = ch1Spike.Scan;
					UInt64		ch2Scan = ch2Spike.Scan;
					// The UInt64 difference wraps when ch1 is later, but the cast to long restores
					// the sign for gaps under 2^63.
					if (Math.Abs((long)(ch2Scan - ch1Scan)) <= delta)
					{
						subStartApertureIndex = ch2ScanIndex;
						// The count starts at 0; AddDistribution sets the counts.
						scanDescList.Add(new ScanDesc(ch1Scan, 0));
						break;
					}
				}
			}

			return	scanDescList;
		}
	}
}
