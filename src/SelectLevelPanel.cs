/*
 * Level-select screen that works in groups of ten levels. Each ten levels of best progress unlock
 * one more group. Picking a group highlights its outline. Confirming pays that group's coin cost,
 * sets the start level to the group's first level, and credits the rewards of every skipped level
 * before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectLevelPanel : MonoBehaviour
{
    public static SelectLevelPanel instance;
    public bool misTest;

    public UILabel[] levelLabel;
    public List<UILabel> mPriceList = new List<UILabel>();
    public List<UISprite> mOutlineList = new List<UISprite>();
    public List<int> mCoinCost = new List<int>();
    public readonly static string panelName = "SelectLevelPanel";

    private int mChooseID;

    public int mTestLevelNum = 1;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.Show(panelName);
        // Selecting group 0 first resets the highlight and mChooseID; group 0 passes the unlock
        // check for any best level of zero or more.
        instance.OnClickLevel(0);
        instance.Refresh();
    }
    public static void Hide()
    {
        instance.gameObject.SetActive(false);
    }

    void Refresh()
    {
        RefreshButtonNum();
    }

    private void RefreshButtonNum()
    {
        int bestLv = DataManager.BestLevel;
        // Integer division: a best level of 23 gives 2, so groups 0 to 2 show their first levels
        // 1, 11 and 21 with their prices, and the rest show question marks.
        int decaBestLv = bestLv / 10;
        for (int i = 0; i < levelLabel.Length; i++)
        {
            if(decaBestLv >= i)
            {
                levelLabel[i].text = (i * 10 + 1).ToString();
                // mPriceList and mCoinCost need at least as many entries as levelLabel.
                mPriceList[i].text = mCoinCost[i].ToString();
            }
            else
            {
                levelLabel[i].text = "?";
                mPriceList[i].text = "?";
            }
        }
    }

    public void OnClickLevel(int id)
    {
        if(DataManager.BestLevel / 10 < id)
        {
            UIManager.instance.ShowTips("关卡未解锁!");
            return;
        }
        for(int i = 0; i < mOutlineList.Count; i++)
        {
            if(id == i)
            {
                mOutlineList[i].spriteName = "xuanzeiguanka_kuang3";
                mOutlineList[i].MakePixelPerfect();
            }
            else
            {
                mOutlineList[i].spriteName = "xuanzeiguanka_kuang2";
                mOutlineList[i].MakePixelPerfect();
            }

        }
        mChooseID = id;
    }

    public void OnClicKClose()
    {
        StartPanel.Show();
        Hide();
    }
    public void OnClickConfirm()
    {
        // CostCoin is given null callbacks and is used only for its returned result; on false the
        // panel stays as it is.
        bool costSuccess = DataManager.CostCoin(mCoinCost[mChooseID], null, null);
        if(!costSuccess)
        {
            return;
        }
        if (misTest)
        {
            // The test level is kept between 1 and MaxLevel.
            DataManager.CurrentLevelID = Mathf.Clamp(mTestLevelNum, 1, DataManager.MaxLevel);
        }
        else
        {
            // Group 2, for example, starts at level 21.
            DataManager.CurrentLevelID = mChooseID * 10 + 1;
        }
        
        DataManager.StartLevelID = DataManager.CurrentLevelID;
        DataManager.Instance.AddClassicModePlayTimes(1);
        if (DataManager.CurrentLevelID > 1)
        {
            // For a start at level 21 this credits the pass reward of levels 1 through 20.
            for(int i = 1; i < DataManager.CurrentLevelID; i++)
            {
                DataManager.Instance.AddCoinByPassLevelID(i);
            }
        }
        GamePanel.Show();
        Hide();
    }
}
