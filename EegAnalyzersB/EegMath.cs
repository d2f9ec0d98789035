using System;
using System.Runtime.InteropServices;

namespace EegAnalyzersB
{
	[ComVisible(false)]
	public static class EegMath
	{
		/// <summary>
		/// Replaces N points of a signal (N a power of two) by its one-sided power spectrum: entry k,
		/// for k = 0 .. N/2, is the power at k/N of the sample rate, and the entries past N/2 become
		/// 0. A sine of amplitude A on bin k (0 < k < N/2) gives A*A/2 there.
		/// </summary>
		public static void PowerSpectrum(float[] data)
		{
			int n = data.Length;
			double[] re = new double[n];
			double[] im = new double[n];
			// Bit-reversed copy, then radix-2 butterflies.
			for (int i = 0, j = 0; i < n; i++)
			{
				re[j] = data[i];
				int bit = n >> 1;
				while (bit >= 1 && (j & bit) != 0)
				{
					j ^= bit;
					bit >>= 1;
				}
				j |= bit;
			}
			for (int size = 2; size <= n; size <<= 1)
			{
				double angle = -2 * Math.PI / size;
				for (int start = 0; start < n; start += size)
				{
					for (int k = 0; k < size / 2; k++)
					{
						double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
						int a = start + k, b = a + size / 2;
						double tr = re[b] * wr - im[b] * wi;
						double ti = re[b] * wi + im[b] * wr;
						re[b] = re[a] - tr;
						im[b] = im[a] - ti;
						re[a] += tr;
						im[a] += ti;
					}
				}
			}
			for (int k = 0; k < n; k++)
			{
				// The bins between 0 and N/2 also hold the power of their mirror bins.
				double scale = (k == 0 || k == n / 2) ? 1.0 : 2.0;
				data[k] = k > n / 2 ? 0 : (float)(scale * (re[k] * re[k] + im[k] * im[k]) / ((double)n * n));
			}
		}
	}
}
