/*
 * Shows GameManager.score in a UILabel every frame, padded on the left with zeros to at least four
 * digits.
 */
using UnityEngine;

public class ScoreDisplay : MonoBehaviour
{
    public UILabel scoreLabel;
    private int _score;
    private string _scoreString = string.Empty;

    // Update is called once per frame
    void Update()
    {
        _score = GameManager.score;

        // 7 becomes 0007, 42 becomes 0042 and 999 becomes 0999; from 1000 up, for example 12345,
        // the number shows unpadded.
        if(_score < 10)
        {
            _scoreString = "000" + _score.ToString();
        }
        else if (_score < 100)
        {
            _scoreString = "00" + _score.ToString();
        }
        else if (_score < 1000)
        {
            _scoreString = "0" + _score.ToString();
        }
        else if (_score >= 1000)
        {
            _scoreString = _score.ToString();
        }

        scoreLabel.text = _scoreString;
    }

}
