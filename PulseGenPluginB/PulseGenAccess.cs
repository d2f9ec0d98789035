/*
 * Declares the native entry points of PulseGen.Dll, all using the Cdecl calling convention: an
 * initializer returning an int, setup calls for port levels and for pulse frequency and width,
 * start and stop calls, and calls that read or write short port, battery and error values.
 */
using System.Runtime.InteropServices;

namespace PulseGenPluginB
{
    public class PulseGenAccess
    {
        [DllImport("PulseGen.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Initialize();

        /// <summary>
        /// The four shorts match PortSettings' PortReg, LowLevel, HighLevel and BaseLevel in name
        /// and type.
        /// </summary>
        [DllImport("PulseGen.Dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void PortSetup(
            short portReg,
            short lowLevel,
            short highLevel,
            short baseLevel);

        /// <summary>
        /// Frequency is in hertz and width in microseconds, the units of PulseSettings' FreqHz and
        /// WidthMicroSec.
        /// </summary>
        [DllImport("PulseGen.Dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void PulseSetup(
            double freqHz,
            double pulseWidthMicroSec);

        [DllImport("PulseGen.Dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void StartGeneration();

        [DllImport("PulseGen.Dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void StopGeneration();

        /// <summary>
        /// Port state is passed as a short both ways, like the bit patterns held in PortSettings.
        /// </summary>
        [DllImport("PulseGen.Dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern short GetPortState();

        [DllImport("PulseGen.Dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPortState(short state);

        [DllImport("PulseGen.Dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern short GetBatteryState();

        [DllImport("PulseGen.Dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern short GetOutputError();
    }
}
