/*
 * Confirming this game-over entry hides the game-over screen, calls CubeSlam on the player, plays
 * a sound and stops menu input.
 */
using UnityEngine;

public class ReplayButton : MonoBehaviour {

    public MenuNavigation menuNavigation;

    public void ConfirmSelection()
    {
        GameOverManager.Instance.HideGameOver();
        PlayerStateManager.Instance.CubeSlam();
        MasterAudio.PlaySoundAndForget("Replay");
        menuNavigation.StopListenForInputs();
    }
}
