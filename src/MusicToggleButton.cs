/*
 * Toggles game music from a settings entry. It saves the choice in PlayerPrefs under MusicEnabled,
 * sets GameManager.musicOn, mutes or unmutes the playlist, and shows or hides a check mark.
 */
using UnityEngine;

public class MusicToggleButton : MonoBehaviour
{
    public GameObject checkMark;

    // Use this for initialization
    void Start()
    {
        InitializeMusicSettings();
    }

    void InitializeMusicSettings()
    {
        if (PlayerPrefs.HasKey("MusicEnabled"))
        {
            // A stored 0 turns music off; 1 or any other value turns it on.
            switch (PlayerPrefs.GetInt("MusicEnabled"))
            {
                case 0:
                    DisableMusic();
                    break;
                case 1:
                    EnableMusic();
                    break;
                default:
                    EnableMusic();
                    break;
            }
        }
        else
        {
            // With no saved key only the default is written; musicOn, the playlist and the check
            // mark are left as they were.
            PlayerPrefs.SetInt("MusicEnabled", 1);
        }
    }

    public void ConfirmSelection()
    {
        MasterAudio.PlaySoundAndForget("Confirm");

        // Each confirm flips the current musicOn state.
        if (GameManager.musicOn)
        {
            DisableMusic();
        }
        else if (!GameManager.musicOn)
        {
            EnableMusic();
        }
    }

    public void EnableMusic()
    {
        PlayerPrefs.SetInt("MusicEnabled", 1);
        GameManager.musicOn = true;

        MasterAudio.UnmutePlaylist();

        checkMark.SetActive(true);
    }

    public void DisableMusic()
    {
        PlayerPrefs.SetInt("MusicEnabled", 0);
        GameManager.musicOn = false;

        MasterAudio.MutePlaylist();

        checkMark.SetActive(false);
    }

}
