/*
 * Destroys its GameObject once the attached particle system has no live particles.
 */
using UnityEngine;

public class ShurikenAutoDestruct : MonoBehaviour
{
	// This destroys particle after it is done playing
	void LateUpdate()
	{
		if (!particleSystem.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
