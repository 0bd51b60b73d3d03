/*
 * Shows a 50-row ranking list with two tabs: the top of the world ranking, and a view around the
 * player's own rank. Awake clones the Item0 row 49 times and stores the rows in items in reverse
 * order of their names. On each enable the list is hidden behind a progress sprite. Once more than
 * 2 seconds have passed and RankingAttributeConfig reports loaded data, Update opens the
 * my-ranking tab once. If data is still missing after 8 seconds, it shows a timeout tip instead.
 * Both tabs rewrite the same row objects, and the world tab resets the visibility and colours the
 * my-ranking tab changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageRankingView : UIPageBase
{
    /// <summary>
    /// Sets the row count, the items array size and how many entries each fill reads. The fills
    /// index their ranking lists up to listCount - 1.
    /// </summary>
    private const int listCount = 50;
    /// <summary>
    /// Rows below the "......" separator show myWorldRanking - 25 + i. With rank 100, row 6 shows
    /// 81 and row 25 shows 100.
    /// </summary>
    public static int myWorldRankingIndex = 25;

    /// <summary>
    /// Both flags are reset in OnEnable. They stop Update from showing the timeout tip, or running
    /// the automatic tab display, more than once per opening.
    /// </summary>
    private bool isTipShowed;
    private bool isWorldRankingShowed;

    /// <summary>
    /// Time.time at the last OnEnable. Update measures its 2 and 8 second thresholds from here.
    /// </summary>
    private float startTime;
    /// <summary>
    /// The ScrollView's local y at Awake, treated as the resting position. ScrollViewConfig
    /// subtracts it to work out how far the panel has moved.
    /// </summary>
    private float scrollOffsetY;

    private RankingAttributeConfig rankingConfig;

    private GameObject[] items = new GameObject[listCount];

    private GameObject grid;
    private GameObject scrollView;
    private GameObject tab1, tab2;

    
    void Awake()
    {
        UIEventListener.Get(transform.FindChild("Header/CloseButton").gameObject).onClick = OnClickCloseButton;
        //world
        tab1 = transform.FindChild("Body/Tab1").gameObject;
        UIEventListener.Get(tab1).onClick = OnClickWorldRankingButton;
        //my world
        tab2 = transform.FindChild("Body/Tab2").gameObject;
        UIEventListener.Get(tab2).onClick = OnClickMyWorldRankingButton;
        // Marks Tab1 as selected. ButtonBgChange disables and highlights its second argument.
        ButtonBgChange(tab2,tab1);

        GameObject item0 = transform.FindChild("Body/ScrollView/UIGrid/Item0").gameObject;
        // Clones are named Item1 to Item49, each 41 units higher in local y than Item0 times its
        // index. For example, Item3 sits at Item0.y + 123.
        for (int i = 1; i < listCount; i++)
        {
            GameObject tempItem = (GameObject)Instantiate(item0);
            tempItem.name = "Item" + i;
            tempItem.transform.parent = item0.transform.parent;
            tempItem.transform.localScale = Vector3.one;
            tempItem.transform.localPosition = new Vector3(0, item0.transform.localPosition.y + i * 41, 0);
        }
        // items[0] is Item49, the highest clone, and items[49] is Item0. So row index 0 is the top
        // of the list.
        for (int i = 0; i < listCount; i++)
        {
            items[i] = transform.FindChild("Body/ScrollView/UIGrid/Item" + (listCount - i - 1)).gameObject;
        }
        scrollView = transform.FindChild("Body/ScrollView").gameObject;
        // Captured before any ScrollViewConfig call, so it holds the prefab's position.
        scrollOffsetY = scrollView.transform.localPosition.y;

        grid = transform.FindChild("Body/ScrollView/UIGrid").gameObject;
    }

    /// <summary>
    /// The list stays hidden and the progress sprite shown until Update sees loaded data or times
    /// out.
    /// </summary>
    void OnEnable()
    {
        hookBackKey();

        startTime = Time.time;
        isTipShowed = false;
        isWorldRankingShowed = false;

        transform.FindChild("ProgressSprite").gameObject.SetActive(true);
        transform.FindChild("Body/ScrollView").gameObject.SetActive(false);
        // Fetched on every enable, so the fills below use whatever instance RankingAttributeConfig
        // currently returns.
        rankingConfig = RankingAttributeConfig.GetInstance();
    }

    void OnDisable()
    {
        unhookBackKey();
    }

    protected override bool OnBack()
    {
        OnClickCloseButton(null);
        return true;
    }

    void OnClickCloseButton(GameObject button)
    {
        gameObject.SetActive(false);
    }

    void OnClickWorldRankingButton(GameObject button)
    {
        // Scrolling to scrollOffsetY itself yields a zero clip offset, which returns the list to
        // its top.
        ButtonBgChange(tab2, tab1);
        GetWorldRankingData();
        ScrollViewConfig(scrollOffsetY); 
    }

    void OnClickMyWorldRankingButton(GameObject button)
    {
        // A user's click always switches; the automatic first display runs once.
        if (button != null || !isWorldRankingShowed)
        {
            ButtonBgChange(tab1, tab2);
            GetMyWorldRankingData();
            // Scrolls down by 20 rows, toward the player's part of the list. For example, a
            // cellHeight of 41 gives y = 820.
            ScrollViewConfig(grid.GetComponent<UIGrid>().cellHeight * 20); 
        }
    }

    void Update()
    {
        // The two checks are independent. If data arrives after the 8-second tip was shown, this
        // block still hides the sprite and opens the my-ranking tab.
        if (Time.time - startTime > 2 && RankingAttributeConfig.isGetXmlOver && !isWorldRankingShowed)
        {
            if (transform.FindChild("ProgressSprite").gameObject.activeSelf)
            {
                transform.FindChild("ProgressSprite").gameObject.SetActive(false);
            }

            OnClickMyWorldRankingButton(null);
            isWorldRankingShowed = true;
        }

        if (Time.time - startTime > 8 && !RankingAttributeConfig.isGetXmlOver && !isTipShowed)
        {
            if (transform.FindChild("ProgressSprite").gameObject.activeSelf)
            {
                transform.FindChild("ProgressSprite").gameObject.SetActive(false);
            }
            Page3ShowPage.ShowTip(Localization.Localize("TimeOut"));
            isTipShowed = true;
        }
    }

    /// <summary>
    /// An empty list hides the ScrollView and shows the NoRankingData tip. Otherwise every one of
    /// the listCount rows is filled from ranking[i], so the non-empty list is read at indexes 0 to
    /// 49.
    /// </summary>
    private void GetWorldRankingData()
    {
        List<PlayerInfo> ranking = rankingConfig.GetWorldRankingData();

        if (ranking.Count != 0)
        {
            if (!transform.FindChild("Body/ScrollView").gameObject.activeSelf)
            {
                transform.FindChild("Body/ScrollView").gameObject.SetActive(true);
            }

            for (int i = 0; i < listCount; i++)
            {
                PlayerInfo playerInfo = ranking[i];

                items[i].transform.FindChild("Number").gameObject.SetActive(true);
                // The my-ranking tab hides these on its "......" row.
                items[i].transform.FindChild("Number/Label").gameObject.SetActive(true);
                items[i].transform.FindChild("NumberLabel").gameObject.SetActive(true);
                items[i].transform.FindChild("ScoreLabel").gameObject.SetActive(true);
                // The my-ranking tab marks the player's row in black.
                items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().color = Color.white;
                items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().color = Color.white;
                items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().color = Color.white;
                items[i].transform.FindChild("Number/Label").GetComponent<UILabel>().text = (i+1).ToString();
                // Top rows show their rank in the Number sprite's label, so the plain NumberLabel
                // used by the my-ranking tab is emptied.
                items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().text = string.Empty;
                items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = playerInfo.Name;
                // Scores are truncated, not rounded. For example, 1234.9 shows as "1234".
                items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().text = ((int)playerInfo.Score).ToString();

                //背景变色
                if (i % 2 == 0)
                {
                    // Even rows use Background1 and odd rows Background2. Background3, the
                    // my-ranking highlight, is switched off because rows are reused between tabs.
                    items[i].transform.FindChild("Background1").gameObject.SetActive(true);
                    items[i].transform.FindChild("Background2").gameObject.SetActive(false);
                    items[i].transform.FindChild("Background3").gameObject.SetActive(false);
                }
                else if (i % 2 == 1)
                {
                    items[i].transform.FindChild("Background1").gameObject.SetActive(false);
                    items[i].transform.FindChild("Background2").gameObject.SetActive(true);
                    items[i].transform.FindChild("Background3").gameObject.SetActive(false);
                }

                //排名数字和奖杯显示
                if (i < 3)
                {
                    // Rows 0 to 2 get gold, silver and copper cups and the label1 number sprite.
                    // Other rows get label2, and their cup is hidden explicitly since a reused row
                    // may still show one.
                    items[i].transform.FindChild("CupSprite").gameObject.SetActive(true);
                    switch (i)
                    {
                        case 0: items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_gold"; break;
                        case 1: items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_silver"; break;
                        case 2: items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_copper"; break;
                    }
                    items[i].transform.FindChild("Number").GetComponent<UISprite>().spriteName = "competitive_ranking_label1";
                }
                else
                {
                    items[i].transform.FindChild("CupSprite").gameObject.SetActive(false);
                    items[i].transform.FindChild("Number").GetComponent<UISprite>().spriteName = "competitive_ranking_label2";
                }
            }
        }
        else
        {
            if (transform.FindChild("Body/ScrollView").gameObject.activeSelf)
            {
                transform.FindChild("Body/ScrollView").gameObject.SetActive(false);
            }

            Page3ShowPage.ShowTip(Localization.Localize("NoRankingData"));
        }
    }

    /// <summary>
    /// Fills a mixed view. Rows 0 to 4 show the world top five from ranking, row 5 is a "......"
    /// separator, and rows 6 to 49 show playerList at the same index, numbered from myWorldRanking.
    /// A zero rank or an empty playerList counts as no data and shows the NoRankingData tip.
    /// </summary>
    private void GetMyWorldRankingData()
    {
        // Passes the row count and the stored total ranking score. The returned list is read at
        // row indexes, so it must have at least listCount entries.
        List<PlayerInfo> playerList = RankingControl.GetMyWorldRanking(listCount, PlayerGameStatusSys.GetInt(GameDataKey.TotalRankingScore.ToString()));
        List<PlayerInfo> ranking =  rankingConfig.GetWorldRankingData();
        int myWorldRanking = RankingControl.GetMyWorldRankingNum(rankingConfig.GetWorldRankingData());

        if (playerList.Count != 0 && myWorldRanking != 0)
        {
            if (!transform.FindChild("Body/ScrollView").gameObject.activeSelf)
            {
                transform.FindChild("Body/ScrollView").gameObject.SetActive(true);
            }

            for (int i = 0; i < listCount; i++)
            {
                // These rows set only text, not visibility or colour. They rely on the world tab
                // or the prefab having left Number/Label, NumberLabel and ScoreLabel visible.
                if (i < 5)
                {
                    PlayerInfo player = ranking[i];
                    items[i].transform.FindChild("Number").gameObject.SetActive(true);
                    items[i].transform.FindChild("Number/Label").GetComponent<UILabel>().text = (i + 1).ToString();
                    items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().text = string.Empty;
                    items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = player.Name;
                    items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().text = ((int)player.Score).ToString();
                }
                if (i == 5)
                {
                    items[i].transform.FindChild("Number").gameObject.SetActive(false);
                    items[i].transform.FindChild("Number/Label").gameObject.SetActive(false);
                    items[i].transform.FindChild("NumberLabel").gameObject.SetActive(false);
                    items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = "......";
                    items[i].transform.FindChild("ScoreLabel").gameObject.SetActive(false);
                }
                if (i>5)
                {
                    // playerList entries 0 to 5 are not displayed. They only feed the IsMyself
                    // highlight check below.
                    PlayerInfo player = playerList[i];
                    // Rows under the separator hide the Number sprite and show their rank in
                    // NumberLabel instead.
                    items[i].transform.FindChild("Number").gameObject.SetActive(false);
                    items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().text = (myWorldRanking - myWorldRankingIndex + i).ToString();
                    items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text = player.Name;
                    items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().text = ((int)player.Score).ToString();
                }

                //背景变色
                if (i % 2 == 0)
                {
                    items[i].transform.FindChild("Background1").gameObject.SetActive(true);
                    items[i].transform.FindChild("Background2").gameObject.SetActive(false);
                    items[i].transform.FindChild("Background3").gameObject.SetActive(false);
                }
                else if (i % 2 == 1)
                {
                    items[i].transform.FindChild("Background1").gameObject.SetActive(false);
                    items[i].transform.FindChild("Background2").gameObject.SetActive(true);
                    items[i].transform.FindChild("Background3").gameObject.SetActive(false);
                }
                // Overrides the alternating background for the player's row. The black text set
                // here goes back to white only when GetWorldRankingData refills the rows.
                if (playerList[i].IsMyself)
                {
                    items[i].transform.FindChild("Background1").gameObject.SetActive(false);
                    items[i].transform.FindChild("Background2").gameObject.SetActive(false);
                    items[i].transform.FindChild("Background3").gameObject.SetActive(true);
                    items[i].transform.FindChild("ScoreLabel").GetComponent<UILabel>().color = Color.black;
                    items[i].transform.FindChild("NameLabel").GetComponent<UILabel>().color = Color.black;
                    items[i].transform.FindChild("NumberLabel").GetComponent<UILabel>().color = Color.black;
                }

                //奖杯显示
                if (i < 3)
                {
                    // Cups follow the row index, so the top three world rows keep their cups in
                    // this tab too.
                    items[i].transform.FindChild("CupSprite").gameObject.SetActive(true);
                    switch (i)
                    {
                        case 0: items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_gold"; break;
                        case 1: items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_silver"; break;
                        case 2: items[i].transform.FindChild("CupSprite").GetComponent<UISprite>().spriteName = "mode_cup_copper"; break;
                    }
                }
                else
                {
                    items[i].transform.FindChild("CupSprite").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (transform.FindChild("Body/ScrollView").gameObject.activeSelf)
            {
                transform.FindChild("Body/ScrollView").gameObject.SetActive(false);
            }
            Page3ShowPage.ShowTip(Localization.Localize("NoRankingData"));
        }
    }

    /// <summary>
    /// The first button becomes clickable with no highlight. The second is disabled and highlighted
    /// as the current tab, so it cannot be clicked again.
    /// </summary>
    private void ButtonBgChange(GameObject btn1, GameObject btn2)
    {
        btn1.GetComponent<UIButton>().isEnabled = true;
        btn2.GetComponent<UIButton>().isEnabled = false;
        btn1.transform.FindChild("HighLight").gameObject.SetActive(false);
        btn2.transform.FindChild("HighLight").gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves the ScrollView to y = height and sets the panel clip offset to the negated move from
    /// the resting y. For example, scrollOffsetY 100 and height 820 give a move of 720 and a
    /// clipOffset of (0, -720). The x position is always reset to 0.
    /// </summary>
    private void ScrollViewConfig(float height)
    {
        scrollView.transform.localPosition = new Vector3(0, height, 0);
        Vector3 panelOffset = new Vector3(scrollView.transform.localPosition.x, scrollView.transform.localPosition.y - scrollOffsetY, scrollView.transform.localPosition.z);
        scrollView.GetComponent<UIPanel>().clipOffset = -(Vector2)panelOffset;
    }
}
