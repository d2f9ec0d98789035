// PLACEHOLDER (compile only): replaced by the pulse-generator work.
using System.Windows.Forms;
using PulseGenPluginB;

namespace BspB.UserInterface
{
	public class EditSettingsForm : Form
	{
		private PulseGeneratorSettings m_Settings;
		public EditSettingsForm(PulseGeneratorSettings settings) { m_Settings = settings; }
		public PulseGeneratorSettings Settings { get { return m_Settings; } }
	}
}
