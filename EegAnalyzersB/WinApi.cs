using System;
using System.Diagnostics;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading;

namespace EegAnalyzersB
{
	/// <summary>
	/// System services the analyzers use: a beep, a sound file, an external program.
	/// </summary>
	[ComVisible(false)]
	public class WinApi
	{
		[Flags]
		public enum PlaySoundFlags : uint
		{
			SND_ASYNC = 0x0001,
			SND_FILENAME = 0x20000
		}

		public static bool Beep(uint frequency, uint durationMsec)
		{
			if (durationMsec > 0)
				Console.Beep((int)frequency, (int)durationMsec);
			return true;
		}

		/// <summary>
		/// Plays a wave file; with SND_ASYNC it returns without waiting for the end. The file is
		/// loaded first, so a missing or bad file fails here rather than on the playing thread.
		/// </summary>
		public static bool PlaySound(string fileName, IntPtr hmod, PlaySoundFlags flags)
		{
			SoundPlayer player = new SoundPlayer(fileName);
			player.Load();
			if ((flags & PlaySoundFlags.SND_ASYNC) != 0)
			{
				// A thread of its own, not one of the pool's: with no sound device playing never
				// ends, and the pool is kept for the pulse generator.
				Thread thread = new Thread(player.PlaySync);
				thread.IsBackground = true;
				thread.Start();
			}
			else
				player.PlaySync();
			return true;
		}

		public static Process StartProcess(string fileName, string arguments, bool waitForExit)
		{
			Process process = Process.Start(fileName, arguments);
			if (waitForExit && process != null)
				process.WaitForExit();
			return process;
		}
	}
}
