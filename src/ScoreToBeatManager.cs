/*
 * Shows the stored highest score as the score to beat and plays an animation when one exists;
 * Instance finds the scene's copy on first use and caches it.
 */
using UnityEngine;

public class ScoreToBeatManager : MonoBehaviour
{
    public UILabel scoreToBeatLabel;
    public Animation _anim;
    private static ScoreToBeatManager _instance;

    public static ScoreToBeatManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ScoreToBeatManager)) as ScoreToBeatManager;
            }

            return _instance;
        }
    }

    public void GetAndShowHighscore()
    {
        int highestScore = PlayerPrefs.GetInt("HighestScore");

        scoreToBeatLabel.text = highestScore.ToString();

        // GetInt returns 0 when HighestScore was never saved, so a zero shows in the label without
        // the animation playing.
        if (highestScore != 0)
        {
            _anim.Play();
        }
    }
}
