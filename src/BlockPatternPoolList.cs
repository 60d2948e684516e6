/*
 * Holds the pattern prefabs that one multiplier level draws from by index.
 */
using UnityEngine;

public class BlockPatternPoolList : MonoBehaviour {
	public Transform[] blockPatterns;
}
