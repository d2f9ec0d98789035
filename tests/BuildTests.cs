using EegAnalyzersB;
using Xunit;

namespace Tests
{
	public class TrialTests
	{
		[Fact]
		public void TrialCheckRefusesWithoutInstallerKeys()
		{
			TrialManager trialManager = new TrialManager("EEG Spike and Seizure Detector",
				@"SOFTWARE\CLASSES\CLSID\{4F8F81DE-281E-40cd-B739-8120712E3DB7}",
				@"SOFTWARE\CLASSES\CLSID\{59508260-8203-45c7-9861-B6943D3F132E}", 37985, 60);
			Assert.False(trialManager.CheckTrialStatus());
		}
	}
}
