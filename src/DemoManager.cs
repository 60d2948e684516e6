/*
 * Ends a demo run once the multiplier reaches 4. On GameManager.OnMultiplierChange it shows the
 * demo menu with the score, stops the player, saves data, clears patterns and plays the game-over
 * effects and sounds. It then polls each frame for Enter, Return or a left click, which slams the
 * cube and hides the menu. The handler is subscribed only while this object is enabled.
 */
using UnityEngine;
using System.Collections;

public class DemoManager : MonoBehaviour {
	public PlayerBlockInteractionModel player;
	public GameManager gameManager;
	public UILabel scoreLabel;
	public GameObject demoMenu;

	void OnEnable(){
		GameManager.OnMultiplierChange += EndTheDemo;
	}
	
	void OnDisable(){
		GameManager.OnMultiplierChange -= EndTheDemo;
	}


	private void EndTheDemo(){
		// Every multiplier change raises the event, so all levels other than 4 are ignored here.
		if(GameManager.multiplier == 4){
			scoreLabel.text = "SCORE: " + GameManager.score;
			demoMenu.SetActive(true);
			player.StopPlayerRun();
			gameManager.SaveGameData();
			BlockPatternManager.Instance.DespawnAllBlockPatterns();
			LevelManager.Instance.SetMenuSpeed();
			// Stops the GameManager routines, so the next run counts time and score once.
			gameManager.StopCoroutine("CountTime");
			gameManager.StopCoroutine("DepleteMultiplierMeter");
			gameManager.StopCoroutine("CountScore");
			FOVManager.Instance.StartWarpSpeed();
			FishEyeController.Instance.InterpolateFishEye(true);
			GameManager.currentPlane = VelociboxPlane.ground;
			MasterAudio.PlaySoundAndForget("CubeSlam");
			MasterAudio.PlaySoundAndForget("Disintegrate");
			MasterAudio.PlaySoundAndForget("Distortion");
			MasterAudio.PausePlaylist();
			MasterAudio.PlaySoundAndForget("Game Over");
			StartCoroutine("ListenForInputs");
		}
	}
	
	private IEnumerator ListenForInputs(){
		while(true){
			if(Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0)){
				PlayerStateManager.Instance.CubeSlam();
				MasterAudio.PlaySoundAndForget("Replay");
				demoMenu.SetActive(false);
				// Stopping all coroutines on this object ends this polling loop after the current
				// frame's yield.
				StopAllCoroutines();
			}
			yield return null;
		}
		
	}
}
