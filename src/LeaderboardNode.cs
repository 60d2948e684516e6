/*
 * One leaderboard row. SetNode writes a zero-padded rank, the uppercased name and the score. It
 * then restarts a colour tween when the name equals GameManager.playerName; otherwise it stops the
 * tween and resets the background to white, so a reused row drops a previous highlight.
 */
using UnityEngine;

public class LeaderboardNode : MonoBehaviour {
    public UISprite backgroundSprite;
    public UILabel rankingLabel;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public TweenColor uiColor;

    /// <summary>
    /// Ranks are padded to seven digits: 5 gives "0000005" and 1234 gives "0001234". A negative
    /// rank gives an empty label for blank rows. Ranks from 1000000 to 10000000 match no branch and
    /// keep the plain text set on the first line.
    /// </summary>
    public void SetNode(int _rankingNumber, string _name, string _score) {
        rankingLabel.text = _rankingNumber.ToString();

        if(_rankingNumber < 0) {
            rankingLabel.text = string.Empty;
        } else if(_rankingNumber < 10) {
            rankingLabel.text = "000000" + _rankingNumber.ToString();
        } else if(_rankingNumber < 100) {
            rankingLabel.text = "00000" + _rankingNumber.ToString();
        } else if(_rankingNumber < 1000) {
            rankingLabel.text = "0000" + _rankingNumber.ToString();
        } else if(_rankingNumber < 10000) {
            rankingLabel.text = "000" + _rankingNumber.ToString();
        } else if(_rankingNumber < 100000) {
            rankingLabel.text = "00" + _rankingNumber.ToString();
        } else if(_rankingNumber < 1000000) {
            rankingLabel.text = "0" + _rankingNumber.ToString();
        } else if(_rankingNumber > 10000000) {
            rankingLabel.text = _rankingNumber.ToString();
        }

        nameLabel.text = (_name ?? string.Empty).ToUpper();
        scoreLabel.text = _score;

        // Compares the raw name, not the uppercased label text.
        if(GameManager.playerName == _name) {
            uiColor.ResetToBeginning();
            uiColor.PlayForward();
        } else {
            uiColor.enabled = false;
            backgroundSprite.color = Color.white;
        }
    }
}
