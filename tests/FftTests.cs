/*
 * Transforms a sine of 10 cycles over 1024 samples. Magnitude 0.5 at bins 10 and 1014 (1024 − 10),
 * rather than 512, shows the forward pass (sign 1) divides by N, and the inverse (sign −1) gives
 * the signal back unscaled.
 */
using System;
using System.Linq;
using Xunit;

public class FftTests
{
	[Fact]
	public void SineEnergyLandsInItsBinAndTheInverseGivesItBack()
	{
		float[] signal = Enumerable.Range(0, 1024).Select(i => (float)Math.Sin(2 * Math.PI * 10 * i / 1024)).ToArray();
		float[] re = (float[])signal.Clone(), im = new float[1024];
		FFT.Fft(re, im, 1);
		float[] magnitude = re.Zip(im, (r, i) => (float)Math.Sqrt(r * r + i * i)).ToArray();
		Assert.Equal(0.5f, magnitude[10], 4);
		Assert.Equal(0.5f, magnitude[1014], 4);
		Assert.True(magnitude.Where((m, k) => k != 10 && k != 1014).All(m => m < 1e-4f));
		FFT.Fft(re, im, -1);
		for (int k = 0; k < 1024; k++) Assert.Equal(signal[k], re[k], 4);
	}
}
