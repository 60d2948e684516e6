/*
 * Toggles sound effects from a settings entry. It saves the choice in PlayerPrefs under
 * SoundEnabled, sets GameManager.soundOn, sets the Game, VoiceOver and UI buses to full or zero
 * volume, and shows or hides a check mark.
 */
using UnityEngine;

public class SoundToggleButton : MonoBehaviour
{
    public GameObject checkMark;

    // Use this for initialization
    void Start()
    {
        InitializeSoundSettings();
    }

    void InitializeSoundSettings()
    {
        if (PlayerPrefs.HasKey("SoundEnabled"))
        {
            // A stored 0 silences the three buses; 1 or any other value restores them.
            switch (PlayerPrefs.GetInt("SoundEnabled"))
            {
                case 0:
                    DisableSound();
                    break;
                case 1:
                    EnableSound();
                    break;
                default:
                    EnableSound();
                    break;
            }
        }
        else
        {
            // With no saved key only the default is written; soundOn, the bus volumes and the
            // check mark keep their current state.
            PlayerPrefs.SetInt("SoundEnabled", 1);
        }
    }

    public void ConfirmSelection()
    {
        MasterAudio.PlaySoundAndForget("Confirm");

        // Each confirm flips the current soundOn state.
        if (GameManager.soundOn)
        {
            DisableSound();
        }
        else if (!GameManager.soundOn)
        {
            EnableSound();
        }
    }

    public void EnableSound()
    {
        PlayerPrefs.SetInt("SoundEnabled", 1);
        GameManager.soundOn = true;

        MasterAudio.SetBusVolumeByName("Game", 1.0f);
        MasterAudio.SetBusVolumeByName("VoiceOver", 1.0f);
        MasterAudio.SetBusVolumeByName("UI", 1.0f);

        checkMark.SetActive(true);
    }

    public void DisableSound()
    {
        PlayerPrefs.SetInt("SoundEnabled", 0);
        GameManager.soundOn = false;

        MasterAudio.SetBusVolumeByName("Game", 0.0f);
        MasterAudio.SetBusVolumeByName("VoiceOver", 0.0f);
        MasterAudio.SetBusVolumeByName("UI", 0.0f);

        checkMark.SetActive(false);
    }

}
