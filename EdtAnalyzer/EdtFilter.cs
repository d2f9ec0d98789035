/*
 * Takes raw interleaved EEG scans from the data source and keeps only the selected channels, or
 * all of them when none are selected, in an input buffer. After every step's worth of source scans
 * it runs spike and seizure detection through the per-channel EDT objects. The result is one value
 * per qualifying seizure setting, a spike-match rate, which is fed to downstream nodes while the
 * filter's own clock advances by one. SetupFromDataSource sizes the buffers, channel counts and
 * step length, so it has to run before any ProcessData call, and ChannelEdtArray has to be
 * assigned before a step runs detection. Detection also raises spike-match and seizure events
 * through the current profile's reactions.
 */
namespace EdtAnalyzer
{
    using System;
    using System.Collections.Generic;
    using FenreLin.BData;

    /// <summary>
    /// The analyzer's input filter.
    /// </summary>
    public class EdtFilter : DataProcessor
    {
        /// <summary>
        /// Holds the values last fed to nodes, one per output channel. It keeps its previous
        /// contents on any step where detection returns early.
        /// </summary>
        private double[] m_processedData;	// processed data from BufferOut
        /// <summary>
        /// Counts source scans since the last reset. A detection step fires each time this reaches
        /// a multiple of m_scansToProcessOnOneStep.
        /// </summary>
        uint m_processedScans = 0;
        private long m_scansToProcessOnOneStep;
        private long m_scansToStartProcessing = 0;
        
        /// <summary>
        /// Supplies the current profile, the input buffer length, the analyzer name and node for
        /// events, and ResetAnalyzer.
        /// </summary>
        private EdtAnalyzer m_edtAnalyzer;
        /// <summary>
        /// Number of channels in the data source. It is also the stride between consecutive scans
        /// in the interleaved arrays that ProcessData receives.
        /// </summary>
        private int m_nchanSrc;
        /// <summary>
        /// Equals m_nchanSrc when no channel is selected. The channel filters in setup and
        /// ProcessData use that equality to take every channel.
        /// </summary>
        private int m_nchanIn;	// number of input channels
        /// <summary>
        /// Number of seizure settings that pass the enable and channel-count tests in
        /// SetupFromDataSource.
        /// </summary>
        private int m_nchanOut;
        private DataBufferT m_bufferIn;	// raw EEG buffer
        private double[] m_bufferOut;	// processed data input buffer
        /// <summary>
        /// When true, each step outputs zeros instead of running detection.
        /// </summary>
        private bool m_corruptedData = false;
        private uint m_StartScan = EegAnalyzersB.EegAnalyzer.MAXSCAN;
        /// <summary>
        /// Zero means no seizure event has been raised yet, which lets the first detected seizure
        /// always raise one.
        /// </summary>
        private ulong m_LastSeizureEventScan;
        
        /// <summary>
        /// The per-step sample count divided by the step length. For example, a 0.5 s step at 250.7
        /// Hz gives 126 / 0.5 = 252 Hz, which differs from the source rate whenever rounding up
        /// occurred.
        /// </summary>
        double m_resampledDataSampleRate;
        double m_dataSampleRate;
        /// <summary>
        /// Source samples per step, rounded up. For example, 0.5 s at 250.7 Hz gives ceil(125.35) =
        /// 126.
        /// </summary>
        long m_dataSampleInEpochMaxOutput;

        /// <summary>
        /// Gets or sets the input buffer.
        /// </summary>
        public DataBufferT BufferIn
        {
            get { return m_bufferIn; }
            set { m_bufferIn = value; }
        }
        /// <summary>
        /// Gets the data channels.
        /// </summary>
        /// <value>The data channels.</value>
        public DataChannels DataChannels
        {
            // Reads through the input buffer, so it needs SetupFromDataSource to have created that
            // buffer first.
            get { return m_bufferIn.DataChannels; }
        }
        /// <summary>
        /// Gets or sets the channel EDT array.
        /// </summary>
        /// <value>The channel EDT array.</value>
        public ChannelEdtArray ChannelEdtArray
        {
            get { return m_ChannelEdtArray; }
            set { m_ChannelEdtArray = value; }
        }
        ChannelEdtArray m_ChannelEdtArray;
        /// <summary>
        /// Gets or sets the start scan.
        /// </summary>
        /// <value>The start scan.</value>
        public uint StartScan
        {
            get { return m_StartScan; }
            set { m_StartScan = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [Bg calculated].
        /// </summary>
        /// <value><c>true</c> if [Bg calculated]; otherwise, <c>false</c>.</value>
        public bool BgCalculated
        {
            get { return m_BgCalculated; }
            set { m_BgCalculated = value; }
        }
        bool m_BgCalculated = false;

        /// <summary>
        /// Gets the processed data.
        /// </summary>
        public double[] ProcessedData
        {
            get { return m_processedData; }
        }

        /// <summary>
        /// Gets the seizure settings of the current profile.
        /// </summary>
        private List<SeizureSettings> Seizures
        {
            // Read through the analyzer on each access, so a change of current profile is seen on
            // the next detection step.
            get { return m_edtAnalyzer.EdtSettings.CurrentProfile.m_seizures; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="edtAnalyzer"></param>
        public EdtFilter(EdtAnalyzer edtAnalyzer)
            :base("EdtFilter")
        {
            m_edtAnalyzer = edtAnalyzer;
        }

        /// <summary>
        /// Sets the data channels.
        /// </summary>
        internal void SetDataChannels()
        {
            // Links each EDT channel object to the buffer channel at the same index. If the counts
            // differ, nothing is linked and the EDT channels keep their earlier channels.
            if (m_ChannelEdtArray.Count != m_bufferIn.DataChannels.Count) return;

            for (int i = 0; i < m_ChannelEdtArray.Count; i++)
            {
                m_ChannelEdtArray[i].DataChannel = m_bufferIn.DataChannels[i];
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dateTime"></param>
        public override void StartProcessing(DateTime dateTime)
        {
            // Moves the input buffer clock to the scan that matches the start time. The value is
            // narrowed to uint before it is widened to long.
            m_bufferIn.Clock.CurrentScan = (long) (uint) m_DataSource.Clock.DateTimeToScan(dateTime);
            base.StartProcessing(dateTime);
        }

        /// <summary>
        /// 
        /// </summary>
        public override void SetupFromDataSource()
        {
            // Without a data source nothing is set up, and the buffers keep their earlier values
            // or stay null.
            if (m_DataSource == null) return;

            EdtSettings settings = m_edtAnalyzer.EdtSettings;

            //-- Init clock & properties --------
            m_Clock.StartDateTime = m_DataSource.Clock.StartDateTime;
            // The output clock ticks once per step, so a 0.5 s step gives an output rate of 2 Hz.
            double sampleRate = 1.0 / settings.CurrentProfile.m_wtSettings.stepSec;
            m_Clock.MasterSampleRate = sampleRate;
            // Each detection step yields exactly one output scan.
            m_OutgoingScansPerEpoch = 1;
            m_dataSampleRate = m_DataSource.Clock.MasterSampleRate;
            m_dataSampleInEpochMaxOutput = (long)Math.Ceiling(settings.CurrentProfile.m_wtSettings.stepSec * m_dataSampleRate);
            m_resampledDataSampleRate = m_dataSampleInEpochMaxOutput / settings.CurrentProfile.m_wtSettings.stepSec;

            m_nchanSrc = m_DataSource.ChannelInfos.Length;

            int selectedChannelsCount = 0;
            for (int i = 0; i < m_nchanSrc; i++)
                if (m_DataSource.ChannelInfos[i].Selected)
                    selectedChannelsCount++;

            // If no channels are selected, we select all channels
            if (selectedChannelsCount == 0) {
                // Falls back to all source channels. This makes m_nchanIn equal m_nchanSrc, which
                // the later channel filters test for.
                selectedChannelsCount = m_nchanSrc;
            }

            m_nchanIn = selectedChannelsCount;

            // Number of channels with onset
            int numberOfSeizures = 0;
            foreach (SeizureSettings seizure in settings.CurrentProfile.m_seizures)
            {
                // A seizure setting gets an output channel only if its match rate is on, its lower
                // bound is above zero after the int cast (0.9 counts as 0), and its percentage of
                // selected channels yields at least two channels. For example, 25% of 10 channels
                // is 2.5, truncated to 2, and qualifies, while 15% gives 1 and does not.
                if (seizure.numberOfSpikeMatchesPerSec.on && (int)seizure.numberOfSpikeMatchesPerSec.From > 0)
                {
                    uint channelsNumber = (uint)(seizure.matchingChannelsThresholdPct * selectedChannelsCount / 100.0);
                    if (channelsNumber >= 2)
                        numberOfSeizures++;
                }
            }

            m_nchanOut = numberOfSeizures;

            // Init number of outgoing DataChannelInfo for data tracking purpose
            m_OutgoingChannelInfos =
                new DataChannelInfo[m_nchanOut];
            // This pass repeats the first pass's tests in the same order, so it fills exactly
            // m_nchanOut slots, each at the index the first pass counted.
            numberOfSeizures = 0;
            foreach (SeizureSettings seizure in settings.CurrentProfile.m_seizures)
            {
                if (seizure.numberOfSpikeMatchesPerSec.on && (int)seizure.numberOfSpikeMatchesPerSec.From > 0)
                {
                    uint channelsNumber = (uint)(seizure.matchingChannelsThresholdPct * selectedChannelsCount / 100.0);
                    if (channelsNumber >= 2)
                    {
                        // Each output channel is named after its seizure setting and carries
                        // double values.
                        DataChannelInfo chNfo = new DataChannelInfo(seizure.name, 1, "", 20, typeof(double));
                        m_OutgoingChannelInfos[numberOfSeizures] = chNfo;
                        numberOfSeizures++;
                    }
                }
            }


            // Both output arrays start zeroed with one slot per qualifying seizure setting.
            m_processedData = new double[m_nchanOut];
            m_processedScans = 0;
            // Detection runs once for every step of source samples, as the output clock ticks. The
            // count is truncated, so a 1 s step at 250.7 Hz gives 250 scans.
            m_scansToProcessOnOneStep = (long)(settings.CurrentProfile.m_wtSettings.stepSec * m_dataSampleRate);
            // Detection runs once for every step of source samples, as the output clock ticks. The
            // count is truncated, so a 1 s step at 250.7 Hz gives 250 scans.
            m_scansToStartProcessing = m_scansToProcessOnOneStep;
            //-- Back ground transport
            double bufferSizeInSec = m_edtAnalyzer.EegBufferSizeInSec;
            switch (settings.CurrentProfile.m_bgSettings.bgMode)
            {
                case BackgroundModes.Moving:
                    break;
                case BackgroundModes.Custom:
                    bufferSizeInSec = System.Math.Max(bufferSizeInSec,
                        settings.CurrentProfile.m_bgSettings.bgEndSec - settings.CurrentProfile.m_bgSettings.bgStartSec);
                    break;
                case BackgroundModes.Startup:
                    bufferSizeInSec = System.Math.Max(bufferSizeInSec,
                        settings.CurrentProfile.m_bgSettings.bgLengthSec);
                    break;
                default:
                    bufferSizeInSec = System.Math.Max(bufferSizeInSec,
                        settings.CurrentProfile.m_wtSettings.stepSec +
                        settings.CurrentProfile.m_bgSettings.bgLengthSec +
                        settings.CurrentProfile.m_bgSettings.bgGapSec);
                    break;
            }

            // A new buffer is created on each setup, so any data buffered earlier is no longer
            // held by this filter.
            m_bufferIn = new DataBufferT(bufferSizeInSec);

            // clone Data Source's clock for Viewer convineience
            m_bufferIn.Clock = m_DataSource.Clock;

            // Every kept channel gets the same scan capacity and a consecutive index from 0 in
            // source order. This matches the order in which ProcessData packs each scan.
            long bufsz = m_bufferIn.SizeInScans;
            int ichan = 0;
            for (int i = 0; i < m_nchanSrc; i++) {
                if (m_DataSource.ChannelInfos[i].Selected || m_nchanIn == m_nchanSrc) {
                    DataChannel datachan = new DataChannel(bufsz, ichan++, m_DataSource.ChannelInfos[i]);
                    m_bufferIn.AddDataChannel(datachan);
                }
            }

            // Used only by the object[] overload as the target of detection before its copy into
            // m_processedData.
            m_bufferOut = new double[m_nchanOut];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="numberOfScansIn"></param>
        /// <returns></returns>
        public override bool ProcessData(object[] data, uint numberOfScansIn)
        {
            // add incoming eeg data to the input buffer
            for (int inScan = 0; inScan < numberOfScansIn; inScan++)
            {
                int chOut = 0;
                long pointer = inScan;
                if (m_resampledDataSampleRate != m_dataSampleRate)
                {
                    pointer = pointer * m_dataSampleInEpochMaxOutput / m_scansToProcessOnOneStep;
                }
                // Incoming data is interleaved scan by scan: source channel i of scan k sits at k
                // * m_nchanSrc + i. For example, with 4 source channels, scan 2 channel 1 is at
                // index 9. The selection test matches setup's, so exactly m_nchanIn slots are
                // filled.
                object[] scanIn = new object[m_nchanIn];
                for (int i = 0; i < m_nchanSrc; i++)
                {
                    // take only selected channels
                    if (m_DataSource.ChannelInfos[i].Selected || m_nchanIn == m_nchanSrc)
                    {
                        scanIn[chOut] = data[inScan * m_nchanSrc + i];
                        chOut++;
                    }
                }
                // adding raw eeg data to the buffer in
                m_bufferIn.AddData(scanIn, 1);

                // Advances the input clock by one per stored scan, so the clock's current scan
                // stays in step with the buffered data.
                m_bufferIn.Clock.CurrentScan += 1;
                // Triggers a step at scans 250, 500, 750 and so on when the step is 250 scans,
                // regardless of how the scans are split across calls.
                m_processedScans++;

                //>------------------- Processing data ------------------<
                if (m_processedScans % m_scansToProcessOnOneStep == 0)
                {
                    // Process filtering when output buffer is full
                    if (m_corruptedData)
                    {
                        for (int i = 0; i < m_processedData.Length; i++)
                        {
                            m_processedData[i] = 0.0;
                        }
                    }
                    else
                    {
                        // In this overload detection writes into m_bufferOut and the result is
                        // copied into m_processedData. If ProcessEdt returns early, m_bufferOut
                        // keeps its last values, so those old values are fed again.
                        ProcessEdt(m_bufferIn, m_bufferOut);
                        Array.Copy(m_bufferOut, m_processedData, m_processedData.Length);
                    }

                    // now it's time to feed data to nodes
                    FeedDataToNodes(m_processedData, 1);

                    // Sending Point of View
                    m_Clock.CurrentScan += 1;
                }
            }
            // Always reports success. Steps that produce no output still return true.
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="numberOfScansIn"></param>
        /// <returns></returns>
        public override bool ProcessData(double[] data, uint numberOfScansIn)
        {
            // add incoming eeg data to the input buffer
            for (int inScan = 0; inScan < numberOfScansIn; inScan++)
            {
                int chOut = 0;
                long pointer = inScan;
                if (m_resampledDataSampleRate != m_dataSampleRate)
                {
                    pointer = pointer * m_dataSampleInEpochMaxOutput / m_scansToProcessOnOneStep;
                }
                // Same packing as the object[] overload, but detection writes straight into
                // m_processedData.
                double[] scanIn = new double[m_nchanIn];
                for (int i = 0; i < m_nchanSrc; i++)
                {
                    // take only selected channels
                    if (m_DataSource.ChannelInfos[i].Selected || m_nchanIn == m_nchanSrc)
                    {
                        scanIn[chOut] = data[inScan * m_nchanSrc + i];
                        chOut++;
                    }
                }
                // adding raw eeg data to the buffer in
                m_bufferIn.AddData(scanIn, 1);

                m_bufferIn.Clock.CurrentScan += 1;
                m_processedScans++;

                //>------------------- Processing data ------------------<
                if (m_processedScans % m_scansToProcessOnOneStep == 0)
                {
                    // Process filtering when output buffer is full
                    if (m_corruptedData)
                    {
                        for (int i = 0; i < m_processedData.Length; i++)
                        {
                            m_processedData[i] = 0.0;
                        }
                    }
                    else
                    {
                        // On an early false return the previous values stay in m_processedData and
                        // are fed again.
                        ProcessEdt(m_bufferIn, this.m_processedData);
                    }

                    // now it's time to feed data to nodes
                    FeedDataToNodes(m_processedData, 1);

                    // Sending Point of View
                    m_Clock.CurrentScan += 1;
                }
            }
            return true;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="numberOfScansIn"></param>
        /// <returns></returns>
        public override bool ProcessData(float[] data, uint numberOfScansIn)
        {
            for (int inScan = 0; inScan < numberOfScansIn; inScan++)
            {
                int chOut = 0;
                long pointer = inScan;
                if (m_resampledDataSampleRate != m_dataSampleRate)
                {
                    pointer = pointer * m_dataSampleInEpochMaxOutput / m_scansToProcessOnOneStep;
                }
                // Same selection and packing as the other overloads, for float samples.
                float[] scanIn = new float[m_nchanIn];
                for (int i = 0; i < m_nchanSrc; i++)
                {
                    if (m_DataSource.ChannelInfos[i].Selected || m_nchanIn == m_nchanSrc)
                    {
                        scanIn[chOut] = data[inScan * m_nchanSrc + i];
                        chOut++;
                    }
                }
                m_bufferIn.AddData(scanIn, 1);
                m_bufferIn.Clock.CurrentScan += 1;
                m_processedScans++;
                // Same step trigger as the other overloads. A step here can happen in the middle
                // of an incoming block.
                if (m_processedScans % m_scansToProcessOnOneStep == 0)
                {
                    // Process filtering when output buffer is full
                    if (m_corruptedData)
                    {
                        for (int i = 0; i < m_processedData.Length; i++)
                        {
                            m_processedData[i] = 0.0;
                        }
                    }
                    else
                    {
                        ProcessEdt(m_bufferIn, this.m_processedData);
                    }
                    FeedDataToNodes(m_processedData, 1);
                    m_Clock.CurrentScan += 1;
                }
            }
            return true;
        }

        // Reset all local & counters
        // performs reset processing
        /// <summary>
        /// 
        /// </summary>
        /// <param name="timeStamp"></param>
        public override void ResetProcessing(DateTime timeStamp)
        {
            // Only a filter that has counted scans clears its counter. The analyzer itself is
            // reset unless the time stamp is default(DateTime), and the base reset runs in every
            // case.
            if (m_processedScans != 0)
            {
                m_processedScans = 0;
                if (timeStamp != default(DateTime))
                {
                    m_edtAnalyzer.ResetAnalyzer();
                }
            }
            base.ResetProcessing(timeStamp);
        }

        /// <summary>
        /// a new EDT processing routine
        /// </summary>
        private bool ProcessEdt(DataBufferT bufferIn, double[] processedData)
        {
            int nr;
            // The profile is fetched once here for the background test and the spike-match
            // reactions. The seizure loop reads its settings through Seizures, and seizure events
            // re-read the profile for their reactions.
            EdtProfile profile = m_edtAnalyzer.EdtSettings.GetCurrentProfile();
            // Background
            if (!m_BgCalculated && profile.m_bgSettings.bgMode == BackgroundModes.Custom)
            {
                // In Custom mode, until BgCalculated is set from outside, each step only fixes
                // each channel's background onset one step before the exam scan (for example, exam
                // scan 1000 with a 250-scan step gives 750) and runs background calculation. No
                // spike or seizure output is written on these steps.
                foreach (ChannelEdt chedt in m_ChannelEdtArray)
                {
                    chedt.BgWaveTrain.SetTrainOnsetScanIfNotSet((uint) // equals to start points
                        (m_bufferIn.ExamScan - m_scansToProcessOnOneStep));
                }
                // Zero background results give false and any other count gives true. Both return
                // before spike detection.
                nr = m_ChannelEdtArray.DoBgCalculation();
                if (nr == 0)
                { // no WT's detected
                    return false;
                }
                else
                {
                    return true;
                }
            }
            // Matching spikes
            m_ChannelEdtArray.SetTrainsOnsetScanIfNotSet((uint)
                (m_bufferIn.ExamScan - m_scansToProcessOnOneStep));
            // If spike detection reports zero, the method returns before the seizure loop and
            // leaves the output array untouched.
            nr = m_ChannelEdtArray.DoSpikeDetection();
            if(nr == 0)     // no Wt's detected
            {
                return false;
            }

            // Running seizure detection
            {
                // Counts the output slots written in this call, following the same order and tests
                // that SetupFromDataSource used to build the output channels.
                int ch = 0;
                string name = m_edtAnalyzer.Name;
                double[] output = processedData;
                foreach (SeizureSettings seizure in this.Seizures)
                {
                    if (seizure.numberOfSpikeMatchesPerSec.on && (int)seizure.numberOfSpikeMatchesPerSec.From > 0)
                    {
                        // Important to run for all channels even if the result is ignored
                        uint channelsThreshold = (uint)(seizure.matchingChannelsThresholdPct * m_ChannelEdtArray.Count / 100.0);
                        if (channelsThreshold >= 2)
                        {
                            List<ScanDesc> scanDescriptors = null;
                            // The number of spike matches required within the interval. For
                            // example, 2 per second over 5 s gives 10, truncated to uint.
                            uint threshold = (uint)(seizure.numberOfSpikeMatchesPerSec.From * seizure.intervalSec);

                            List<WaveDistribution> seizureWaveDist =
                                this.m_ChannelEdtArray.DoSeizureDetection(threshold, channelsThreshold,
                                    seizure.matchingChannelsDelta, out scanDescriptors);
                            // With no seizure found but some matches, a blue spike-match event is
                            // stamped at the first matching scan and passed to the profile's
                            // reactions. A failure to build its XML is swallowed and its text
                            // stays as constructed.
                            if (seizureWaveDist == null || seizureWaveDist.Count == 0)
                            {
                                // Generate event if only a single matching observed
                                if (scanDescriptors != null && scanDescriptors.Count > 0)
                                {
                                    ulong scan = scanDescriptors[0].Scan;
                                    string title = "Spike matches";

                                    SpikeMatchEvent spikeMatchEvent = new SpikeMatchEvent(
                                        DataSource.Clock.GetDateTime(scan),
                                        "Doctor_Comment", null, name, title, "Blue");
                                    try
                                    {
                                        spikeMatchEvent.text =
                                            spikeMatchEvent.CreateEventXml(scanDescriptors);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    spikeMatchEvent.Tag = m_edtAnalyzer;
                                    DataEvents.React(spikeMatchEvent, profile.Reactions, m_edtAnalyzer.Node);
                                    // The output is matches per second over the interval. For
                                    // example, 12 matches in 4 s gives 3.0.
                                    output[ch++] = (double)scanDescriptors.Count / seizure.intervalSec;
                                }
                                else
                                {
                                    output[ch++] = 0.0;
                                }
                            }
                            else
                            {
                                // The seizure branch reports the same rate as above even when no
                                // new event is raised.
                                output[ch++] = (double)scanDescriptors.Count / seizure.intervalSec;

                                ulong lastSeizureScan = scanDescriptors[0].Scan;
                                // An event is raised for the first seizure, or when its first scan
                                // is more than sleepSec worth of source scans after the last
                                // event. For example, 30 s at 256 Hz means more than 7680 scans
                                // later. The difference is unsigned, so an earlier scan wraps to a
                                // large value and passes.
                                if (this.m_LastSeizureEventScan == 0 ||
                                    (lastSeizureScan - this.m_LastSeizureEventScan) > seizure.sleepSec * this.DataSource.Clock.MasterSampleRate)
                                {
                                    m_LastSeizureEventScan = lastSeizureScan;

                                    // Generate seizure event
                                    string channelsStr = "";
                                    // Channel names are joined with ';', the trailing separator is
                                    // trimmed, and the string is split into an array for the event
                                    // and shown comma-separated in the description. For example,
                                    // "Fp1;F3;" becomes ["Fp1","F3"] and "Fp1, F3".
                                    foreach (WaveDistribution foundChannel in seizureWaveDist)
                                    {
                                        channelsStr += foundChannel.ChannelName + ";";
                                    }
                                    channelsStr = channelsStr.Trim(';');

                                    string[] channelNames = channelsStr.Split(';');
                                    channelsStr = channelsStr.Replace(";", ", ");

                                    string seizureDescr = seizure.name + " in channels: " + channelsStr;
                                    SeizureMultiChannel eegEvent = new SeizureMultiChannel(
                                        DataSource.Clock.GetDateTime((long)m_LastSeizureEventScan),
                                        "Seizure", channelNames, base.Name, seizureDescr, "Red");
                                    eegEvent.Tag = m_edtAnalyzer;
                                    eegEvent.text = eegEvent.CreateEventXml(seizureWaveDist, scanDescriptors);
                                    // The reactions receive the event while its text still holds
                                    // the XML built from the distributions and matching scans.
                                    DataEvents.React(eegEvent, m_edtAnalyzer.EdtSettings.GetCurrentProfile().Reactions, m_edtAnalyzer.Node);

                                    // Report seizure to common events
                                    eegEvent.text = "Seizure " + seizureDescr;
                                    // The text is replaced only after the reactions have run, so
                                    // the common event carries the short description.
                                    GenerateEvent(eegEvent);
                                }
                            }
                        }
                    }
                }
            }
            // True means detection ran this step, even when no output channel qualified.
            return true;
        }
    }
}
