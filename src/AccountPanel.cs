/*
 * Shows the end-of-run settlement panel, works out the coin reward, pays it out, and runs the
 * free-gift countdown. Show clears the revive count, opens the panel and calls Refresh. Refresh
 * picks the classic or score layout and adds the first-time and this-run rewards into
 * mAllRewardNum. OnClickGetRewardBtn later pays exactly that sum. Separately, each frame Update
 * measures the time until the next free gift from a claim time kept in PlayerPrefs, and
 * OnClickFreeGift checks that time again before granting coins.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public class AccountPanel : MonoBehaviour
{
    /// <summary>
    /// Panel key passed to UIManager.Show.
    /// </summary>
    public static readonly string mPanelName = "AccountPanel";

    /**************************static value*******************************/
    public static AccountPanel instance;

    /*********************************************经典模式的显示元素*******************************************/
    /// <summary>
    /// 当前关卡label
    /// </summary>
    public UILabel mCurrentLevelLabel;
    /// <summary>
    /// 关卡纪录
    /// </summary>
    public UILabel mBestLevelLabel;
    /// <summary>
    /// 首次过关
    /// </summary>
    public GameObject mFirstPass;
    /// <summary>
    /// 本次过关
    /// </summary>
    public GameObject mCurrentPass;
    /// <summary>
    /// 首次领取label
    /// </summary>
    public UILabel mFirstRewardLabel;
    /// <summary>
    /// 首次过关的关卡label
    /// </summary>
    public UILabel mFirstPassLevelLabel;
    /// <summary>
    /// 本次获得奖励label；经典模式，分数模式本次通关获得
    /// </summary>
    public UILabel mThisTimeRewardLabel;
    /// <summary>
    /// 本次过关了xx关
    /// </summary>
    public UILabel mThisTimeLevel;
    /// <summary>
    /// 获得总奖励
    /// </summary>
    public UILabel mAllRewardLabel;
    /// <summary>
    /// 经典模式面板
    /// </summary>
    public GameObject mClassicModePanel;
    /// <summary>
    /// 分数模式面板
    /// </summary>
    public GameObject mScoreModePanel;
    /// <summary>
    /// 本次获得分数label
    /// </summary>
    public UILabel mCurrentScoreLabel;
    /// <summary>
    /// 历史最好分数label
    /// </summary>
    public UILabel mBestScoreLabel;
    /// <summary>
    /// 首次获得
    /// </summary>
    public GameObject mFirstGet;
    /// <summary>
    /// 本次获得
    /// </summary>
    public GameObject mCurrentGet;
    /// <summary>
    /// 首次获得分数
    /// </summary>
    public UILabel mFirstGetScoreLabel;
    /// <summary>
    /// 本次达到分数
    /// </summary>
    public UILabel mThisTimeScoreLabel;
    /// <summary>
    /// 首次获得分数的奖励
    /// </summary>
    public UILabel mFirstScoreRewardLabel;
    /// <summary>
    /// 本次达到分数的奖励
    /// </summary>
    public UILabel mThisTimeScoreRewardLabel;
    /// <summary>
    /// 免费礼物时间倒计时Label
    /// </summary>
    public UILabel mCountDownLabel;
    /// <summary>
    /// 分享按钮
    /// </summary>
    public GameObject mBtnShare;
    /// <summary>
    /// 领取按钮
    /// </summary>
    public GameObject mBtnGet;
    /// <summary>
    /// 回到开始界面的按钮
    /// </summary>
    public GameObject mBtnBackToStartPanel;
    /// <summary>
    /// 免费礼物按钮
    /// </summary>
    public GameObject mBtnFreeGift;
    /// <summary>
    /// 重新开始
    /// </summary>
    public GameObject mBtnRestart;
    /// <summary>
    /// 小狗判定面板
    /// </summary>
    public GameObject mDogLabel;
    /// <summary>
    /// 经典模式各个章节过关的奖励
    /// </summary>
    public int[] mStageReward;
    /// <summary>
    /// 分数模式各个分数达标奖励
    /// </summary>
    public List<ScoreReward> mScoreReward = new List<ScoreReward>();
    /// <summary>
    /// 本次得到的奖励总数
    /// </summary>
    private int mAllRewardNum;
    /// <summary>
    /// 本次奖励的原始位置，有首次奖励时本次奖励显示在这里
    /// </summary>
    private Vector3 mThisTimePos;
    /// <summary>
    /// 上次记录时间
    /// </summary>
    private DateTime mLastRecordTime;

    private void Awake()
    {
        // Show is static and works through instance, so this Awake must have run before any call
        // to Show.
        instance = this;
        // The starting position of mCurrentPass marks the lower slot for this run's reward. Both
        // modes move their this-run block here when a first-time block is shown above it.
        mThisTimePos = mCurrentPass.transform.localPosition;
    }

    private void Update()
    {
        // The countdown label is recomputed every frame while the panel is active.
        UpdateCountDown();
    }

    private void OnEnable()
    {
        Refresh();
        // With no saved claim, the default 1970 date puts the next gift in the past, so the gift
        // shows as ready. The saved text comes from DateTime.Now.ToString() in OnClickFreeGift.
        mLastRecordTime = DateTime.Parse(PlayerPrefs.GetString(DataManager.FreeGiftTimeStr, "1970-1-1"));
    }

    /// <summary>
    /// 用来更新倒计时函数
    /// </summary>
    private void UpdateCountDown()
    {
        DateTime nextFreeTime = mLastRecordTime.AddHours(DataManager.FreeGiftHour);
        TimeSpan ts = nextFreeTime - DateTime.Now;
        // The cast drops fractional seconds, so 1.7 s becomes 1.
        long interval = (long)ts.TotalSeconds;
        // A gap longer than the whole waiting period means the saved claim time lies in the
        // future, so a placeholder is shown instead of a time.
        if (interval > DataManager.FreeGiftHour * 3600)
        {
            mCountDownLabel.gameObject.SetActive(true);
            mDogLabel.SetActive(false);
            mCountDownLabel.text = "--:--:--";
        }
        else
        {
            // A negative gap means the gift is ready: the dog label replaces the countdown. The
            // text below is still written, but its label is hidden.
            if (interval < 0)
            {
                mDogLabel.SetActive(true);
                mCountDownLabel.gameObject.SetActive(false);
            }
            else
            {
                mDogLabel.SetActive(false);
                mCountDownLabel.gameObject.SetActive(true);
            }
            mCountDownLabel.text = GetCountDownStrBySecond(interval);
        }
    }

    /// <summary>
    ///根据相差的秒数，转换成字符串
    /// </summary>
    private string GetCountDownStrBySecond(long allSecond)
    {
        // Hours do not wrap at 24. For example, 3725 s splits into 1 h, 2 min and 5 s and prints
        // "01:02:05".
        long hour = allSecond / (3600);
        long minute = (allSecond - hour * 3600) / 60;
        long second = allSecond - hour * 3600 - minute * 60;
        StringBuilder sb = new StringBuilder();
        // Each part below 10 gets a leading zero, so every part has at least two digits.
        if (hour >= 10)
        {
            sb.Append(hour);
        }
        else
        {
            sb.Append(0).Append(hour);
        }
        sb.Append(":");
        if (minute >= 10)
        {
            sb.Append(minute);
        }
        else
        {
            sb.Append(0).Append(minute);
        }
        sb.Append(":");
        if (second >= 10)
        {
            sb.Append(second);
        }
        else
        {
            sb.Append(0).Append(second);
        }
        return sb.ToString();
    }

    /// <summary>
    /// 显示账户信息面板
    /// </summary>
    public static void Show()
    {
        // The revive count starts again at zero each time the settlement panel opens.
        DataManager.ReviveTimes = 0;
        UIManager.instance.Show(mPanelName);
        // Only the Get button is shown until the reward has been claimed.
        instance.ResetButtonState();
        // Refresh also runs from OnEnable, so the data may be read twice when the panel opens.
        instance.Refresh();
    }

    /// <summary>
    /// 重置按钮状态
    /// </summary>
    private void ResetButtonState()
    {
        mBtnGet.SetActive(true);
        mBtnRestart.SetActive(false);
        mBtnBackToStartPanel.SetActive(false);
        mBtnFreeGift.SetActive(false);
    }

    /// <summary>
    /// 账户信息面板隐藏
    /// </summary>
    private void Hide()
    {
        // This only deactivates the object; it does not go through UIManager.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void Refresh()
    {
        // Both layouts are switched off first so that exactly one of them ends up visible.
        mClassicModePanel.SetActive(false);
        mScoreModePanel.SetActive(false);
        // Any mode other than Classic gets the score layout.
        if (DataManager.GetGameMode() == GameMode.Classic)
        {
            mClassicModePanel.SetActive(true);
            RefreshClassicMode();
        }
        else
        {
            mScoreModePanel.SetActive(true);
            RefreshScoreMode();
        }
        RefreshShareButton();
    }

    /// <summary>
    /// 刷新经典模式数据
    /// </summary>
    private void RefreshClassicMode()
    {
        //当前章节
        mCurrentLevelLabel.text = (DataManager.CurrentLevelID - 1).ToString();
        // CurrentLevelID minus one is taken as the number of levels cleared; CurrentLevelID 13
        // shows 12.
        mThisTimeLevel.text = string.Format("本次通关{0}关", DataManager.CurrentLevelID - 1);
        mBestLevelLabel.text = DataManager.BestLevel.ToString();
        //首次通关的章节
        int firstReward = 0;
        // A first-time reward is possible only when this run set a new best level.
        if (DataManager.BestLevel > DataManager.LastBestLevel)
        {
            //本次领取的 位置 上移
            mCurrentPass.transform.localPosition = mThisTimePos;
            mFirstPass.SetActive(true);
            // Levels are grouped into stages of ten. Example: last best 8 and new best 23 give
            // stages 0 and 2, so the loop adds mStageReward[0] and mStageReward[1]. The array
            // needs at least bestStage entries.
            int lastBestStage = DataManager.LastBestLevel / 10;
            int bestStage = DataManager.BestLevel / 10;
            if (bestStage > lastBestStage)
            {
                for (int i = lastBestStage; i < bestStage; i++)
                {
                    firstReward += mStageReward[i];
                }
            }
            mFirstRewardLabel.text = firstReward.ToString();
            // The label shows the stage boundary reached, such as 20 in the example above.
            mFirstPassLevelLabel.text = string.Format("首次通关{0}关", bestStage * 10);
            //如果首次通关奖励为0，应该隐藏首次通关
            if (firstReward <= 0)
            {
                // A new best inside the same stage (12 to 17) pays nothing, so the first-pass
                // block is hidden and this run's block moves into its slot.
                mFirstPass.SetActive(false);
                mCurrentPass.transform.localPosition = mFirstPass.transform.localPosition;
            }
        }
        else
        {
            // With no new record, this run's block takes the slot of the hidden first-pass block.
            mCurrentPass.transform.localPosition = mFirstPass.transform.localPosition;
            mFirstPass.SetActive(false);
        }
        //本次通关
        int thisTimeReward = (int)DataManager.ThisTimeReward;
        // ThisTimeReward is truncated to an int.
        mThisTimeRewardLabel.text = thisTimeReward.ToString();
        // This sum is what OnClickGetRewardBtn pays out.
        mAllRewardNum = firstReward + thisTimeReward;
        mAllRewardLabel.text = mAllRewardNum.ToString();
    }

    /// <summary>
    /// 刷新分数模式数据
    /// </summary>
    private void RefreshScoreMode()
    {
        // ScoreNum is truncated to an int.
        int currentScore = (int)DataManager.ScoreNum;
        int bestScore = DataManager.GetBestScore();
        mCurrentScoreLabel.text = currentScore.ToString();
        // The best-score label shows the higher of this run and the saved best, because the new
        // score is only saved when the reward is claimed.
        mBestScoreLabel.text = (currentScore > bestScore ? currentScore : bestScore).ToString();
        int firstScoreReward = 0;
        // This run pays 40% of ActualScoreNum, not ScoreNum, truncated: 253 gives 101.2, shown as
        // 101.
        int thisTimeReward = (int)(DataManager.ActualScoreNum * 4f / 10.0f);
        if (currentScore > bestScore)
        {
            int shouciScore = 0;
            for (int i = 0; i < mScoreReward.Count; i++)
            {
                // A tier counts when bestScore < score <= currentScore, so a tier equal to the old
                // best was paid before and is not paid again. Example: best 80, current 250, tiers
                // 100/200/300 pay for 100 and 200. shouciScore keeps the last match in list order,
                // so the label shows the highest tier only if the list is ascending.
                if (mScoreReward[i].score > bestScore)
                {
                    if (mScoreReward[i].score <= currentScore)
                    {
                        firstScoreReward += mScoreReward[i].reward;
                        shouciScore = mScoreReward[i].score;
                    }
                }
            }
            // Tiers may be crossed but pay nothing in total; in that case the first-time block
            // stays hidden.
            if (firstScoreReward > 0)
            {
                mFirstGetScoreLabel.text = string.Format("首次达到{0}分", shouciScore);
                mFirstGet.SetActive(true);
                // This reuses the lower-slot position taken from the classic layout's
                // mCurrentPass.
                mCurrentGet.transform.localPosition = mThisTimePos;
            }
            else
            {
                mFirstGet.SetActive(false);
                mCurrentGet.transform.localPosition = mFirstGet.transform.localPosition;
            }
        }
        else
        {
            mFirstGet.SetActive(false);
            mCurrentGet.transform.localPosition = mFirstGet.transform.localPosition;
        }
        mThisTimeScoreLabel.text = string.Format("本次达到{0}分", currentScore);

        // Both rewards are shown with a leading plus, even when zero.
        mThisTimeScoreRewardLabel.text = "+" + thisTimeReward;
        mFirstScoreRewardLabel.text = "+" + firstScoreReward;

        mAllRewardNum = firstScoreReward + thisTimeReward;
        mAllRewardLabel.text = mAllRewardNum.ToString();
    }

    /// <summary>
    /// 刷新分享按钮的状态
    /// </summary>
    private void RefreshShareButton()
    {
        // Both record checks run in either mode. GetBestScore still returns the old best here
        // because SaveScore runs later, on claim.
        if (DataManager.LastBestLevel < DataManager.BestLevel || DataManager.GetBestScore() < DataManager.ScoreNum)
        {
            mBtnShare.SetActive(true);
        }
        else
        {
            mBtnShare.SetActive(false);
        }
    }

    /// <summary>
    /// 点击领取按钮
    /// </summary>
    public void OnClickGetRewardBtn()
    {
        // Order matters: the run reward is cleared and coins are added, a popup appears only when
        // something was earned, and a score run is saved before the game state is reset. Hiding
        // Get stops a second claim until Show resets the buttons.
        DataManager.ResetThisTimeReward();
        DataManager.AddCoin(mAllRewardNum);
        if (mAllRewardNum > 0)
        {
            GetRewardPanel.Show(mAllRewardNum, false);
        }
        if (DataManager.GetGameMode() == GameMode.Score)
        {
            DataManager.SaveScore();
        }
        DataManager.ResetGame();
        mBtnGet.SetActive(false);
        mBtnRestart.SetActive(true);
        mBtnBackToStartPanel.SetActive(true);
        mBtnFreeGift.SetActive(true);
    }

    /// <summary>
    /// 获取本次奖励总数
    /// </summary>
    public int GetAllRewardNum()
    {
        // This returns the total from the last Refresh; claiming does not clear it.
        return mAllRewardNum;
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    public void OnClickRestart()
    {
        // Both exits restart play from level 1.
        DataManager.CurrentLevelID = 1;
        // Players whose best level is below 10 go straight to the game; everyone else picks a
        // level.
        if (DataManager.BestLevel < 10)
        {
            GamePanel.Show();
        }
        else
        {
            SelectLevelPanel.Show();
        }
        // The next panel is shown before this one hides.
        Hide();
    }

    public void OnClickBackToStartPanel()
    {
        DataManager.CurrentLevelID = 1;
        StartPanel.Show();
        Hide();
    }

    /// <summary>
    /// 领取免费礼物
    /// </summary>
    public void OnClickFreeGift()
    {
        // The check reads the saved time again rather than using the countdown's mLastRecordTime.
        if (!IsCanGetFreeGift())
        {
            UIManager.instance.ShowTips("时间未到!");
            return;
        }
        print("领取免费礼物");
        //记录此次的领取时间
        mLastRecordTime = DateTime.Now;
        // The saved text is read back with DateTime.Parse in OnEnable and IsCanGetFreeGift.
        PlayerPrefs.SetString(DataManager.FreeGiftTimeStr, DateTime.Now.ToString());
        //领取金币
        DataManager.AddCoin(DataManager.FreeGiftCoinNum);
        //显示提示
        GetRewardPanel.Show(DataManager.FreeGiftCoinNum, true);
    }
    /// <summary>
    /// 看是否可以领取免费礼物
    /// </summary>
    /// <returns></returns>
    private bool IsCanGetFreeGift()
    {
        bool canFreeGift = false;
        DateTime lastTime = DateTime.Parse(PlayerPrefs.GetString(DataManager.FreeGiftTimeStr, "1970-1-1"));
        TimeSpan ts = DateTime.Now - lastTime;
        double interval = ts.TotalSeconds;
        // The wait must strictly exceed FreeGiftHour hours; being exactly equal is not enough.
        if (interval > DataManager.FreeGiftHour * 3600)
        {
            //时间到了，可以领取免费礼物
            canFreeGift = true;
        }
        return canFreeGift;
    }

    public void OnClickShare()
    {
        // Sharing is handed entirely to ShareManager.
        ShareManager.Instance.Share();
    }
}
