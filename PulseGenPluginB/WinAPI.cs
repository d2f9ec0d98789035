/*
 * Declares Kernel32's LoadLibrary and FreeLibrary, with the module handle as a uint, to load and
 * release libraries.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PulseGenPluginB
{
	public class WinAPI
	{
		[DllImport("Kernel32.dll")]
		public static extern uint LoadLibrary(string lpFilename); 
		
		[DllImport("Kernel32.dll")]
		public static extern bool FreeLibrary(uint hModule); 
		
		public WinAPI()
		{
		}
	}
}
