/*
 * Talks to the online leaderboard service over HTTPS using Unity's WWW class. Each public method
 * builds a form, passes its query string through Crypto.Encrypt into field s, and starts a
 * coroutine that waits for the reply. Fetching the leaderboard takes two requests: first the
 * player's rank, then the page of 100 ranks that holds it. That page goes to LeaderboardManager
 * after HandleCheaters has blanked the entries it rejects. Every parsed reply is stored in the
 * single jNode field, which HandleCheaters reads, so HandleCheaters must run after a reply is
 * parsed.
 */
using UnityEngine;
using System.Collections;
using System;

using SimpleJSON;

public class ScoreoidManager : MonoBehaviour
{
    /// <summary>
    /// Set from the last successful getPlayer reply and 0 until then.
    /// </summary>
    public static int playerRankNumber = 0;
    public static int playerRetrievedScore = 0;

    /// <summary>
    /// First and last rank of the page holding the player, kept as strings because they are joined
    /// into the limit field.
    /// </summary>
    public static string topRange = string.Empty;
    public static string bottomRange = string.Empty;

    public string ec;
    private JSONNode jNode;

    private static ScoreoidManager _instance;

    public static ScoreoidManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ScoreoidManager)) as ScoreoidManager;
            }

            return _instance;
        }
    }

    /// <summary>
    /// First step of the leaderboard fetch; WaitForPlayerRequest handles the reply and starts the
    /// second request itself.
    /// </summary>
    public void GetThisPlayerRankAndScore()
    {
        string url = "https://api.scoreoid.com/v1/getPlayer";  // Note the webplayer requires the use of https for remote connections!

        WWWForm form = new WWWForm();
        form.AddField("game_id", GameManager.Instance.leaderboardIdA);

        // The player name is URL-escaped because it is joined into a query string before
        // encryption.
        string dataStr = "api_key=" + "YOUR_SCOREOID_API_KEY" + "&response=json&" + "username=" + WWW.EscapeURL(GameManager.playerName);
        dataStr = Crypto.Encrypt(dataStr);
        form.AddField("s", dataStr);

        WWW www = new WWW(url, form);

        StartCoroutine(WaitForPlayerRequest(www));
    }

    private IEnumerator WaitForPlayerRequest(WWW www)
    {
        // Yielding the WWW object suspends the coroutine until the download finishes, whether it
        // succeeded or failed.
        yield return www;

        jNode = JSON.Parse(Crypto.Decrypt(www.text));

        // A player the service does not know is answered without a rank.
        if (jNode != null && (string)jNode[0]["Player"]["rank"] != null)
        {
            string playerRank = jNode[0]["Player"]["rank"];
            string playerScore = jNode[0]["Player"]["best_score"];

            // int.Parse throws if either value is not a whole number, which ends the coroutine
            // before the leaderboard is requested.
            playerRankNumber = int.Parse(playerRank);
            playerRetrievedScore = int.Parse(playerScore);


            // Ranks are grouped in pages of 100: rank 257 is at most 300, so bottomRange becomes
            // 201. Ranks above 1000 fall back to the first page.
            if (playerRankNumber <= 100)
            {
                bottomRange = "1";
            }
            else if (playerRankNumber <= 200)
            {
                bottomRange = "101";
            }
            else if (playerRankNumber <= 300)
            {
                bottomRange = "201";
            }
            else if (playerRankNumber <= 400)
            {
                bottomRange = "301";
            }
            else if (playerRankNumber <= 500)
            {
                bottomRange = "401";
            }
            else if (playerRankNumber <= 600)
            {
                bottomRange = "501";
            }
            else if (playerRankNumber <= 700)
            {
                bottomRange = "601";
            }
            else if (playerRankNumber <= 800)
            {
                bottomRange = "701";
            }
            else if (playerRankNumber <= 900)
            {
                bottomRange = "801";
            }
            else if (playerRankNumber <= 1000)
            {
                bottomRange = "901";
            }
            else if (playerRankNumber > 1000)
            {
                bottomRange = "1";
            }

            // Top is bottom plus 99, so rank 257 sends 201,300. Rank 1500 gets bottom 1 and, by
            // the same sum, top 100.
            if (playerRankNumber <= 100)
            {
                topRange = "100";
            }
            else
            {
                topRange = (int.Parse(bottomRange) + 99).ToString();
            }

            string playerRange = bottomRange + "," + topRange;

            Debug.Log("Range: " + playerRange);

            // The computed range becomes the limit field of the second request.
            GetRankingLeaderboardTheFirstTime(playerRange);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            // When the reply is missing or the player has no rank, the leaderboard panel is hidden
            // instead.
            LeaderboardManager.Instance.HideThisPanel();
        }
    }

    public void GetRankingLeaderboardTheFirstTime(string _range)
    {
        string url = "https://api.scoreoid.com/v1/getPlayers";  // Note the webplayer requires the use of https for remote connections!        

        WWWForm form = new WWWForm();
        form.AddField("game_id", GameManager.Instance.leaderboardIdA);
        form.AddField("order_by", "score");
        form.AddField("order", "desc");
        form.AddField("limit", _range);

        string dataStr = "api_key=" + "YOUR_SCOREOID_API_KEY" + "&response=json&";
        dataStr = Crypto.Encrypt(dataStr);
        form.AddField("s", dataStr);

        WWW www = new WWW(url, form);

        StartCoroutine(WaitForRankingRequestTheFirstTime(www));
    }

    private IEnumerator WaitForRankingRequestTheFirstTime(WWW www)
    {
        yield return www;

        jNode = JSON.Parse(Crypto.Decrypt(www.text));

        // The player's own page always holds entries; an error answer holds none.
        if (jNode != null && jNode.Count > 0)
        {
            string leaderboard = "Leaderboards";

            // Runs before the entries are read, so rejected names appear as REMOVED with score 0
            // both in the log and in the panel.
            HandleCheaters();

            for (int i = 0; i < jNode.Count; i++)
            {
                string playerName = jNode[i]["Player"]["username"];
                string playerScore = jNode[i]["Player"]["best_score"];

                leaderboard += "\n" + playerName + ": " + playerScore;
            }

            Debug.Log(leaderboard);

            // LeaderboardManager receives the same jNode object after HandleCheaters has edited it
            // in place.
            LeaderboardManager.Instance.InitializeLeaderboardTheFirstTime(jNode);

            Debug.Log("JNODE COUNT: " + jNode.Count);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            LeaderboardManager.Instance.HideThisPanel();
        }
    }

    /// <summary>
    /// Sends the same request as GetRankingLeaderboardTheFirstTime for any range, but its reply
    /// goes to InitializeLeaderboard.
    /// </summary>
    public void GetRankingLeaderboard(string _range)
    {
        string url = "https://api.scoreoid.com/v1/getPlayers";  // Note the webplayer requires the use of https for remote connections!        

        WWWForm form = new WWWForm();
        form.AddField("game_id", GameManager.Instance.leaderboardIdA);
        form.AddField("order_by", "score");
        form.AddField("order", "desc");
        form.AddField("limit", _range);

        string dataStr = "api_key=" + "YOUR_SCOREOID_API_KEY" + "&response=json&";
        dataStr = Crypto.Encrypt(dataStr);
        form.AddField("s", dataStr);

        WWW www = new WWW(url, form);

        StartCoroutine(WaitForRankingRequest(www));
    }

    private IEnumerator WaitForRankingRequest(WWW www)
    {
        yield return www;

        jNode = JSON.Parse(Crypto.Decrypt(www.text));

        // Unlike the first-time path, a reply that parses but holds no entries is still passed on.
        if (jNode != null)
        {
            string leaderboard = "Leaderboards";

            HandleCheaters();

            for (int i = 0; i < jNode.Count; i++)
            {
                string playerName = jNode[i]["Player"]["username"];
                string playerScore = jNode[i]["Player"]["best_score"];

                leaderboard += "\n" + playerName + ": " + playerScore;
            }

            Debug.Log(leaderboard);

            LeaderboardManager.Instance.InitializeLeaderboard(jNode);

            Debug.Log("JNODE COUNT: " + jNode.Count);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            LeaderboardManager.Instance.HideThisPanel();
        }
    }

    public void SaveScore(int score)
    {
        // The extra data field holds the score, an x, and today's local date encoded with
        // DateTime.ToBinary.
        string data = score.ToString() + "x" + DateTime.Today.ToBinary().ToString();

        string url = "https://api.scoreoid.com/v1/createScore";  // Note the webplayer requires the use of https for remote connections!

        WWWForm form = new WWWForm();
        form.AddField("game_id", GameManager.Instance.leaderboardIdA);
        form.AddField("data", data);

        string dataStr = "api_key=" + "YOUR_SCOREOID_API_KEY" + "&response=json&" + "username=" + WWW.EscapeURL(GameManager.playerName) + "&score=" + score;
        dataStr = Crypto.Encrypt(dataStr);
        form.AddField("s", dataStr);

        WWW www = new WWW(url, form);

        StartCoroutine(WaitForSendRequest(www));
    }

    private IEnumerator WaitForSendRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    /// <summary>
    /// Rejects any entry whose username is not entirely uppercase; sign-in uppercases every name it
    /// submits. Each rejected player gets a delete request, and its entry in jNode is overwritten
    /// with REMOVED and 0. Entries with no username are skipped.
    /// </summary>
    public void HandleCheaters()
    {
        for (int i = 0; i < jNode.Count; i++)
        {
            string playerName = jNode[i]["Player"]["username"];
            string playerScore = jNode[i]["Player"]["best_score"];

            if (playerName != null && playerName != playerName.ToUpper())
            {
                DeleteCheater(playerName);

                jNode[i]["Player"]["username"] = "REMOVED";
                jNode[i]["Player"]["best_score"] = "0";
            }
        }
    }

    /// <summary>
    /// Sends a delete request for the named player; WaitForCheatHandler only logs the result.
    /// </summary>
    public void DeleteCheater(string name)
    {
        string url = "https://api.scoreoid.com/v1/deletePlayer";  // Note the webplayer requires the use of https for remote connections!

        WWWForm form = new WWWForm();
        form.AddField("game_id", GameManager.Instance.leaderboardIdA);

        string dataStr = "api_key=" + "YOUR_SCOREOID_API_KEY" + "&response=json&" + "username=" + WWW.EscapeURL(name);
        dataStr = Crypto.Encrypt(dataStr);
        form.AddField("s", dataStr);

        WWW www = new WWW(url, form);

        StartCoroutine(WaitForCheatHandler(www));
    }

    private IEnumerator WaitForCheatHandler(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("Cheater removed");
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }
}
