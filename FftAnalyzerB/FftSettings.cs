/*
 * Holds the options for FFT-based spectrum analysis and its display as one mutable object that
 * other code reads and writes through properties. Each property is a bare get/set over a private
 * field, with no validation or change notification, so a value such as zero or a negative count is
 * stored exactly as given. Defaults come from the field initializers.
 */
namespace FftAnalyzerB
{
    public enum CsaMode { Csa, Dsa, Both };
    public enum DsaColors { Hot, Cold, ReverseHot, ReverseCold };
    public enum SpectralEdgeMode { Boxes, Lines, };

    public class FftSettings
    {
        private int m_epochLengthSec = 2;
        private float m_freqRangeHz = 30;
        private int m_numberOfPointsInFFT = 1024;
        private float m_yMax = 100;
        private bool m_averageWhenResampling = true;
        /// <summary>
        /// No initializer here, so the mode starts as the enum's first member, Csa; m_dsaColors
        /// likewise starts as Hot, m_spectralEdgeMode as Boxes, and the two uninitialized bools as
        /// false.
        /// </summary>
        private CsaMode m_csaMode;
        private DsaColors m_dsaColors;
        private string m_saveResultsFolder = "";
        private bool m_show0Hz;
        private bool m_spectralEdgeShow = true;
        /// <summary>
        /// Stored as a double with no range check, so values outside 0 to 100 are accepted
        /// unchanged.
        /// </summary>
        private double m_spectralEdgePercent = 95;
        private SpectralEdgeMode m_spectralEdgeMode;
        private bool m_artifactRejectionOn;
        private int m_artifactRejectionTraces = 20;


        public int EpochLengthSec
        {
            get { return m_epochLengthSec; }
            set { m_epochLengthSec = value; }
        }

        public float FreqRangeHz
        {
            get { return m_freqRangeHz; }
            set { m_freqRangeHz = value; }
        }

        public int NumberOfPointsInFFT
        {
            get { return m_numberOfPointsInFFT; }
            // The setter accepts any int; nothing in this class ties the point count to
            // EpochLengthSec or FreqRangeHz.
            set { m_numberOfPointsInFFT = value; }
        }

        public float Ymax
        {
            get { return m_yMax; }
            set { m_yMax = value; }
        }

        public bool AverageWhenResampling
        {
            get { return m_averageWhenResampling; }
            set { m_averageWhenResampling = value; }
        }

        public CsaMode CsaMode
        {
            get { return m_csaMode; }
            set { m_csaMode = value; }
        }

        public DsaColors DsaColors
        {
            get { return m_dsaColors; }
            set { m_dsaColors = value; }
        }


        public string SaveResultsFolder
        {
            get { return m_saveResultsFolder; }
            set { m_saveResultsFolder = value; }
        }

        public bool Show0Hz
        {
            get { return m_show0Hz; }
            set { m_show0Hz = value; }
        }

        public bool SpectralEdgeShow
        {
            get { return m_spectralEdgeShow; }
            set { m_spectralEdgeShow = value; }
        }

        public double SpectralEdgePercent
        {
            get { return m_spectralEdgePercent; }
            set { m_spectralEdgePercent = value; }
        }

        public SpectralEdgeMode SpectralEdgeMode
        {
            get { return m_spectralEdgeMode; }
            set { m_spectralEdgeMode = value; }
        }

        public bool ArtifactRejectionOn
        {
            get { return m_artifactRejectionOn; }
            set { m_artifactRejectionOn = value; }
        }

        public int ArtifactRejectionTraces
        {
            // Returned as stored; the getter does not consult ArtifactRejectionOn, so the count
            // keeps its value while rejection is off.
            get { return m_artifactRejectionTraces; }
            set { m_artifactRejectionTraces = value; }
        }
    }
}
