/*
 * Shows a ten-row leaderboard from pages of ranked JSON entries held by ScoreoidManager.
 * GetLeaderboardData shows the loading screen and asks ScoreoidManager for the player's rank.
 * InitializeLeaderboardTheFirstTime then places the player in the view, and InitializeLeaderboard
 * renders a fresh page from its first entry. Shared state: playerIndex is the jNode index of the
 * top visible row, curRankSelection is the rank printed on that row, and
 * ScoreoidManager.bottomRange/topRange hold the fetched rank range as strings. Scrolling moves one
 * row at a time with accelerating auto-repeat; crossing a page edge shifts the range by 100 and
 * requests a new page.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class LeaderboardManager : MonoBehaviour {
    static LeaderboardManager _instance = null;
    public static LeaderboardManager Instance {
        get {
            if(_instance == null) {
                _instance = FindObjectOfType(typeof(LeaderboardManager)) as LeaderboardManager;
            }
            return _instance;
        }
    }

    public TweenAlpha panelAlphaTween;
    public UIPanel uiPanel;
    public LeaderboardNode[] leaderboardNodes;

    /// <summary>
    /// Rank shown on row 0; RenderLeaderboard numbers the rows upward from it.
    /// </summary>
    public static int curRankSelection = 0;
    /// <summary>
    /// Seconds the current scroll key has been held; auto-repeat begins once it reaches 0.3.
    /// </summary>
    float keyDownTime = 0.0f;
    /// <summary>
    /// Pause between auto-repeat steps: 0.3, then 0.2, then 0.1, staying at 0.1 because of the
    /// clamp.
    /// </summary>
    float scrollDelay = 0.3f;

    [HideInInspector]
    public JSONNode jNode;
    [HideInInspector]
    public int playerIndex = 0;
    string jsonName = string.Empty;


    
    public void GetLeaderboardData() {
        LoadingManager.Instance.ShowLoadingScreen();
        ScoreoidManager.Instance.GetThisPlayerRankAndScore();
    }
    
    /// <summary>
    /// A rank above 1000 starts the view at rank 1 and index 0. Otherwise the top row is the
    /// player's rank, found by matching GameManager.playerName against each entry's username. If no
    /// name matches, playerIndex keeps its previous value.
    /// </summary>
    public void InitializeLeaderboardTheFirstTime(JSONNode _jNode) {
        jNode = _jNode;

        if(ScoreoidManager.playerRankNumber > 1000) {
            curRankSelection = 1;
        } 
        else {
            curRankSelection = ScoreoidManager.playerRankNumber;
        }

        if(ScoreoidManager.playerRankNumber > 1000) {
            playerIndex = 0;
        } 
        else {
            for(int i = 0; i < jNode.Count; i++) {
                jsonName = jNode[i]["Player"]["username"];

                if(GameManager.playerName == jsonName) {
                    playerIndex = i;
                    Debug.Log("Player index on this JNODE = " + playerIndex);
                    break;
                }
            }
        }



        RenderLeaderboardForTheFirstTime(playerIndex);

        LoadingManager.Instance.HideLoadingScreen();
    }

    public void InitializeLeaderboard(JSONNode _jNode) {
        jNode = _jNode;
        playerIndex = 0;
        RenderLeaderboard(playerIndex);

        LoadingManager.Instance.HideLoadingScreen();
    }


    /// <summary>
    /// Three layouts. For a rank over 1000, rows 0–8 list the first nine entries as ranks 1–9 and
    /// row 9 shows the player. For an index over 90, the player goes on the last row with the nine
    /// entries above it. Otherwise the player goes on row 0 with the following entries below.
    /// </summary>
    public void RenderLeaderboardForTheFirstTime(int curIndex) {
        if(ScoreoidManager.playerRankNumber > 1000) {
            int k = 1;
            for(int j = 0; j < 9; j++) {
                if(curIndex < jNode.Count) {
                    leaderboardNodes[j].SetNode(k, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);
                    k++;
                    curIndex++;
                } else {
                    leaderboardNodes[j].SetNode(-1, string.Empty, string.Empty);
                }
            }

            // Row 9 uses the player's own rank and score from ScoreoidManager, not from jNode.
            leaderboardNodes[9].SetNode(ScoreoidManager.playerRankNumber, GameManager.playerName.ToUpper(), ScoreoidManager.playerRetrievedScore.ToString());


        } else if(curIndex > 90) {
            // Example: rank 95 at index 94. Row 9 shows index 94 as rank 95, and rows 8 down to 0
            // show indices 93 to 85 as ranks 94 down to 86.
            int tempRank = ScoreoidManager.playerRankNumber;

            leaderboardNodes[9].SetNode(ScoreoidManager.playerRankNumber,
                                    jNode[curIndex]["Player"]["username"],
                                    jNode[curIndex]["Player"]["best_score"]);

            curIndex--;
            
            for(int i = 8; i > -1; i--) {
                if(curIndex < jNode.Count) {
                    tempRank--;
                    leaderboardNodes[i].SetNode(tempRank, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);
                    curIndex--;
                } else {
                    leaderboardNodes[i].SetNode(-1, string.Empty, string.Empty);
                }
            }

            // Continuing the example with bottomRange "1": curRankSelection becomes 86 and
            // playerIndex becomes 95 - 1 - 9 = 85, matching row 0. int.Parse throws if bottomRange
            // is not numeric.
            curRankSelection = ScoreoidManager.playerRankNumber - 9;
            curIndex = ScoreoidManager.playerRankNumber - int.Parse(ScoreoidManager.bottomRange) - 9;
            playerIndex = curIndex;
        } else {
            
            int tempRank = ScoreoidManager.playerRankNumber;

            leaderboardNodes[0].SetNode(ScoreoidManager.playerRankNumber, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);

            curIndex++;

            for(int i = 1; i < 10; i++) {
                
                if(curIndex < jNode.Count) {
                    tempRank++;

                    leaderboardNodes[i].SetNode(tempRank, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);

                    curIndex++;
                } else {
                    leaderboardNodes[i].SetNode(-1, string.Empty, string.Empty);
                }
            }
        }

        // Fades in only from fully transparent.
        if(uiPanel.alpha == 0.0f) {
            panelAlphaTween.PlayForward();
        }
    }

    /// <summary>
    /// Fills rows from curIndex with ranks counting up from curRankSelection. Rows past the end of
    /// jNode get rank -1 and empty text, which LeaderboardNode shows as a blank row.
    /// </summary>
    public void RenderLeaderboard(int curIndex) {
        int tempRank = curRankSelection;

        for(int i = 0; i < 10; i++) {
            if(curIndex < jNode.Count) {
                leaderboardNodes[i].SetNode(tempRank, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);

                tempRank++;
                curIndex++;
            } else {
                leaderboardNodes[i].SetNode(-1, string.Empty, string.Empty);
            }
        }

        // Fades back in when hidden or still fading out after a page fetch.
        if(uiPanel.alpha != 1.0f) {
            panelAlphaTween.PlayForward();
        }
    }

    public void HideThisPanel() {
        LoadingManager.Instance.HideLoadingScreen();
        panelAlphaTween.PlayReverse();
        MainTitleManager.Instance.ShowTitle();
    }

    /// <summary>
    /// Stops the input loop while a new page loads. When called from the loop itself, the loop ends
    /// at its next yield.
    /// </summary>
    public void ShowLoadingPanel() {
        LoadingManager.Instance.ShowLoadingScreen();
        panelAlphaTween.PlayReverse();
        StopCoroutine("ListenForInputs");
    }

    /// <summary>
    /// Starts listening only if this object's UIPanel is fully opaque; a call made during the fade
    /// starts nothing.
    /// </summary>
    public void StartListeningForInputs() {
        if(GetComponent<UIPanel>().alpha == 1.0f) {
            StartCoroutine("ListenForInputs");
        }
    }

    /// <summary>
    /// A fresh press scrolls one step at once and resets the acceleration. Holding both opposite
    /// keys resets it as well. A single held key first accumulates 0.3 s, then scrolls once per
    /// scrollDelay. Enter, Escape or a gamepad start/jump press closes the panel.
    /// </summary>
    IEnumerator ListenForInputs() {
        while(true) {
            if(Input.GetKeyDown(KeyCode.UpArrow) ||
                Input.GetKeyDown(KeyCode.W) ||
                GamePadAnalogToDigital.verticalAxisInputValue > 0.1f) {
                scrollDelay = 0.3f;
                keyDownTime = 0f;
                ScrollUpLeaderboard();
            } else if(Input.GetKeyDown(KeyCode.DownArrow) ||
                      Input.GetKeyDown(KeyCode.S) ||
                      GamePadAnalogToDigital.verticalAxisInputValue < -0.1f) {
                scrollDelay = 0.3f;
                keyDownTime = 0f;
                ScrollDownLeaderboard();
            }

            if( (Input.GetKey(KeyCode.UpArrow) && Input.GetKey(KeyCode.DownArrow)) ||
                (Input.GetKey(KeyCode.W) && Input.GetKey(KeyCode.S))) {
                scrollDelay = 0.3f;
                keyDownTime = 0.0f;
            } else {
                if(keyDownTime < 0.3f && 
                   (Input.GetKey(KeyCode.UpArrow) ||
                    Input.GetKey(KeyCode.DownArrow) ||
                    Input.GetKey(KeyCode.W) ||
                    Input.GetKey(KeyCode.S))) {
                    keyDownTime += Time.deltaTime;
                } else if(Input.GetKey(KeyCode.UpArrow) || 
                    Input.GetKey(KeyCode.W)) {
                    // This wait pauses the whole loop, so the close keys are not read until the
                    // delay has passed.
                    yield return new WaitForSeconds(scrollDelay);
                    ScrollUpLeaderboard();
                    scrollDelay -= 0.1f;
                    scrollDelay = Mathf.Clamp(scrollDelay, 0.1f, 1.0f);
                } else if(Input.GetKey(KeyCode.DownArrow) ||
                    Input.GetKey(KeyCode.S)) {
                    yield return new WaitForSeconds(scrollDelay);
                    ScrollDownLeaderboard();
                    scrollDelay -= 0.1f;
                    scrollDelay = Mathf.Clamp(scrollDelay, 0.1f, 1.0f);
                }
            }

            if(Input.GetKeyDown(KeyCode.Return) ||
                Input.GetKeyDown(KeyCode.KeypadEnter) ||
                Input.GetKeyDown(KeyCode.Escape) ||
                Input.GetButtonDown("GamePadStart") ||
                Input.GetButtonDown("GamePadJump")) {
                MasterAudio.PlaySoundAndForget("Confirm");
                HideThisPanel();
                StopCoroutine("ListenForInputs");
            }

            yield return null;
        }
    }

    /// <summary>
    /// At the top of a page that is not the first range, the range moves back 100. For example,
    /// "101,200" becomes "1,100", curRankSelection drops by 100, and the page is requested.
    /// Otherwise the view moves up one row.
    /// </summary>
    void ScrollUpLeaderboard() {
        if(playerIndex <= 0 && ScoreoidManager.bottomRange != "1") {
            MasterAudio.PlaySoundAndForget("NavigationDown");
            ShowLoadingPanel();

            ScoreoidManager.topRange = (int.Parse(ScoreoidManager.topRange) - 100).ToString();
            ScoreoidManager.bottomRange = (int.Parse(ScoreoidManager.bottomRange) - 100).ToString();
            curRankSelection -= 100;

            // The range string sent to ScoreoidManager is formatted as "bottom,top".
            string scoreRange = ScoreoidManager.bottomRange + "," + ScoreoidManager.topRange;

            ScoreoidManager.Instance.GetRankingLeaderboard(scoreRange);
        } else if(playerIndex != 0) {
            playerIndex--;
            MasterAudio.PlaySoundAndForget("NavigationUp");

            if(curRankSelection != 0) {
                curRankSelection--;
                RenderLeaderboard(playerIndex);
            }
        }
    }

    void ScrollDownLeaderboard() {
        // Paging forward requires a full 100-entry page and a topRange other than "1000"; on a
        // short page, scrolling stops once ten rows remain.
        if(playerIndex >= (jNode.Count - 10) && jNode.Count == 100 && ScoreoidManager.topRange != "1000") {
            MasterAudio.PlaySoundAndForget("NavigationDown");
            ShowLoadingPanel();

            ScoreoidManager.topRange = (int.Parse(ScoreoidManager.topRange) + 100).ToString();
            ScoreoidManager.bottomRange = (int.Parse(ScoreoidManager.bottomRange) + 100).ToString();
            // Moves the rank to the first rank of the next page. For example, with playerIndex 90
            // showing rank 91, it becomes 91 + (100 - 90) = 101.
            curRankSelection += jNode.Count - playerIndex;

            string scoreRange = ScoreoidManager.bottomRange + "," + ScoreoidManager.topRange;

            ScoreoidManager.Instance.GetRankingLeaderboard(scoreRange);
        } else if(playerIndex < (jNode.Count - 10)) {
            playerIndex++;
            MasterAudio.PlaySoundAndForget("NavigationDown");
            curRankSelection++;
            RenderLeaderboard(playerIndex);
        }
    }

    /// <summary>
    /// Debug helper that logs the current range, curRankSelection and playerIndex.
    /// </summary>
    void PrintRangeAndSelection() {
        Debug.Log("RANGE : " + ScoreoidManager.bottomRange + "," + ScoreoidManager.topRange + "\n" +
                  "CURRANKSELECT : " + curRankSelection + "\n" +
                  "PLAYERINDEX : " + playerIndex);
    }
}
