// Replacement for the outside Perlin noise code that DigTriggerAlpha hands to FractalNoise: 2D
// gradient noise, written from its callers. Values lie in about -1..1 and vary smoothly.
using System;

public class Perlin
{
    const int SIZE = 256;
    readonly int[] permutation = new int[SIZE * 2];
    readonly float[] gradientX = new float[SIZE], gradientY = new float[SIZE];

    public Perlin()
    {
        Random random = new Random(0);
        for (int i = 0; i < SIZE; i++)
        {
            double angle = random.NextDouble() * 2 * Math.PI;
            gradientX[i] = (float)Math.Cos(angle);
            gradientY[i] = (float)Math.Sin(angle);
            permutation[i] = i;
        }
        for (int i = SIZE - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);
            int swap = permutation[i];
            permutation[i] = permutation[j];
            permutation[j] = swap;
        }
        for (int i = 0; i < SIZE; i++) permutation[SIZE + i] = permutation[i];
    }

    public float Noise(float x, float y)
    {
        int cellX = (int)Math.Floor(x), cellY = (int)Math.Floor(y);
        float fx = x - cellX, fy = y - cellY;
        int ix = cellX & (SIZE - 1), iy = cellY & (SIZE - 1);
        float u = Fade(fx), v = Fade(fy);
        float a = Lerp(u, Corner(ix, iy, fx, fy), Corner(ix + 1, iy, fx - 1, fy));
        float b = Lerp(u, Corner(ix, iy + 1, fx, fy - 1), Corner(ix + 1, iy + 1, fx - 1, fy - 1));
        return Lerp(v, a, b) * 1.41421356f;
    }

    float Corner(int ix, int iy, float dx, float dy)
    {
        int g = permutation[permutation[ix] + iy];
        return gradientX[g] * dx + gradientY[g] * dy;
    }

    static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
    static float Lerp(float t, float a, float b) { return a + t * (b - a); }
}
