/*
 * Runs a play session and keeps its state in statics that other components read: score, chain,
 * multiplier level (1–9), meter, plane and run time. StartGame resets that state through
 * InitializeGameVariables, starts the time, meter and score coroutines and spawns the first
 * pattern. StopGame stops those coroutines, saves through SaveGameData and shows the game-over
 * panel. AddScore adds base points and fills a pool that CountScore pays out as bonus points every
 * 0.1 s. AddMultiplierMeter fills the meter and raises the level once the meter reaches
 * MultiplierMeter.NextRequiredMeter.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	public static string playerName = "DEFAULT";
	public bool demo;
	public string leaderboardIdA;
	public string leaderboardIdB;
	public string leaderboardIdC;
	public bool hideCursor = true;
	
	public Transform player;
	//ADMIN PANEL
	public int multiplierOverride;
	
	//MANAGED VARIABLES -> MACHINE CONTROLLED
	public static int scoreChainTime = -1;
	/// <summary>
	/// Chain length, where 1 means no chain. Each hit inside a running chain window adds one, and
	/// the value multiplies the per-tick bonus in CountScore.
	/// </summary>
	public static int scoreChain = 1;
	public static int multiplier = 1;
	public static VelociboxPlane currentPlane = VelociboxPlane.ground;
	
	//RECORDED VARIABLES -> SAVED INFORMATION
	public static int score;
	public static float multiplierMeter;
	public static float runTime;
	public static int cubesCollectedThisSession;
	
	//AUDIO VARIABLES:
	public static bool soundOn = true;
	public static bool musicOn = true;
	public static bool pointScoringEnabled = true;
	public static bool meterScoringEnabled = true;
	private bool musicBegan;
	
	//LOCAL VARIABLES
	private GameState gameState = GameState.gameStopped;
	/// <summary>
	/// Remaining bonus ticks for CountScore: -1 after a reset, 30 on an unchained hit and at most
	/// 60 while chaining.
	/// </summary>
	private int scorePool;
	
	public static bool didAchieveHighestScoreThisRound;
	public static bool didAchieveHighestMultiplierThisRound;
	private bool didAchieveScoreChainTwo;
	private bool announcedNewHighScore;
	/// <summary>
	/// The stored best score at run start. A value of 0 means no record exists, and it suppresses
	/// the new-high-score sound.
	/// </summary>
	private int currentHighScore;
	
	private static GameManager _instance;
	
	public static GameManager Instance {
		get {
			// Found lazily and cached; while none exists in the scene, each access searches again
			// and returns null.
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			
			
			return _instance;
		}
	}
	
	public delegate void MultiplierChangeHandler();
	public static event MultiplierChangeHandler OnMultiplierChange;
	
	public delegate void LevelMaterialSwapHandler(int materialID);
	public static event LevelMaterialSwapHandler OnMaterialSwap;
	
	void Start(){
		Application.targetFrameRate = 60; //BROWSER OPTIMIZATION
		if(hideCursor){
			Screen.showCursor = false;
		}
	}

	public void StartGame(){
		// The multiplier is reset here first, so the speed call below uses the starting level.
		InitializeGameVariables();
		cubesCollectedThisSession = 0;
		FOVManager.Instance.StartWarpSpeed();
		LevelManager.Instance.SetSpeedsBasedOnMultiplierLevel(multiplier);
		Thinksquirrel.Utilities.CameraShake.ShakeAll();
		StartCoroutine("CountTime");
		StartCoroutine("DepleteMultiplierMeter");
		StartCoroutine("CountScore");
		PlaneDissolver.Instance.StopAllCoroutines();
		PlaneDissolver.Instance.StartCoroutine("DissolveInAll");
		HudManager.Instance.ShowGameHudPanel();
		BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);
		MasterAudio.PlaySoundAndForget("Begin");
		//PLAY MUSIC START FROM BEGINNING OR RESUME
		if(!musicBegan){
			musicBegan = true;
			MasterAudio.TriggerPlaylistClip("TranceRouteEdit1");
		}
		else{
			MasterAudio.ResumePlaylist();
		}
	}
	
	public void InitializeGameVariables(){
		gameState = GameState.gameRunning;
		score = 0;
		scorePool = -1;
		scoreChain = 1;
		scoreChainTime = -1;
		
		didAchieveScoreChainTwo = false;
		
		multiplier = 1; //GENERIC
		if(multiplierOverride > 0){
			multiplier = multiplierOverride;
		}
		
		multiplierMeter = 0;
		currentHighScore = PlayerPrefs.GetInt("HighestScore");
		didAchieveHighestScoreThisRound = false;
		didAchieveHighestMultiplierThisRound = false;
		announcedNewHighScore = false;
		// These events are raised with no null check, so each needs at least one subscriber when a
		// game starts.
		OnMultiplierChange();
		OnMaterialSwap(0);
		FogColourChanger.Instance.SetFogColour(0);
		MaxFeedbackController.Instance.DisableMaxFeedback();
		currentPlane = VelociboxPlane.ground;
		FishEyeController.Instance.InterpolateFishEye(false);
	}
	
	public void StopGame(){ //GAME OVER BECAUSE OF SCORE OR TIME
		gameState = GameState.gameStopped;
		Time.timeScale = 1f;
		SaveGameData();
		scoreChain = 1;
		BlockPatternManager.Instance.DespawnAllBlockPatterns();
		Thinksquirrel.Utilities.CameraShake.ShakeAll();
		LevelManager.Instance.SetMenuSpeed();
		StopCoroutine("CountTime");
		StopCoroutine("DepleteMultiplierMeter");
		StopCoroutine("CountScore");
		FOVManager.Instance.StartWarpSpeed();
		FishEyeController.Instance.InterpolateFishEye(true);
		currentPlane = VelociboxPlane.ground;
		HudManager.Instance.ShowGameOverPanel();
		MasterAudio.PlaySoundAndForget("CubeSlam");
		MasterAudio.PlaySoundAndForget("Disintegrate");
		MasterAudio.PlaySoundAndForget("Distortion");
		MasterAudio.PausePlaylist();
		MasterAudio.PlaySoundAndForget("Game Over");
	}
	
	public void SaveGameData(){
		// PlayerPrefs.GetInt returns 0 for a missing key, so the first saved run with a positive
		// score sets a record.
		int savedHighestScore = PlayerPrefs.GetInt("HighestScore");
		int savedHighestMultiplier = PlayerPrefs.GetInt("HighestMultiplier");
		
		if(score > savedHighestScore){
			PlayerPrefs.SetInt("HighestScore", score);
			didAchieveHighestScoreThisRound = true;
		}
		
		if(multiplier > savedHighestMultiplier){
			PlayerPrefs.SetInt("HighestMultiplier", multiplier);
			didAchieveHighestMultiplierThisRound = true;
		}
		
		// CountTime is stopped first so that runTime stays at 0 after it is added to the stored
		// total.
		StopCoroutine("CountTime");
		PlayerPrefs.SetFloat("TotalPlayTime", PlayerPrefs.GetFloat("TotalPlayTime") + runTime);
		runTime = 0;
		PlayerPrefs.SetInt("TotalSessions", PlayerPrefs.GetInt("TotalSessions") + 1);
		PlayerPrefs.SetInt("CubesCollected", PlayerPrefs.GetInt("CubesCollected") + cubesCollectedThisSession);
		cubesCollectedThisSession = 0;

		// The score is uploaded only when a player name other than the default is set.
		if(playerName != "DEFAULT"){
			ScoreoidManager.Instance.SaveScore(score);
		}
	}

	public void AddMultiplierMeter(int addAmount){
		if(gameState == GameState.gameRunning){
			if(meterScoringEnabled){
				// The meter and cube count grow only while meter scoring is on, but the level
				// check below still runs either way.
				multiplierMeter += addAmount;
				cubesCollectedThisSession++;
			}
			if(multiplier < 9){
				// On a level-up the meter goes back to 0, and patterns, speeds, warp and the
				// material and fog index (level - 1) are rebuilt. For example, reaching level 3
				// swaps to material 2.
				if(multiplierMeter >= MultiplierMeter.NextRequiredMeter(multiplier)){
					multiplier++;
					multiplierMeter = 0f;
					PlaneDissolver.Instance.StopAllCoroutines();
					PlaneDissolver.Instance.StartCoroutine("DissolveInAll");
					BlockPatternManager.Instance.DespawnAllBlockPatterns();
					BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);
					LevelManager.Instance.SetSpeedsBasedOnMultiplierLevel(multiplier);
					FOVManager.Instance.StartWarpSpeed();
					OnMaterialSwap(multiplier - 1);
					FogColourChanger.Instance.SetFogColour(multiplier - 1);
					OnMultiplierChange();
					MasterAudio.PlaySoundAndForget("CubeSlam");
					Thinksquirrel.Utilities.CameraShake.ShakeAll();
					AchievementPromptManager.Instance.ShowAchievementPrompt(multiplier);
					PlayerPrefs.SetInt("Achievement" + multiplier.ToString(), 1);
					// In demo mode, reaching level 4 or higher stops the run and replaces the
					// game-over text.
					if(demo && multiplier >= 4){
						PlayerBlockInteractionModel.Instance.StopPlayerRun();
						StopGame();
						DemoGameOverMessage.Instance.SetGameOverMessage("END OF DEMO");
					}
				}
				else if(scoreChain == 1){
					MasterAudio.PlaySoundAndForget("Multiplier", 1f, 1f);
				}
				else if(scoreChain == 2){
					MasterAudio.PlaySoundAndForget("Multiplier", 1f, 1.02f);
				}
				else if(scoreChain == 3){
					MasterAudio.PlaySoundAndForget("Multiplier", 1f, 1.04f);
				}
				else if(scoreChain == 4){
					MasterAudio.PlaySoundAndForget("Multiplier", 1f, 1.08f);
				}
				else if(scoreChain == 5){
					MasterAudio.PlaySoundAndForget("Multiplier", 1f, 1.12f);
				}
				else if(scoreChain >= 6){
					MasterAudio.PlaySoundAndForget("Multiplier", 1f, 1.15f);
				}
			}
			else{
				// At level 9 no higher level exists, so only the sounds play.
				MasterAudio.PlaySoundAndForget("Multiplier");
				MasterAudio.PlaySoundAndForget("CubeSlam");
				MasterAudio.PlaySoundAndForget("Disintegrate");
				MasterAudio.PlaySoundAndForget("Distortion");
			}
		}
	}
	
	private IEnumerator DepleteMultiplierMeter(){
		while(true){
			yield return null;
		}
	}
	
	public void AddScore(){
		if(pointScoringEnabled){
			// Base points scale with the level, e.g. 300 at multiplier 3.
			int multiplierModifier = 100 * multiplier;
			score += multiplierModifier;
			// A window above 0 means the previous hit is still within its 30 ticks of 0.1 s, about
			// 3 s, so the chain grows.
			if(scoreChainTime > 0){
				scoreChain++;
			}
			if(scoreChain > 1){
				didAchieveScoreChainTwo = true;
			}
			if(scoreChain == 1){
				scorePool = 30;
			}
			else{
				// A chained hit adds 20 ticks to the pool, capped at 60.
				scorePool = Mathf.Clamp(scorePool + 20, 0, 60);
			}
			scoreChainTime = 30;
		}
	}
	
	public IEnumerator CountScore(){
		while(true){
			if(scorePool > 0){
				int scoreChainBonus = 1;
				// Bonus per tick by pool size: above 50 gives 5, 41–50 gives 4, 31–40 gives 3,
				// 21–30 gives 2, and anything lower gives 1. For example, chain 2 with a pool of
				// 60 adds 10 per tick for the first 10 ticks.
				if(scorePool > 50){
					scoreChainBonus = 5;
				}
				else if(scorePool > 40){
					scoreChainBonus = 4;
				}
				else if(scorePool > 30){
					scoreChainBonus = 3;
				}
				else if(scorePool > 20){
					scoreChainBonus = 2;
				}
				else{
					scoreChainBonus = 1;
				}
				score += scoreChain * scoreChainBonus;
				scorePool--;
			}
			
			// When the window reaches 0 the chain ends and -1 marks it idle. While idle, the else
			// branch keeps lowering it past -1, which AddScore treats like -1 because it only
			// tests > 0.
			if(scoreChainTime == 0){
				if(didAchieveScoreChainTwo){
					MasterAudio.PlaySoundAndForget("PowerDown");
				}
				didAchieveScoreChainTwo = false;
				scorePool = 0;
				scoreChain = 1;
				scoreChainTime = -1;
			}
			else{
				scoreChainTime--;
			}
			
			// Announces a new high score at most once per run, and only when an earlier record
			// exists.
			if(score > currentHighScore && currentHighScore != 0 && !announcedNewHighScore){
				announcedNewHighScore = true;
				MasterAudio.PlaySoundAndForget("New HighScore Achieved");
			}
			// Each loop pass is one tick, so the pool and chain window count in 0.1 s steps.
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Adds up scaled frame time until SaveGameData or StopGame stops it.
	/// </summary>
	private IEnumerator CountTime(){
		runTime = 0f;
		while(true){
			runTime += Time.deltaTime;
			yield return null;
		}
	}
	
	
	private IEnumerator Debugger(){
		while(true){
			if(Input.GetKeyDown(KeyCode.Keypad0)){
				PlayerPrefs.DeleteAll();
				Debug.Log("Player Data Deleted");
			}
			
			if(Input.GetKeyDown(KeyCode.Keypad1)){
				FOVManager.Instance.StartWarpSpeed();
			}
			yield return null;
		}
	}
}
