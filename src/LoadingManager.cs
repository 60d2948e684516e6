/*
 * Singleton around the loading overlay's alpha tween. Showing plays the tween forward; hiding
 * plays it in reverse only when the panel is not already transparent, so hiding an already hidden
 * overlay starts no tween.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour {
    static LoadingManager _instance = null;
    public static LoadingManager Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(LoadingManager)) as LoadingManager;
            }
            return _instance;
        }
    }

    public TweenAlpha tweenAlpha;
    public UIPanel uiPanel;

    public void ShowLoadingScreen() {
        tweenAlpha.PlayForward();
    }

    public void HideLoadingScreen() {
        if(uiPanel.alpha != 0.0f) {
            tweenAlpha.PlayReverse();
        }
    }
}
