// PLACEHOLDER (compile only): replaced by the options-dialog work.
using System.Windows.Forms;

namespace EdtAnalyzer
{
	public class WaveThresholdOptions : UserControl
	{
		public WaveThresholdOptions(ThresholdSettingsUV uv, ThresholdSettingsMsec msec, double[] currentThresholdsUV, double[] currentThresholdsMsec, ChannelEdtArray channels) { Tag = "Thresholds"; }
		public void ControlsToSettings(ThresholdSettingsUV uv, ThresholdSettingsMsec msec) { }
	}

	public class WaveAdvancedOptions : UserControl
	{
		public WaveAdvancedOptions(WaveTrainSettings s) { Tag = "Advanced"; }
		public void ControlsToSettings(WaveTrainSettings s) { }
	}

	public class BeepSetupForm : Form
	{
		public long Frequency;
		public long Duration;
	}

	public class SoundSetupForm : Form
	{
		public string SoundFileName;
	}
}
