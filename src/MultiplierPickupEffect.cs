/*
 * Tints the particle system each time it is enabled, using multiplierPickupColour at index
 * multiplier minus one. Multiplier 1 uses entry 0, so the array needs as many entries as the
 * highest multiplier.
 */
using UnityEngine;

public class MultiplierPickupEffect : MonoBehaviour 
{
	ParticleSystem _particleSystem;
	public Color[] multiplierPickupColour;


	void OnEnable()
	{
		if (!_particleSystem)
		{
			_particleSystem = particleSystem;
		}

		// if multiplier is 0, just use previous color, or default color
		if (GameManager.multiplier != 0)
		{
			_particleSystem.startColor = multiplierPickupColour[GameManager.multiplier - 1];
		}
	}
}
