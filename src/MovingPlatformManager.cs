using UnityEngine;

/// <summary>
/// Holds no behaviour yet.
/// </summary>
public class MovingPlatformManager : MonoBehaviour {

	void Start(){
	}
	
	
}
