/*
 * Returns a pooled particle effect to EffectsPool, either after lifeTime seconds or, when lifeTime
 * is 0, as soon as its particles have finished.
 */
using UnityEngine;

public class ShurikenSelfDespawn : MonoBehaviour
{
	public float lifeTime;
	ParticleSystem _particleSystem;
	Transform _transform;

	bool pooledSelf;


	void Start()
	{
		_particleSystem = particleSystem;
		_transform = transform;
	}


	void OnEnable()
	{
		// The first enable only sets pooledSelf, so timed despawns are scheduled only from the
		// second enable on.
		if (pooledSelf)
		{
			// only continue if lifetime is not set to 0
			if (lifeTime > 0)
			{
				Invoke("DespawnParticle", lifeTime);
			}
		}
		else
		{
			pooledSelf = true;
		}
	}


	void Update()
	{
		// ignore lifetime's arbitrary value when it is set to 0 then despawn particle
		if (lifeTime == 0)
		{
			if (!_particleSystem.IsAlive())
			{
				DespawnParticle();
			}
		}
	}


	void DespawnParticle()
	{
		// only despawn if self is active
		if (enabled)
		{
			PathologicalGames.PoolManager.Pools["EffectsPool"].Despawn(_transform);
		}
	}
}
