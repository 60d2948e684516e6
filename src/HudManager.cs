/*
 * Singleton that switches between the in-game HUD and pause panels. Each Show method first
 * disables both, so at most one of them is enabled. The game-over screen is handed to
 * GameOverManager, whose panel HideAllPanels does not touch.
 */
using UnityEngine;

public class HudManager : MonoBehaviour {
    static HudManager _instance = null;
    public static HudManager Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(HudManager)) as HudManager;
            }
            return _instance;
        }
    }

    public UIPanel gameHudPanel;
    public UIPanel pausePanel;

    public GameOverManager gameOverManager;

    void Start() {
        // Both panels begin disabled until a Show method is called.
        HideAllPanels();
    }
	
    public void HideAllPanels() {
        gameHudPanel.enabled = false;
        pausePanel.enabled = false;
    }

    public void ShowGameHudPanel() {
        HideAllPanels();
        gameHudPanel.enabled = true;
    }

    public void ShowGameOverPanel() {
        HideAllPanels();
        gameOverManager.ShowGameOver();
    }

    public void ShowPausePanel() {
        HideAllPanels();
        pausePanel.enabled = true;
    }
}
