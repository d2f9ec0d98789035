using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenreLin.BData;
using System;

namespace EdtAnalyzer
{
	[ComVisible(false)]
	public class SpikeTrainEvent : DataEvent
	{
		public SpikeTrainEvent(System.DateTime dateTime,
				string type,				
				string channelName,
				string source,
				string text,
				string textColorName)
			: base(dateTime, type, new string[] {channelName}, source, text, textColorName)
		{
		}

		/// <summary>
		/// Creates XML text for Analproj						 
		/// </summary>
		public string	CreateEventXml(SpikeTrain spikeTrain)
		{
			// создаем объект AnalEvent (AnalysisReview assembly)
			AnalEvent	analEvent = new AnalEvent();

			// заполняем параметры события
			analEvent.type			= this.type;
			analEvent.source		= this.source;
			// Only the first channel is used; the constructor always wraps a single channel name,
			// which may be null.
			analEvent.chName		= this.channels[0];

			// Tag must be set to the owning EdtAnalyzer before this call, otherwise scan and time
			// stay at their defaults.
			EdtAnalyzer		edtAnalyzer = Tag as EdtAnalyzer;
			if (edtAnalyzer != null)
			{
				DataClock	dataClock = edtAnalyzer.DataSource.Clock;
					
				// Scan and time are both measured against the data source clock, unlike
				// SpikeMatchEvent which uses the node clock.
				analEvent.scan			= (UInt64)dataClock.DateTimeToScan(this.DateTime);
				analEvent.time			= (this.DateTime - dataClock.StartDateTime).TotalSeconds;
			}

			// короткий текст события (в EEG-Viewer - в статус-баре)
			analEvent.text			= text;

			analEvent.body.saveToRev = false;
			analEvent.body.whereToShow = WhereToShowEnum.Everywhere;
			analEvent.body.AddParam("EDT spike train", text);
			analEvent.body.AddParam("Train length (steps)", spikeTrain.LengthChugs.ToString());
			analEvent.body.AddParam("# spikes detected", spikeTrain.ObjectTrain.Count.ToString());
			// The format gives no digits for zero, so a variance of 0 prints as an empty string;
			// -1 prints as "-1".
			analEvent.body.AddParam("Inter-spike interval variance (%)", spikeTrain.InterSpikeVariance.ToString("###.###"));

			// Rhythmicity needs at least three spikes, matching the threshold used for seizure
			// checks in DoSpikeDetection.
			if (spikeTrain.ObjectTrain.Count > 2)
				analEvent.body.AddParam("Rithmicity", (spikeTrain.InterSpikeVariance/spikeTrain.ObjectTrain.Count).ToString("###.###"));

			// отдаем XML-представление события
			return	analEvent.SerializeXml();
		}
	}

	[ComVisible(false)]
	public class SpikeMatchEvent : DataEvent
	{
		public SpikeMatchEvent(System.DateTime dateTime,
				string type,				
				string channelName,
				string source,
				string text,
				string textColorName)
			: base(dateTime, type, new string[] {channelName}, source, text, textColorName)
		{
		}

		/// <summary>
		/// Creates XML text for Analproj						 
		/// </summary>
		public string	CreateEventXml(List<ScanDesc> spikeMatches)
		{
			// создаем объект AnalEvent (AnalysisReview assembly)
			AnalEvent	analEvent = new AnalEvent();

			// заполняем параметры события
			analEvent.type			= this.type;
			analEvent.source		= this.source;
			analEvent.chName		= this.channels[0];

			EdtAnalyzer		edtAnalyzer = Tag as EdtAnalyzer;
			if (edtAnalyzer != null)
			{
				// The node clock is used here, not the data source clock used by SpikeTrainEvent.
				DataClock	dataClock = edtAnalyzer.Node.Clock;
					
				analEvent.scan			= (UInt64)dataClock.DateTimeToScan(this.DateTime);
			}

			// короткий текст события (в EEG-Viewer - в статус-баре)
			analEvent.text			= text;

			analEvent.body.saveToRev = false;
			analEvent.body.whereToShow = WhereToShowEnum.Everywhere;
			analEvent.body.AddParam("EDT spike match", text);
			analEvent.body.AddParam("Spike matches found", spikeMatches.Count.ToString());
			
			// RealCount, not the raw Count, is reported per scan; see ScanDesc.RealCount.
			foreach (ScanDesc scanDesc in spikeMatches)
				analEvent.body.AddParam("# matches at scan " + scanDesc.Scan, scanDesc.RealCount.ToString());

			// отдаем XML-представление события
			return	analEvent.SerializeXml();
		}
	}

	/// <summary>
	/// ChannelEdt
	/// Элемент массива объектов ChannelEdt в EdtAnalyzer-е
	/// Содержит массивы волн и спайков для данного канала
	/// </summary>
	[ComVisible(false)]
	public class ChannelEdt
	{
		// EdtAnalyzer-родитель ChannelEdt-а
		private	EdtAnalyzer			m_EdtAnalyzer;				
		public	EdtAnalyzer			EdtAnalyzer
		{
			get	{ return m_EdtAnalyzer; }
		}
		
		// DataChannel обрабатываемого канала
		private DataChannel			m_DataChannel;
		public	DataChannel			DataChannel
		{
			get	{ return m_DataChannel; }
			set	{ m_DataChannel = value; }
		}

		// Строитель спайков (волново+межволновых) на основе данных волн
		// и их ничезкого описания (определяется конечным пльзователем) 
		private SpikeBuilder		m_SpikeBuilder;
		// Массив спайков
		private SpikeTrain			m_SpikeTrain;
		public	SpikeTrain			SpikeTrain
		{
			get	{ return m_SpikeTrain; }
		}

		// Адаптивное пороговое значение волнового пика, используемое алгоритмом EDT для опознания начала 
		// и завершения 'быстрой' волны
		private WaveThreshold		m_WaveThresholdUV;
		// Адаптивное пороговое значение волнового пика, используемое алгоритмом EDT для опознания начала 
		// и завершения 'медленной' волны
		private WaveThreshold		m_WaveThresholdMsec;
		// Волнοище
		private WaveFinder			m_WaveFinder;

		// Основной массив волн
		private WaveTrain			m_MainWaveTrain;
		public	WaveTrain			MainWaveTrain
		{
			get	{ return m_MainWaveTrain; }
		}

		// Массив волн, используемый для рассчета фона
		private WaveTrain			m_BgWaveTrain;
		public	WaveTrain			BgWaveTrain
		{
			get	{ return m_BgWaveTrain; }
		}

		// Признак того, что фон рассчитан
		private bool				m_BgCalculated = false;

		// Скан отправки последнего события припадка (чтобы пропускать все последующие события в течение 
		// заданного в настройках припадка интервала)
		private UInt64 m_LastSeizureEventScan = 0;
		
		/// <summary>
		/// ChannelEdt constructor
		/// </summary>
		public ChannelEdt(EdtAnalyzer edtAnalyzer, DataChannel dataChannel)
		{
			m_EdtAnalyzer = edtAnalyzer;
			m_DataChannel = dataChannel;

			// ссылки на настройки EdtAnalyzer-а
			double samplingRateHz = m_DataChannel.ChannelInfo.SampleRate;
			ThresholdSettings			thresholdSettingsUV = m_EdtAnalyzer.ThresholdSettingsUV;
			ThresholdSettings			thresholdSettingsMsec = m_EdtAnalyzer.ThresholdSettingsMsec;
			BackgroundSettings			backgroundSettings	= m_EdtAnalyzer.BackgroundSettings;
			WaveTrainSettings			waveTrainSettings	= m_EdtAnalyzer.WaveTrainSettings;
			SpikeSettings				spikeSettings		= m_EdtAnalyzer.Spikes[0];
			
			//
			// инициализация лежащих в основе классов
			m_WaveFinder = new WaveFinder(this);			
			
			// --- основной массив волн
			UInt32	mainWTlengthScans	= (UInt32)(thresholdSettingsUV.wtLengthSec * samplingRateHz);
			// Defaults to the main wave-train length when the current profile has no seizures.
			UInt32	spikeTrainLengthScan = mainWTlengthScans;
			// Длина массива спайков задается интервалом первого припадка текущего профиля
			if (m_EdtAnalyzer.EdtSettings.GetCurrentProfile().m_seizures.Count > 0)
				spikeTrainLengthScan = (UInt32)(m_EdtAnalyzer.EdtSettings.GetCurrentProfile().m_seizures[0].intervalSec * samplingRateHz);
			UInt32	mainWTchugLengthScans = (UInt32)(waveTrainSettings.stepSec * samplingRateHz);
			// Number of steps kept in history: 10 s of history with 0.5 s steps gives 20. The cast
			// truncates, so 1.9 becomes 1.
			UInt32	mainWTparamHistorySize = (UInt32)(waveTrainSettings.historySec / waveTrainSettings.stepSec);
			// создание основного массива волн
			m_MainWaveTrain = new WaveTrain(mainWTlengthScans, mainWTchugLengthScans, mainWTparamHistorySize);

			// --- массив волн фона
			UInt32	bgWTlengthScans	= (UInt32)(backgroundSettings.bgLengthSec * samplingRateHz);
			UInt32	bgWTchugLengthScans = (UInt32)(waveTrainSettings.stepSec * samplingRateHz);
			// Вычисляем длину истории параметров для массива волн фона - сколько шагов в ней должно поместиться
			UInt32 bgWTparamHistorySize = (UInt32)((backgroundSettings.bgGapSec/waveTrainSettings.stepSec)+1.0);			
			// Custom background covers only the chosen start to end interval and keeps a single
			// parameter set.
			if (backgroundSettings.bgMode == BackgroundModes.Custom) {
				bgWTlengthScans = (UInt32)((backgroundSettings.bgEndSec - backgroundSettings.bgStartSec) * samplingRateHz);				
				bgWTparamHistorySize = 1;
			}
			else if (backgroundSettings.bgMode == BackgroundModes.Startup) {
				bgWTparamHistorySize = 1;
			}
			m_BgWaveTrain = new WaveTrain(bgWTlengthScans, bgWTchugLengthScans, bgWTparamHistorySize);
			
			// --- Установка ссылок в WaveTrain и SpikeTrain на WaveFinder
			m_MainWaveTrain.WaveFinder = m_WaveFinder;
			// Both trains share one WaveFinder, so each new-wave batch is fed to both from the
			// same call.
			m_BgWaveTrain.WaveFinder = m_WaveFinder;

			// Если медработник задал условие на ноль волн до появления данного спайка
			if(spikeSettings.slowerCondition.on)
			{
				// Вычислим соотвествующие количества отсчетов для соответственных временных интервалов
				UInt32 numberOfSamplesBefore = (UInt32)(spikeSettings.slowerCondition.before / 1000.0 * samplingRateHz);
				// Settings are in milliseconds: 200 ms at 250 Hz gives 50 samples, truncated
				// toward zero.
				UInt32 numberOfSamplesAfter = (UInt32)(spikeSettings.slowerCondition.after / 1000.0 * samplingRateHz);

				// Установим эти количества отсчетов
				m_MainWaveTrain.SetReadyConditions(numberOfSamplesBefore, numberOfSamplesAfter);
			}
			
			// --- Пороги (начальные)
			m_WaveThresholdUV				= new WaveThreshold(m_MainWaveTrain, thresholdSettingsUV);
			m_WaveThresholdMsec				= new WaveThreshold(m_MainWaveTrain, thresholdSettingsMsec);
			// --- Создание SpikeBuilder из настроек спайков EdtAnalyzerа и создание SpikeTrain			
			m_SpikeBuilder					= new SpikeBuilder(spikeSettings, m_MainWaveTrain, m_BgWaveTrain);
			// The spike train reuses the main train's step length and history size but can have a
			// different total length.
			m_SpikeTrain					= new SpikeTrain(spikeTrainLengthScan, mainWTchugLengthScans, mainWTparamHistorySize);
			// --- Передача начальных порогов во WaveFinder
			m_WaveFinder.ThresholdUV		= (float)m_WaveThresholdUV.Threshold;
			m_WaveFinder.ThresholdMsec		= (float)m_WaveThresholdMsec.Threshold;
			// Initial thresholds come from the starting WaveThreshold state; they are adjusted
			// later in DoSpikeDetection.
			m_WaveFinder.DurationLine		= spikeSettings.durationLinePercentOfAmp;
		}

		public void	ResetWaveFinder()
		{
			m_WaveFinder.Reset();
		}

		/// <summary>
		/// Проверяет: 
		///	 если "фон" не рассчитан для данного канала, то анализирует и добавляет найденные 
		///	 волны в массив m_BgWaveTrain
		/// --> вызывается по получению порции данных (обычно раз в 100-200 миллисекунд в зависимости от настроек)		
		/// </summary>
		/// <returns> 0 - the analysis of current data portion is not completed yet </returns>
		public int		DoBgCalculation()
		{			
			// анализ на новые волны
			if (!m_WaveFinder.FindNewWaves())
				return	0;

			// bg wave-train update
			m_BgWaveTrain.AddArray(m_WaveFinder.NewWaves);
			// LastExamScan must follow AddArray so EndIsReached tests against the newest examined
			// scan.
			m_BgWaveTrain.LastExamScan = m_WaveFinder.LastExamScan;

			// проверка полной длины массива и шагов в нем
			if (m_BgWaveTrain.EndIsReached(m_WaveFinder.LastExamScan))
			{
				m_BgWaveTrain.CalculateParams();
				// Once set, the flag lets DoSpikeDetection start turning ready waves into spikes.
				m_BgCalculated = true;
			}

			// возвращаем "квитанцию" о том, что данные обработаны используемым в SDT классом WaveFinder
			return	1;
		}

		/// <summary>
		/// Analyzes 'gross' incoming data to find & to register waves. Каждая обработанная волна добавляется
		/// в основной массив MainWaveTrain и, если не работает так называемый фиксированный фон, то в массив
		/// bg-волн тоже добавляется. Каждые m_BgWaveTrain.ChugLengthScans (нруг говоря - раз в секунду) осущ-ся обработка
		/// передачи функционального контроля - точки останова\продолжения анализа.				
		/// Если достигнута длина массива [трени для чтения] меньше, чем ChugLengthScans, и если данные не нужны в стейт-
		/// движке для пришедшего фрагмента, то этот фрагмент просто отбрасывается.
		/// B.t.w. пришедший фрагмент не обрабатывается непосредственно данным классом - это осущ-ся гораздо ранее
		/// в EdtAnalyzer-классе [ставится под контроль класса WaveFinder].
		/// (Function SpikeDetection of MainWindow of SDT is incorporated and redesigned here)
		/// </summary>
		public int		DoSpikeDetection()
		{
			// Если "обработка" в конце-концов прошла до конца - возвращаем это свойство - иначе "ноль"
			int				resOK = 1;		

			string			source  = "Spike and Seizure Detector";

			// New: if SDT profile should be selected case-by-case
			EdtProfile		curProfile = m_EdtAnalyzer.EdtSettings.GetCurrentProfile();

			// анализ на новые волны - находим новые волны, если уже есть готовые		
			// если возможно и необходимо - подготовка распознавания новых волн
			if (!m_WaveFinder.FindNewWaves())
				return	0;

			// основной массив волн update
			m_MainWaveTrain.AddArray(m_WaveFinder.NewWaves);
			// Update order matters: EndIsReached checks below use this scan.
			m_MainWaveTrain.LastExamScan = m_WaveFinder.LastExamScan;

			// фоновый массив волн update
			// (для случаев, когда не используется Custom fixed background - в этом случае
			// фоновые волны захватываются ранее, только один раз, в DoBgCalculation()
			if (!m_BgCalculated || curProfile.m_bgSettings.bgMode==BackgroundModes.Moving)
			{
				// Custom background waves are captured once elsewhere, so new waves are never
				// added to that train here.
				if (curProfile.m_bgSettings.bgMode != BackgroundModes.Custom)
				{
					m_BgWaveTrain.AddArray(m_WaveFinder.NewWaves);
					m_BgWaveTrain.LastExamScan = m_WaveFinder.LastExamScan;
				}
			}

			// выработка creationTime события на основе DateTime-а старта и сканов
			DataClock		rdrClock = m_EdtAnalyzer.DataSource.Clock;
			DataChannelInfo	rdrChInfo = m_DataChannel.ChannelInfo;

			Wave			wave;

			

			// начинаем анализ ready-to-analyse волн		
			while ( (m_BgCalculated || curProfile.m_bgSettings.bgMode==BackgroundModes.Custom) && (wave = (Wave)m_MainWaveTrain.GetNextReady())!=null )
			{								
				Spike	spike = null;

				// first, find out the BgAmp - it may depend upon user's mouse clicking in
				// Custom fixed background mode
				// 0 wave can't become a spike --> it should be ignored
				WaveTrainParam	bgWaveTrainParam = m_BgWaveTrain.GetFirstParamsHistoryItem();
				// Without background parameters the wave cannot become a spike and is reported
				// only as a wave event.
				if (bgWaveTrainParam != null)
				{
					// Background amplitude is the mean amplitude of the oldest history step; a
					// zero wave count gives an infinite or NaN value, which fails the ratio check.
					wave.BgAmp = bgWaveTrainParam.m_ampSum / bgWaveTrainParam.m_numberOfWaves;
					wave.PeakBgRatio = wave.AbsAmp / wave.BgAmp;

					// создаем спайк из волны (если соответствует настройкам спайка)		
					spike = m_SpikeBuilder.MakeSpike(wave);
				}				

				// если спайк создан -> создаем на его основе событие спайка и добавляем его в SpikeTrain
				if (spike != null)
				{
					m_SpikeTrain.Add(spike);

					// Create spike DataEvent and process it
					DataEvent		spikeDataEvent = new DataEvent();

					// выработка типа события и текста в xml на основе спайка
					spikeDataEvent.type			= "Spike";
					spikeDataEvent.source		= source;
					spikeDataEvent.DateTime		= rdrClock.GetDateTime(spike.Scan);
					spikeDataEvent.text			= spike.CreateEventXml();

					spikeDataEvent.Tag			= m_EdtAnalyzer;					
					// Обрабатываем DataEvent по данным из конфиг-файла
					if (!DataEvents.React(spikeDataEvent, curProfile.Reactions, m_EdtAnalyzer.Node))
					{
						// If no reaction handled the spike event, it is re-reported as a plain
						// wave event so it is not lost.
						DataEvent		spikeAsWaveDataEvent = new DataEvent();

						spikeAsWaveDataEvent.type			= "Wave";
						spikeAsWaveDataEvent.source		= source;
						spikeAsWaveDataEvent.DateTime		= rdrClock.GetDateTime(wave.Scan);
						spikeAsWaveDataEvent.text			= wave.CreateEventXml();

						spikeAsWaveDataEvent.Tag			= m_EdtAnalyzer;					
						// Обрабатываем DataEvent по данным из конфиг-файла
						DataEvents.React(spikeAsWaveDataEvent, curProfile.Reactions, m_EdtAnalyzer.Node);
					}
				}
				else		// если спайк не создан - все равно создаем на основе волны event и обрабатываем его тоже
				{
					DataEvent		waveDataEvent = new DataEvent();

					// выработка типа события и текста в xml на основе волны
					waveDataEvent.type			= "Wave";
					waveDataEvent.source		= source;
					waveDataEvent.DateTime		= rdrClock.GetDateTime(wave.Scan);
					waveDataEvent.text			= wave.CreateEventXml();

					waveDataEvent.Tag			= m_EdtAnalyzer;					
					// Обрабатываем DataEvent по данным из конфиг-файла
					DataEvents.React(waveDataEvent, curProfile.Reactions, m_EdtAnalyzer.Node);
				}
			}

			// --- Обработка конца main волнового массива
			if (m_MainWaveTrain.EndIsReached(m_WaveFinder.LastExamScan))
			{
				// Parameters must be computed before threshold adjustment reads them, and before
				// Chug discards the oldest step.
				m_MainWaveTrain.CalculateParams();

				WaveTrain	waveTrain	= m_MainWaveTrain;
				double		mcUsPerUnit = rdrChInfo.UnitsPerBit;
				double		threshMin	= m_EdtAnalyzer.EdtSettings.GetCurrentProfile().m_thresholdSettingsUV.min;
				double		threshMax	= m_EdtAnalyzer.EdtSettings.GetCurrentProfile().m_thresholdSettingsUV.max;

				// Подстройка порогов основного массива wave-train-ов в каждом канале
				m_WaveFinder.ThresholdUV = (float)m_WaveThresholdUV.Adjust(WaveThreshold.ThresholdType.Vertical, 
					waveTrain,
					mcUsPerUnit,
					threshMin,
					threshMax);

				// Подстройка порогов основного массива wave-train-ов в каждом канале
				m_WaveFinder.ThresholdMsec = (float)m_WaveThresholdMsec.Adjust(WaveThreshold.ThresholdType.Horizontal, 
					waveTrain,
					mcUsPerUnit,
					m_EdtAnalyzer.EdtSettings.GetCurrentProfile().m_thresholdSettingsMsec.min,
					m_EdtAnalyzer.EdtSettings.GetCurrentProfile().m_thresholdSettingsMsec.max);	
					
				// chug work-off
				m_MainWaveTrain.Chug();
			}

			// --- Обработка конца массива, используемого для рассчета фона
			// Fixed (original) version: No Background Calculation if BackgroundModes.Startup mode. 07.03.2011
			if (curProfile.m_bgSettings.bgMode==BackgroundModes.Moving || (!m_BgCalculated && curProfile.m_bgSettings.bgMode==BackgroundModes.Startup))
			{
				// In Startup mode the background is computed only once; after that this block is
				// skipped.
				if (curProfile.m_bgSettings.bgMode != BackgroundModes.Custom && m_BgWaveTrain.EndIsReached(m_WaveFinder.LastExamScan))
				{
					m_BgWaveTrain.CalculateParams();
					m_BgCalculated = true;										
					// Moving mode advances the background window by one step after each
					// recalculation.
					m_BgWaveTrain.Chug();
				}
			}

			// --- Spike train analysis
			if (m_SpikeTrain != null)
			{
				if (m_SpikeTrain.EndIsReached(m_WaveFinder.LastExamScan))
				{
					// Spike trains are evaluated only once a background exists, or at once in
					// Custom mode.
					if (m_BgCalculated || curProfile.m_bgSettings.bgMode == BackgroundModes.Custom)
					{
						m_SpikeTrain.CalculateParams();
						UInt64		scan = m_SpikeTrain.TrainOnsetScan;
						// The channel list holds a single null name; the channel name appears only
						// in the text.
						SpikeTrainEvent		spikeTrainEvent = new SpikeTrainEvent(rdrClock.GetDateTime(scan), "Doctor_Comment", null, source, "Spike train in channel: " + rdrChInfo.Name, "Green");

						spikeTrainEvent.Tag			= m_EdtAnalyzer;						
						// create event XML
						try 
						{
							spikeTrainEvent.text = spikeTrainEvent.CreateEventXml(m_SpikeTrain); 
						}
						catch(Exception edtEx)
						{
							string errMessage = "Failed SpikeTrainEvent.CreateEventXml\n\nMessage: " + edtEx.Message + "\nSource: " + edtEx.Source + "\nStack trace:\n" + edtEx.StackTrace;
							// An XML failure only shows a message; the event is still sent with
							// its plain text.
							MessageBox.Show(errMessage, source);
						}
	
						// IMPORTANT!! spike train event should be processed by profile here!
						DataEvents.React(spikeTrainEvent, curProfile.Reactions, m_EdtAnalyzer.Node);
						
						foreach (SeizureSettings seizureSettings in curProfile.m_seizures)
						{
							// Nothing here but Number of Spikes and/or Inter-Spike Interval Variance
							if (seizureSettings.numberOfSpikes.on || seizureSettings.interSpikeIntervalVariance.on)
							{
								// Check if the spile train contains Number of Spikes that complies conditions
								if (!seizureSettings.numberOfSpikes.on || m_SpikeTrain.ObjectTrain.Count > 0 && seizureSettings.numberOfSpikes.Comply(m_SpikeTrain.ObjectTrain.Count))
								{
									// Check if the spile train contains Inter-Spike Interval Variance that complies conditions
									if (!seizureSettings.interSpikeIntervalVariance.on || m_SpikeTrain.ObjectTrain.Count > 0 && seizureSettings.interSpikeIntervalVariance.Comply(m_SpikeTrain.InterSpikeVariance))
									{
										// Условие ритмичности
										if (!seizureSettings.rithmicity.on || (m_SpikeTrain.ObjectTrain.Count > 2 && seizureSettings.rithmicity.Comply(m_SpikeTrain.InterSpikeVariance/m_SpikeTrain.ObjectTrain.Count))) {

										// Both checks above let only a train with spikes reach here.
										Spike		firstSpikeInTheSpikeTrain = (Spike)m_SpikeTrain.ObjectTrain[0];
										// Seizure events are suppressed for sleepSec after the
										// previous one: 10 s at 250 Hz skips spikes within 2500
										// scans. The subtraction is unsigned, so an earlier first
										// spike wraps to a huge value and passes.
										if (m_LastSeizureEventScan == 0 || firstSpikeInTheSpikeTrain.Scan - m_LastSeizureEventScan > (seizureSettings.sleepSec * m_EdtAnalyzer.EegSampleRate)) {
											m_LastSeizureEventScan = firstSpikeInTheSpikeTrain.Scan;
											string		seizureChInfoName = firstSpikeInTheSpikeTrain.Channel.Name;
											SeizureOneChannel	seizureOneChannelEvent = new SeizureOneChannel(rdrClock.GetDateTime(m_LastSeizureEventScan), "Seizure", seizureChInfoName, source, seizureSettings.name + " in channel: " + seizureChInfoName, "Red");
											seizureOneChannelEvent.Tag			= m_EdtAnalyzer;											
											seizureOneChannelEvent.text = seizureOneChannelEvent.CreateEventXml(m_SpikeTrain);
											// Обрабатываем DataEvent по данным из конфиг-файла
											DataEvents.React(seizureOneChannelEvent, curProfile.Reactions, m_EdtAnalyzer.Node);
											// At most one seizure event per spike train; the first
											// matching seizure setting wins.
											break;
										}
										}
									}
								}
							}			
						}


						// spike train work-off
						m_SpikeTrain.Chug();
					}
				}
			}

			// если "обработка" в конце-концов прошла до конца - возвращаем это свойство - иначе "ноль"
			return	resOK;
		}		
	}
}
