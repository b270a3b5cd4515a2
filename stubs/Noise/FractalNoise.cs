// Replacement for the outside fractal noise code that DigTriggerAlpha and SmoothRandom call, written
// from its callers: octaves of Perlin noise summed as a hybrid multifractal. H sets how fast the
// octaves' weights fall, lacunarity the frequency step between octaves, and a fractional octave
// count adds that share of one more octave.
using System;

public class FractalNoise
{
    readonly Perlin noise;
    readonly float lacunarity;
    readonly float octaves;
    readonly float[] exponents;

    public FractalNoise(float h, float lacunarity, float octaves) : this(h, lacunarity, octaves, new Perlin()) { }

    public FractalNoise(float h, float lacunarity, float octaves, Perlin noise)
    {
        this.noise = noise;
        this.lacunarity = lacunarity;
        this.octaves = octaves;
        exponents = new float[(int)octaves + 1];
        for (int i = 0; i < exponents.Length; i++) exponents[i] = (float)Math.Pow(lacunarity, -i * h);
    }

    /// <summary>
    /// Each octave adds (noise + offset) scaled by its exponent and by the running weight, so rough
    /// detail grows where the lower octaves are high and stays smooth where they are low.
    /// </summary>
    public float HybridMultifractal(float x, float y, float offset)
    {
        float result = (noise.Noise(x, y) + offset) * exponents[0];
        float weight = result;
        x *= lacunarity;
        y *= lacunarity;
        int i = 1;
        for (; i < (int)octaves; i++)
        {
            if (weight > 1) weight = 1;
            float signal = (noise.Noise(x, y) + offset) * exponents[i];
            result += weight * signal;
            weight *= signal;
            x *= lacunarity;
            y *= lacunarity;
        }
        float remainder = octaves - (int)octaves;
        if (remainder > 0) result += remainder * noise.Noise(x, y) * exponents[i];
        return result;
    }
}
