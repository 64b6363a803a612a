using UnityEngine;

/// <summary>
/// Particle systems that start and stop together.
/// </summary>
[System.Serializable]
public class ParticleBatch
{
	public ParticleSystem[] particles;
	
	public void Play()
	{
		foreach (ParticleSystem ps in particles)
			ps.Play();
	}
	
	public void Stop()
	{
		foreach (ParticleSystem ps in particles)
			ps.Stop();
	}
}
