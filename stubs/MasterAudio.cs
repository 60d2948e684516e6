// Stand-in for the Master Audio add-on: prints each sound played, bus volume changes and the playlist's
// state; nothing is heard.
using System.Globalization;
using UnityEngine;

public static class MasterAudio
{
	public static void PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null)
	{
		Engine.Say("Sound: " + sType + (pitch.HasValue ? " (pitch " + pitch.Value.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
	}

	public static void TriggerPlaylistClip(string clipName) { Engine.Say("Music: playing " + clipName); }
	public static void ResumePlaylist() { Engine.Say("Music: playing"); }
	public static void PausePlaylist() { Engine.Say("Music: paused"); }
	public static void MutePlaylist() { Engine.Say("Music: muted"); }
	public static void UnmutePlaylist() { Engine.Say("Music: unmuted"); }

	public static void SetBusVolumeByName(string busName, float volume)
	{
		Engine.Say("Bus " + busName + " volume " + volume.ToString(CultureInfo.InvariantCulture));
	}
}
