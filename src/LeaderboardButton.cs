/*
 * On confirm, plays a sound, starts the leaderboard fetch, and stops the menu's input loop so the
 * menu cannot move while the leaderboard is shown.
 */
using UnityEngine;

public class LeaderboardButton : MonoBehaviour {
    public LoopMenuNavigation menuNavigation;

    public void ConfirmSelection() {
        MasterAudio.PlaySoundAndForget("Confirm");
        LeaderboardManager.Instance.GetLeaderboardData();
        menuNavigation.StopListenForInputs();
    }
}
