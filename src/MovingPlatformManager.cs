using UnityEngine;

/// <summary>
/// Moves its block pattern toward the player at the level's speed.
/// </summary>
public class MovingPlatformManager : MonoBehaviour {

	void Start(){
	}
	
	void Update(){
		transform.position -= Vector3.forward * LevelManager.blockPatternSpeed * LevelManager.timeDilation * Time.deltaTime;
	}
}
