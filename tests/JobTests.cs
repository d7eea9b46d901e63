/*
 * Drives whole player journeys through the host scene. Each test either builds the scene or calls
 * Launch to seed coins and best level in PlayerPrefs and get past the movie, then sends click and
 * wait commands and checks labels, animator states, PlayerPrefs and DataManager statics. The
 * GameTest constructor resets static fields, the working directory and the console capture, so
 * each test starts as a fresh player, and the assembly attribute keeps tests from running in
 * parallel. Waits are timed to land just after animations end, so the lengths and order of the
 * waits in each command string matter.
 */
using System;
using System.Collections;
using System.IO;
using EvvoVia.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, driven through the host's scene and commands.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void LaunchLoadsTheTablesAndShowsTheStartPanelWhenTheMovieEnds()
    {
        // The chosen background is seeded before Scene.Build, so the bg1 sprite checked below
        // shows that the build reads it. The table lookups and the play-times record are checked
        // with no wait, so they are in place as soon as Build returns.
        PlayerPrefs.SetInt(DataManager.mChoosenBgStr, 1);
        Scene.Build();
        Assert.Equal(LevelType.Boss, DataManager.Instance.GetLevelTypeByID(50));
        Assert.Equal(6f, DataManager.Instance.GetScoreModeTimeByLevelID(50));
        Assert.Equal(2f, DataManager.Instance.GetScoreModePercentByComboTimes(5));
        Assert.Equal("一般", DataManager.Instance.GetRankByAnimationTimes(4));
        // Formatted the same way as the Date field in the stored play-times JSON, and also
        // expected inside the user-data record.
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        Assert.Equal(today, ((Hashtable)MiniJSON.jsonDecode(PlayerPrefs.GetString(DataManager.mPlayTimesStr)))["Date"]);
        Assert.Contains(today, PlayerPrefs.GetString(UserDataManager.mDataRecordStr));
        Assert.Equal("bg1", UIManager.instance.mBG.sprite2D.name);
        // At 1.9 seconds the ad has loaded but the start panel is not yet shown. 0.2 seconds more
        // makes 2.1 in all, the same wait Launch uses to get past the movie.
        Do("wait 1.9");
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        Assert.Null(Label("StartPanel(Clone)/BestLevel"));
        Do("wait 0.2");
        Assert.Equal("最佳：0关", Label("StartPanel(Clone)/BestLevel"));
        Assert.Equal("最佳：0分", Label("StartPanel(Clone)/BestScore"));
    }

    [Fact]
    public void TheOpeningMovieCanBeSkipped()
    {
        Scene.Build();
        // A click 0.5 seconds in shows the start panel at once instead of after the full movie,
        // and it hides the movie object that Show then brings back.
        Do("wait 0.5; click MoviePanel.OnClickStartMovie");
        Assert.Equal("最佳：0关", Label("StartPanel(Clone)/BestLevel"));
        Assert.False(MoviePanel.instance.gameObject.activeSelf);
        MoviePanel.Show();
        Assert.True(MoviePanel.instance.gameObject.activeSelf);
    }

    [Fact]
    public void ClassicModeOpensLevelOneWhenTheButtonAnimationEnds()
    {
        Launch();
        // The start button's animation is still running at 0.5 seconds, so there is no game panel
        // yet. After 0.6 seconds more, 1.1 in all, level 1 is open and the classic play count is
        // 1.
        Do("click StartPanel.OnClickClassicMode; wait 0.5");
        Assert.Null(Active<GamePanel>());
        Do("wait 0.6");
        Assert.Equal("1", Label("GamePanel(Clone)/Level"));
        Assert.Contains("\"ClassicModeTimes\":1", PlayerPrefs.GetString(DataManager.mPlayTimesStr));
    }

    [Fact]
    public void ClassicModeOpensTheLevelSelectFromBestLevelTen()
    {
        Launch(bestLevel: 10);
        // At best level 10 the classic button opens the level select instead of a game, and its
        // first button shows 11.
        Do("click StartPanel.OnClickClassicMode; wait 1.1");
        Assert.Null(Active<GamePanel>());
        Assert.Equal("11", Label("SelectLevelPanel(Clone)/Button1/Level"));
    }

    [Fact]
    public void ANormalLevelPassesInLineAndCostsALifeOffLine()
    {
        Launch();
        // Passing level 1 sets best level 1 and a reward of 2.
        PlayClassic(1);
        Assert.Equal("2", Label("GamePanel(Clone)/Level"));
        Assert.Equal(1, DataManager.BestLevel);
        Assert.Equal(2f, DataManager.ThisTimeReward);
        // A miss 0.25 seconds into the swing plays fail_far and takes lives from 3 to 2.
        Do("wait 0.25; click GamePanel.OnClickPanel");
        Assert.Equal("fail_far", DogState());
        Assert.Equal(2, DataManager.Lifes);
        // After fail_far the dog reloads. A click only 0.1 seconds into the next swing plays
        // fail_near instead, so the fail clip depends on the click's timing.
        Do("wait 1.05");
        Assert.Equal("reload", DogState());
        Do("wait 0.1; click GamePanel.OnClickPanel");
        Assert.Equal("fail_near", DogState());
        Assert.Equal(1, DataManager.Lifes);
        // The third miss leaves 0 lives and swaps the game panel for the revive panel.
        Do("wait 1.25; click GamePanel.OnClickPanel; wait 1.1");
        Assert.Equal(0, DataManager.Lifes);
        Assert.NotNull(Active<RevivePanel>());
        Assert.Null(Active<GamePanel>());
    }

    [Fact]
    public void BossLevelsTakeThreeHitsAndTheLastOneEndsWithTheSuccessMovie()
    {
        Launch(coins: 200, bestLevel: 40);
        // 200 coins and best level 40 let the player pick button 4 and pay for it. Nine passes
        // then reach level 50, which the launch test showed is a boss level.
        Do("click StartPanel.OnClickClassicMode; wait 1.1; click SelectLevelPanel.OnClickLevel 4; click SelectLevelPanel.OnClickConfirm; click GamePanel.OnClickPanel");
        Pass(9);
        Assert.Equal("50", Label("GamePanel(Clone)/Level"));
        // The first two hits on the boss leave the level at 50, and the second one plays attack
        // rather than shoot.
        Do("wait 1; click GamePanel.OnClickPanel; wait 1.5; click GamePanel.OnClickPanel");
        Assert.Equal("attack", DogState());
        // A miss between hits still costs a life, from 3 to 2. The third hit then plays the
        // bread's lv50dead clip.
        Do("wait 1.25; click GamePanel.OnClickPanel");
        Assert.Equal(2, DataManager.Lifes);
        Do("wait 1.25; click GamePanel.OnClickPanel");
        Assert.True(GamePanel.instance.mBreadAnimator.GetCurrentAnimatorStateInfo(0).IsName("lv50dead"));
        // When the boss falls, lives are back at 3, the game panel closes and the movie panel
        // plays over. The result appears 2.05 seconds later.
        Do("wait 1.05");
        Assert.Equal(3, DataManager.Lifes);
        Assert.Null(Active<GamePanel>());
        Assert.True(MoviePanel.instance.mMovieAnimator.GetCurrentAnimatorStateInfo(0).IsName("over"));
        Do("wait 2.05");
        Assert.Equal("50", Label("AccountPanel(Clone)/Classic/CurrentLevel"));
    }

    [Fact]
    public void TheFirstGameOverOffersARevive()
    {
        // 10 coins is exactly enough for one revive: it leaves 0 coins and 3 lives. After the
        // second game over the result panel opens instead of the revive panel.
        Launch(coins: 10);
        PlayClassic(0);
        Miss(3);
        Do("click RevivePanel.OnClickReviveButton; wait 0.1");
        Assert.Equal(0, DataManager.CoinNum);
        Assert.Equal(3, DataManager.Lifes);
        Do("click GamePanel.OnClickPanel");
        Miss(3);
        Assert.Null(Active<RevivePanel>());
        Assert.NotNull(Active<AccountPanel>());
    }

    [Fact]
    public void ReviveWhenShortOfCoinsSaysSoAndAnAdRevivesForFree()
    {
        Launch();
        PlayClassic(0);
        Miss(3);
        // With no coins the revive button only shows the tip. The ad path holds timeScale at 0
        // until the ad completes, then sets it back to 1, refills lives and keeps the level at 1.
        Do("click RevivePanel.OnClickReviveButton");
        Assert.Equal("金币不足!", Label("Tips(Clone)/Label"));
        Do("click RevivePanel.OnClickADButton");
        Assert.Equal(0f, Time.timeScale);
        Do("wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(3, DataManager.Lifes);
        Assert.Equal("1", Label("GamePanel(Clone)/Level"));
    }

    [Fact]
    public void GivingUpShowsTheResult()
    {
        Launch();
        PlayClassic(0);
        Miss(3);
        Do("click RevivePanel.OnClickGiveUp");
        Assert.Equal("本次通关0关", Label("AccountPanel(Clone)/Classic/CurrentPass/ThisTimeLevel"));
    }

    [Fact]
    public void TheResultPaysOnceThenOffersRestartBackAndTheFreeGift()
    {
        Launch();
        // Two passed levels give a total reward of 4. Getting it adds the 4 coins and hides the
        // get button, so the reward pays only once.
        PlayClassic(2);
        Miss(3);
        Do("click RevivePanel.OnClickGiveUp");
        AccountPanel panel = Active<AccountPanel>();
        Assert.Equal("2", Label("Classic/CurrentLevel"));
        Assert.Equal("4", Label("AccountPanel(Clone)/AllReward"));
        Assert.True(panel.mBtnShare.activeSelf);
        Do("click AccountPanel.OnClickGetRewardBtn");
        Assert.Equal(4, DataManager.CoinNum);
        Assert.Equal("4", Label("GetRewardPanel(Clone)/CoinNum"));
        Assert.False(panel.mBtnGet.activeSelf);
        // The free gift adds 125, so 4 becomes 129. A second try at once only tips, and the
        // countdown reads just under three hours.
        Do("click GetRewardPanel.OnClickClose; click AccountPanel.OnClickFreeGift");
        Assert.Equal(129, DataManager.CoinNum);
        Assert.Equal("+双倍奖励", Label("GetRewardPanel(Clone)/RewardPercent"));
        Do("click GetRewardPanel.OnClickClose; click AccountPanel.OnClickFreeGift; wait 0.1");
        Assert.Equal("时间未到!", Label("Tips(Clone)/Label"));
        Assert.StartsWith("02:59:5", Label("AccountPanel(Clone)/FreeGiftCountDown"));
        // Restart opens level 1 again.
        Do("click AccountPanel.OnClickRestart; wait 0.1");
        Assert.Equal("1", Label("GamePanel(Clone)/Level"));
    }

    [Fact]
    public void BackFromTheResultGoesToTheStartPanel()
    {
        Launch();
        PlayClassic(1);
        Miss(3);
        // The reward has to be taken and its panel closed before going back. The start panel then
        // shows best level 1, and the current level ID stays 1.
        Do("click RevivePanel.OnClickGiveUp; click AccountPanel.OnClickGetRewardBtn; click GetRewardPanel.OnClickClose; click AccountPanel.OnClickBackToStartPanel");
        Assert.Equal("最佳：1关", Label("StartPanel(Clone)/BestLevel"));
        Assert.Equal(1, DataManager.CurrentLevelID);
    }

    [Fact]
    public void AnAdOnTheRewardPanelAddsHalfOrAllOfTheFreeGift()
    {
        Launch();
        PlayClassic(2);
        Miss(3);
        Do("click RevivePanel.OnClickGiveUp; click AccountPanel.OnClickGetRewardBtn");
        // 0.05 seconds into its opening animation the reward panel is between 0.5 and 0.7 scale.
        // 0.3 seconds later it is at 1.
        Do("wait 0.05");
        Assert.InRange(Active<GetRewardPanel>().transform.localScale.x, 0.5f, 0.7f);
        // The ad adds half of the 4-coin result again, making 6. On the free gift it pays 250,
        // twice the plain 125.
        Do("click GetRewardPanel.OnClickPlayAD; wait 0.3");
        Assert.Equal(1f, Active<GetRewardPanel>().transform.localScale.x);
        Assert.Equal(6, DataManager.CoinNum);
        Assert.Equal("6", Label("GetRewardPanel(Clone)/CoinNum"));
        Do("click GetRewardPanel.OnClickClose; click AccountPanel.OnClickFreeGift; click GetRewardPanel.OnClickPlayAD; wait 0.1");
        Assert.Equal(6 + 250, DataManager.CoinNum);
    }

    [Fact]
    public void ScoreModeIsBoughtThenCountsDownScoresAndSavesTheBest()
    {
        Launch(coins: 100);
        // The first click buys score mode for all 100 coins and hides the lock. The second click
        // starts it.
        Do("click StartPanel.OnClickScoreMode");
        Assert.Equal(0, DataManager.CoinNum);
        Assert.False(Active<StartPanel>().mScoreModeLock.activeSelf);
        Do("click StartPanel.OnClickScoreMode; wait 1.1; click GamePanel.OnClickPanel; wait 0.5");
        // Half a second into play the countdown fill is about 0.95.
        Assert.InRange(GamePanel.instance.mScoreModeCountDownSprite.fillAmount, 0.94f, 0.96f);
        // A hit moves to level 2 and shows a score of 30.
        Do("click GamePanel.OnClickPanel; wait 1.05");
        Assert.Equal("2", Label("GamePanel(Clone)/Level"));
        Assert.Equal("30", Label("GamePanel(Clone)/Score/Score"));
        // A miss 0.25 seconds into the next swing brings the fill down to about 0.86.
        Do("wait 0.25; click GamePanel.OnClickPanel; wait 0.1");
        Assert.InRange(GamePanel.instance.mScoreModeCountDownSprite.fillAmount, 0.85f, 0.88f);
        // After 8.4 seconds more the game panel is still open. 0.3 seconds later time is up and
        // the revive panel can give up.
        Do("wait 8.4");
        Assert.NotNull(Active<GamePanel>());
        Do("wait 0.3; click RevivePanel.OnClickGiveUp");
        // A score of 30 pays +12. Getting the reward saves 30 as the best score and adds the 12
        // coins.
        Assert.Equal("30", Label("AccountPanel(Clone)/Score/CurrentScore"));
        Assert.Equal("+12", Label("CurrentGet/ThisTimeScoreReward"));
        Do("click AccountPanel.OnClickGetRewardBtn");
        Assert.Equal(30, DataManager.GetBestScore());
        Assert.Equal(12, DataManager.CoinNum);
    }

    [Fact]
    public void LevelSelectUnlocksByBestLevelAndPaysForTheChoice()
    {
        Launch(coins: 100, bestLevel: 23);
        // At best level 23 the second button opens level 21 for 100 coins, and the third is still
        // locked with a question mark.
        Do("click StartPanel.OnClickClassicMode; wait 1.1");
        Assert.Equal("21", Label("Button2/Level"));
        Assert.Equal("100", Label("Button2/Price"));
        Assert.Equal("?", Label("Button3/Level"));
        Do("click SelectLevelPanel.OnClickLevel 3");
        Assert.Equal("关卡未解锁!", Label("Tips(Clone)/Label"));
        Do("click SelectLevelPanel.OnClickLevel 2; click SelectLevelPanel.OnClickConfirm");
        Assert.Equal(0, DataManager.CoinNum);
        // Starting at 21 sets the reward to 18 * 2 + 2 * 10 = 56 before any level is played, and
        // the confirm costs all 100 coins.
        Assert.Equal(18 * 2 + 2 * 10, DataManager.ThisTimeReward);
        Assert.Equal("21", Label("GamePanel(Clone)/Level"));
    }

    [Fact]
    public void LevelSelectClosesBackToTheStartPanel()
    {
        Launch(bestLevel: 10);
        // Closing the level select removes it and leaves the start panel showing best level 10.
        Do("click StartPanel.OnClickClassicMode; wait 1.1; click SelectLevelPanel.OnClicKClose");
        Assert.Null(Active<SelectLevelPanel>());
        Assert.Equal("最佳：10关", Label("StartPanel(Clone)/BestLevel"));
    }

    [Fact]
    public void SkinsAreBoughtAndEquippedOnTheDogAndTheBackground()
    {
        Launch(coins: 300, bestLevel: 10);
        // Head 1 costs 100: the first Choose buys it (300 to 200), marks the item as owned and
        // turns the button into select. The second Choose equips it.
        Do("click StartPanel.OnClickSkinBtn; click SkinPanel.OnClickHead 1");
        Assert.Equal("购买", Label("SkinPanel(Clone)/Button"));
        Do("click SkinPanel.OnClickBtnChoose");
        Assert.Equal(200, DataManager.CoinNum);
        Assert.Equal("已购买", Label("HeadScroll/Item1/Owned"));
        Assert.Equal("选择", Label("SkinPanel(Clone)/Button"));
        // Background 2 takes the remaining 200 on its first Choose and is equipped on its second.
        // The UI background then switches to bg2.
        Do("click SkinPanel.OnClickBtnChoose; click SkinPanel.OnClickBGMenu; click SkinPanel.OnClickBG 2; click SkinPanel.OnClickBtnChoose; click SkinPanel.OnClickBtnChoose");
        Assert.Equal(0, DataManager.CoinNum);
        Assert.Equal("bg2", UIManager.instance.mBG.sprite2D.name);
        Do("click SkinPanel.OnClickClose; click StartPanel.OnClickClassicMode; wait 1.1; click SelectLevelPanel.OnClickConfirm; wait 0.1");
        // In the new game the dog shows head set 1, with head set 2 and body set 1 hidden.
        DogController dog = GamePanel.instance.mDog.GetComponent<DogController>();
        Assert.True(dog.mHead1Arr[0].activeSelf);
        Assert.False(dog.mHead2Arr[0].activeSelf);
        Assert.False(dog.mBody1Arr[0].activeSelf);
    }

    [Fact]
    public void ShareSendsTheContentAndLogsTheResult()
    {
        Launch();
        // The share test writes both the success message and the shared text to the console, which
        // GameTest captures in Log.
        Do("click StartPanel.OnClickShareTest");
        Assert.Contains("share successfully", Log.ToString());
        Assert.Contains("神烦狗2", Log.ToString());
    }

    [Fact]
    public void TheCoinLabelCountsToTheNewTotal()
    {
        Launch(coins: 100);
        // The label counts up instead of jumping: 100 plus 60 shows 130 after 0.25 seconds and 160
        // after 0.55.
        DataManager.AddCoin(60);
        Do("wait 0.25");
        Assert.Equal("130", Label("StartPanel(Clone)/Coin"));
        Do("wait 0.3");
        Assert.Equal("160", Label("StartPanel(Clone)/Coin"));
        // Coins added while the panel is hidden still show up after Show: 100 + 60 + 40 + 50 =
        // 250.
        DataManager.AddCoin(40);
        Do("wait 0.1");
        StartPanel.Hide();
        DataManager.AddCoin(50);
        StartPanel.Show();
        Do("wait 0.6");
        Assert.Equal("250", Label("StartPanel(Clone)/Coin"));
    }

    [Fact]
    public void TipsFadeRiseAndGoBackToThePool()
    {
        Launch();
        // After 0.4 seconds the tip is at half alpha and has risen to y = -50. By 0.9 seconds it
        // is gone, and the next ShowTips reuses the same instance from the pool.
        UIManager.instance.ShowTips("一");
        Tips tips = Active<Tips>();
        Do("wait 0.4");
        Assert.Equal(0.5f, tips.mTipsLabel.color.a, 1);
        Assert.Equal(-50f, tips.transform.localPosition.y, 0);
        Do("wait 0.5");
        Assert.Null(Label("Tips(Clone)/Label"));
        UIManager.instance.ShowTips("二");
        Assert.Same(tips, Active<Tips>());
        Assert.Equal("二", Label("Tips(Clone)/Label"));
    }

    [Fact]
    public void TheLoadersReadTheLevelTableAndACsvFile()
    {
        Launch();
        // The CSV is written into the streaming assets folder under the name the loader is given,
        // without its extension. The quoted field keeps its comma.
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "job.csv"), "id,name\n1,\"a,b\"\n");
        GameObject go = new GameObject("Loaders");
        FileUtils files = go.AddComponent<FileUtils>();
        LoadCSVData csv = go.AddComponent<LoadCSVData>();
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> table = null;
        csv.StartCoroutine(csv.LoadCSV_toDictionary("job", data => table = data));
        Do("wait 0.1");
        // The level table holds 50 entries, and level 10 has type 2.
        Assert.Equal(50, files.GetDic().Count);
        Assert.Equal(2, files.GetDic()[10].type);
        Assert.Equal("a,b", table["1"][1]);
    }

    [Fact]
    public void SmallPartsHideDrawDigitsPlaySoundsAndLog()
    {
        Launch(coins: 100);
        // A buy, a start and two timed hits in score mode bring up a rank sprite. 0.1 seconds
        // after the second hit it is still scaling, between 1.1 and 1.4.
        Do("click StartPanel.OnClickScoreMode; click StartPanel.OnClickScoreMode; wait 1.1; click GamePanel.OnClickPanel; wait 0.5; click GamePanel.OnClickPanel; wait 1.5; click GamePanel.OnClickPanel; wait 0.1");
        GameObject rank = GamePanel.instance.mRankSpriteList.Find(r => r.activeSelf);
        Assert.InRange(rank.transform.localScale.x, 1.1f, 1.4f);
        NumUtils num = rank.GetComponent<NumUtils>();
        // The digits show cb2 in the first slot with the second slot hidden. After 1 second the
        // rank sprite hides.
        Assert.Equal("cb2", num.mNum[0].spriteName);
        Assert.False(num.mNum[1].gameObject.activeSelf);
        Assert.Contains("sound: shoot", Log.ToString());
        Do("wait 1");
        Assert.False(rank.activeSelf);
        num.SetNum(123);
        Assert.Equal("cb9", num.mNum[1].spriteName);
        // Debuger writes nothing until EnableLog is set.
        Debuger.Log("hidden");
        Debuger.EnableLog = true;
        Debuger.Log("shown");
        Assert.DoesNotContain("hidden", Log.ToString());
        Assert.Contains("shown", Log.ToString());
    }
}
