/*
 * Pauses by setting Time.timeScale to zero and resumes by restoring the scale in effect before
 * pausing, so a scale of 0.5 comes back as 0.5.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    float resumeTimeScale = 1.0f;

    public void TogglePause()
    {
        if (Time.timeScale != 0.0f)
        {
            resumeTimeScale = Time.timeScale;
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = resumeTimeScale;
        }
    }
}
