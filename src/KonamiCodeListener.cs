using UnityEngine;

/// <summary>
/// Builds a string of recognised key presses; it resets after 1 s with no new key, on any other
/// key or on a match.
/// </summary>
public class KonamiCodeListener : MonoBehaviour {
	private string keyLog = string.Empty;
	private float refreshTime;
	private bool isRecording;
	
	void Update(){
		if(isRecording){
			if(refreshTime > 0){
				refreshTime -= Time.deltaTime;
			}
			else if(refreshTime <= 0){
				keyLog = string.Empty;
				isRecording = false;
			}
		}
		
		// Several keys down in one frame log only the first match in this order.
		if(Input.anyKeyDown){
			isRecording = true;
			if(Input.GetKeyDown(KeyCode.UpArrow)){
				LogKey("U");
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow)){
				LogKey("D");
			}
			else if(Input.GetKeyDown(KeyCode.LeftArrow)){
				LogKey("L");
			}
			else if(Input.GetKeyDown(KeyCode.RightArrow)){
				LogKey("R");
			}
			else if(Input.GetKeyDown(KeyCode.B)){
				LogKey("B");
			}
			else if(Input.GetKeyDown(KeyCode.A)){
				LogKey("A");
			}
			else if(Input.anyKeyDown){
				keyLog = string.Empty;
				refreshTime = 0;
				isRecording = false;
			}
			
			// Exact match only, so extra keys logged before the sequence stop it from matching
			// until the log resets.
			if(keyLog == "UUDDLRLRBA"){
				keyLog = string.Empty;
				refreshTime = 0f;
				isRecording = false;
				RetroManager.Instance.ToggleRetro();
			}
			
		}
	}
	
	private void LogKey(string key){
		refreshTime = 1f;
		keyLog += key;
	}
}
