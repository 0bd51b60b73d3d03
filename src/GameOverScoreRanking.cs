/*
 * Shows a score ranking overlay after a win. SetScoreRanking decides, in static state, whether to
 * show it and picks a score and offset; OnEnable displays both and saves the lowered score as
 * BestScore. SetScoreRanking must run before the overlay is enabled, as the success screen does.
 * Config.isScoreRanking stays true until the button closes the overlay, which blocks the game-over
 * screens' Escape handling.
 */
using System;
using UnityEngine;


public class GameOverScoreRanking : MonoBehaviour {
    private GameObject button;
    private GameObject descBg;
    private GameObject descTxt1;
    private GameObject descTxt2;
    private GameObject downLabel;
    private static int scoreOffset;
    private static int scoreRanking;
    private AnimatorStateInfo stateInfo;
    private GameObject upLabel;

    private void OnClickRankingButton(GameObject button) {
        Config.isScoreRanking = false;
        gameObject.SetActive(false);
    }

    private void OnEnable() {
        downLabel = transform.FindChild("ScoreRankingBg/RankingShow/RankingDown/ScoreLabel").gameObject;
        downLabel.GetComponent<UILabel>().text = scoreRanking.ToString();
        upLabel = transform.FindChild("ScoreRankingBg/RankingShow/RankingUp/ScoreLabel").gameObject;
        // The upper label and saved BestScore are the score minus the offset, so 2500 and 7 give
        // 2493 and the next showing starts lower.
        upLabel.GetComponent<UILabel>().text = (scoreRanking - scoreOffset).ToString();
        PlayerGameStatusSys.SetInt(GameDataKey.BestScore.ToString(), (scoreRanking - scoreOffset));
        button = transform.FindChild("ScoreRankingBg/RankingButton").gameObject;
        UIEventListener.Get(button).onClick = OnClickRankingButton;
        // The close button appears only after one second, through WaitingTime.
        button.SetActive(false);
        Invoke("WaitingTime", 1f);
    }


    public static void SetScoreRanking()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // With a connection, 70 of the 100 values from Random.Range(0, 100) show the overlay.
            if (UnityEngine.Random.Range(0, 100) < 70)
            {
                Config.isScoreRanking = true;
                scoreRanking = PlayerGameStatusSys.GetInt(GameDataKey.BestScore.ToString(), 0);
                if (scoreRanking == 0)
                {
                    // No saved score yields a value from 2450 to 2649, since the int upper bound
                    // is excluded.
                    scoreRanking = UnityEngine.Random.Range(2450, 2650);
                }
                // Cup type 0 draws an offset of 5 to 9; other cups draw 1 to 2 at scores up to 100
                // and 1 to 4 above.
                if (Config.currentCupType == 0)
                {
                    scoreOffset = UnityEngine.Random.Range(5, 10);
                }
                else
                {
                    if (scoreRanking <= 100)
                    {
                        scoreOffset = UnityEngine.Random.Range(1, 3);
                    }
                    else
                    {
                        scoreOffset = UnityEngine.Random.Range(1, 5);
                    }
                }
            }
            else
            {
                Config.isScoreRanking = false;
            }
        }
        else
        {
            Config.isScoreRanking = false;
        }
    }

    void Start() { }
    void Update() { }

    private void WaitingTime() {
        button.SetActive(true);
    }
}
