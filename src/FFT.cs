using System;

/// <summary>
/// In-place complex FFT over a power-of-two length. dir 1 is the forward transform, divided by the
/// length; dir -1 is the inverse.
/// </summary>
public static class FFT {

	public static void Fft(float[] re, float[] im, int dir) {
		int n = re.Length;
		// Bit-reversal permutation.
		for (int i = 1, j = 0; i < n; i++) {
			int bit = n >> 1;
			for (; (j & bit) != 0; bit >>= 1) j ^= bit;
			j ^= bit;
			if (i < j) {
				float t = re[i]; re[i] = re[j]; re[j] = t;
				t = im[i]; im[i] = im[j]; im[j] = t;
			}
		}
		// Butterflies; the twiddle factor turns by -2π·dir/len for each step k.
		for (int len = 2; len <= n; len <<= 1) {
			double ang = -2 * Math.PI * dir / len;
			double stepR = Math.Cos(ang), stepI = Math.Sin(ang);
			for (int i = 0; i < n; i += len) {
				double wr = 1, wi = 0;
				for (int k = 0; k < len / 2; k++) {
					int a = i + k, b = a + len / 2;
					double xr = re[b] * wr - im[b] * wi, xi = re[b] * wi + im[b] * wr;
					re[b] = (float)(re[a] - xr);
					im[b] = (float)(im[a] - xi);
					re[a] = (float)(re[a] + xr);
					im[a] = (float)(im[a] + xi);
					double t = wr * stepR - wi * stepI;
					wi = wr * stepI + wi * stepR;
					wr = t;
				}
			}
		}
		if (dir == 1) {
			for (int i = 0; i < n; i++) {
				re[i] /= n;
				im[i] /= n;
			}
		}
	}
}
