/*
 * Plays the ShowNewHighScore clip on its assigned Animation when asked; other code reaches it
 * through a singleton that is looked up lazily in the scene.
 */
using UnityEngine;

public class HighScoreBannerManager : MonoBehaviour {
	public Animation _animation;
	private static HighScoreBannerManager _instance;

	public static HighScoreBannerManager Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(HighScoreBannerManager)) as HighScoreBannerManager;
			}
			
			
			return _instance;
		}
	}

	public void ShowNewHighScore(){
		_animation.Play("ShowNewHighScore");
	}
}
