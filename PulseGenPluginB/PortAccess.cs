/*
 * Maps the Out32 and Inp32 exports of inpout32.Dll to static methods that write and read a short
 * at a port address.
 */
using System.Runtime.InteropServices;

namespace PulseGenPluginB
{
	public class PortAccess
	{
		[ DllImport("inpout32.Dll", EntryPoint = "Out32")]
		public static extern void _outp(short address, short data);
			
		[ DllImport("inpout32.Dll", EntryPoint = "Inp32")]
		public static extern short _inp(short address);

		public PortAccess()
		{}
	}
}
