/*
 * Samples one shared FractalNoise, created on first use, at a parameter that grows with Time.time
 * times speed.
 */
using UnityEngine;

/// <summary>
/// Provides smoothly varying random values based on fractal noise.
/// </summary>
public class SmoothRandom {

	static FractalNoise s_Noise;

	public static Vector3 GetVector3 (float speed){
		float p = Time.time * 0.01f * speed;
		return new Vector3(
			Get().HybridMultifractal(p, 15.73f, 0.58f),
			Get().HybridMultifractal(p, 63.94f, 0.58f),
			Get().HybridMultifractal(p, 0.2f, 0.58f));
	}

	public static float Get (float speed){
		float p = Time.time * 0.01f * speed;
		// The extra 0.01 factor makes this value advance 100 times slower than GetVector3 at the
		// same speed.
		return Get().HybridMultifractal(p * 0.01f, 15.7f, 0.65f);
	}

	static FractalNoise Get (){
		if (s_Noise == null){
			s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
		}
		return s_Noise;
	}
}
