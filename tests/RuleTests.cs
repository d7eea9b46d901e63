/*
 * Checks DataManager's reward, score, coin, record and play-count rules, UserDataManager's day
 * records, the CSV parser and a few refusal paths. Most checks call the methods directly after
 * Launch instead of clicking through. Several tests seed PlayerPrefs before Launch, because the
 * scene build reads those values. PlayTimes writes the same JSON shape the play-times key holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Same format as the stored record dates, so the Contains checks match.
    /// </summary>
    static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

    static void PlayTimes(string date, int classic, int score)
    {
        // Must run before Launch so the build reads these counts.
        PlayerPrefs.SetString(DataManager.mPlayTimesStr, "{\"Date\":\"" + date + "\",\"ClassicModeTimes\":" + classic + ",\"ScoreModeTimes\":" + score + "}");
    }

    [Fact]
    public void LevelCoinsComeFromTheTableUpToElevenPlaysADayThenHalve()
    {
        // ThisTimeReward adds up: level 10 gives the full 10 at 11 plays today. After a twelfth
        // play, level 25 adds only 2.5 and level 3 adds 0.25 after a thirteenth.
        PlayTimes(Today, 11, 0);
        Launch();
        DataManager.Instance.AddCoinByPassLevelID(10);
        Assert.Equal(10f, DataManager.ThisTimeReward);
        DataManager.Instance.AddClassicModePlayTimes(1);
        DataManager.Instance.AddCoinByPassLevelID(25);
        Assert.Equal(12.5f, DataManager.ThisTimeReward);
        DataManager.Instance.AddClassicModePlayTimes(1);
        DataManager.Instance.AddCoinByPassLevelID(3);
        Assert.Equal(12.75f, DataManager.ThisTimeReward);
    }

    [Fact]
    public void ScoreShrinksAfterTenScorePlaysADayButTheShownScoreDoesNot()
    {
        // At 10 score plays, AddScore(1, 0) gives 30 actual points. After an eleventh play the
        // same call adds only 27.5 to the actual score, while the shown score still adds 30.
        // ResetGame zeroes both.
        PlayTimes(Today, 0, 10);
        Launch();
        DataManager.Instance.AddScore(1, 0);
        Assert.Equal(30f, DataManager.ActualScoreNum);
        DataManager.Instance.AddScoreModePlayTimes(1);
        DataManager.Instance.AddScore(1, 0);
        Assert.Equal(30f + 27.5f, DataManager.ActualScoreNum);
        Assert.Equal(60f, DataManager.ScoreNum);
        DataManager.ResetGame();
        Assert.Equal(0f, DataManager.ScoreNum);
        Assert.Equal(0f, DataManager.ActualScoreNum);
    }

    [Fact]
    public void RankBaseScoreAndComboPercentHoldAtAndPastTheTablesEnds()
    {
        Launch();
        DataManager data = DataManager.Instance;
        // Past the tables' last rows, rank and base score hold their last values: rank at 4, 5 and
        // 40 reads the same, and base score is 5 at 40. The combo percent is 0 at zero combos and
        // reaches 2 by 5 combos.
        Assert.Equal("优秀", data.GetRankByAnimationTimes(1));
        Assert.Equal("一般", data.GetRankByAnimationTimes(5));
        Assert.Equal("一般", data.GetRankByAnimationTimes(40));
        Assert.Equal(20, data.GetBaseScoreByAnimationPlayTimes(1));
        Assert.Equal(5, data.GetBaseScoreByAnimationPlayTimes(40));
        Assert.Equal(1.5f, data.GetScoreModePercentByComboTimes(4));
        Assert.Equal(2f, data.GetScoreModePercentByComboTimes(9));
        Assert.Equal(0f, data.GetScoreModePercentByComboTimes(0));
    }

    [Fact]
    public void CostCoinCallsBackOrTipsWhenShortAndPaysWhenNot()
    {
        Launch(coins: 5);
        bool shortCalled = false, paid = false;
        // A short-coins callback takes the place of the tip. Without one, the tip is shown. An
        // exact payment goes through, calls the paid callback and leaves 0 coins.
        Assert.False(DataManager.CostCoin(10, () => shortCalled = true));
        Assert.True(shortCalled);
        Assert.Null(Label("Tips(Clone)/Label"));
        Assert.False(DataManager.CostCoin(10));
        Assert.Equal("金币不足!", Label("Tips(Clone)/Label"));
        Assert.True(DataManager.CostCoin(5, null, () => paid = true));
        Assert.True(paid);
        Assert.Equal(0, DataManager.CoinNum);
    }

    [Fact]
    public void TheBestLevelIsKeptInClassicModeOnlyAndNeverLowered()
    {
        Launch();
        // In score mode SetRecord leaves the best level alone. In classic mode a lower record, 3
        // after 5, does not replace it.
        DataManager.Instance.SetGameMode(GameMode.Score);
        DataManager.SetRecord(5);
        Assert.Equal(0, DataManager.BestLevel);
        DataManager.Instance.SetGameMode(GameMode.Classic);
        DataManager.SetRecord(5);
        DataManager.SetRecord(3);
        Assert.Equal(5, DataManager.BestLevel);
    }

    [Fact]
    public void PlayCountsOfAnEarlierDayStartAgainAtZero()
    {
        // Counts from an earlier date are dropped on load, so 30 plays still earn the full 10 and
        // 30, and the record is stamped with today.
        PlayTimes("2020-01-01", 30, 30);
        Launch();
        DataManager.Instance.AddCoinByPassLevelID(10);
        DataManager.Instance.AddScore(1, 0);
        Assert.Equal(10f, DataManager.ThisTimeReward);
        Assert.Equal(30f, DataManager.ActualScoreNum);
        Assert.Contains(Today, PlayerPrefs.GetString(DataManager.mPlayTimesStr));
    }

    [Fact]
    public void LifesStayBetweenZeroAndNine()
    {
        Launch();
        // The setter clamps: 12 reads back as 9, and -1 reads back as 0.
        DataManager.Lifes = 12;
        Assert.Equal(9, DataManager.Lifes);
        DataManager.Lifes = -1;
        Assert.Equal(0, DataManager.Lifes);
    }

    static string DayRecords()
    {
        // Saves first, so PlayerPrefs holds what is in memory.
        UserDataManager.Instance.Save();
        return PlayerPrefs.GetString(UserDataManager.mDataRecordStr);
    }

    [Fact]
    public void UserDataAddsSameDayCountsTrimsTo300DaysAndSkipsEarlierUploadedDays()
    {
        string yesterday = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"), before = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd");
        PlayerPrefs.SetString(UserDataManager.mDataRecordStr, "{\"DayRecord\":[{\"Date\":\"" + before + "\",\"UploadTimes\":0},{\"Date\":\"" + yesterday + "\",\"UploadTimes\":2}]}");
        Launch();
        // Of the two earlier days, the one with no uploads is kept and the one with 2 is dropped.
        Assert.Contains(before, DayRecords());
        Assert.DoesNotContain(yesterday, DayRecords());
        UserDataManager.Instance.AddUserData(new UserData(DateTime.Now, 2));
        UserDataManager.Instance.AddUserData(new UserData(DateTime.Now, 3));
        // Two entries for the same day merge into one count, 2 + 3 = 5.
        Assert.Contains("{\"Date\":\"" + Today + "\",\"UploadTimes\":5}", DayRecords());
        // Today and two days back plus 302 more days, 3 to 304 back, make 304 records. Trimming to
        // 300 drops the oldest, 304 days back.
        for (int i = 3; i < 305; i++)
        {
            UserDataManager.Instance.AddUserData(new UserData(DateTime.Now.AddDays(-i), 0));
        }
        Assert.Equal(300, DayRecords().Split("Date").Length - 1);
        Assert.DoesNotContain(DateTime.Now.AddDays(-304).ToString("yyyy-MM-dd"), DayRecords());
    }

    [Fact]
    public void FirstTimeStageRewardsCountEachBlockOfTenPassed()
    {
        Launch(bestLevel: 23);
        // Going from 8 to a best of 23 passes 10 and 20 for the first time, which pays 150 and
        // reports 20. From 21 no new block of ten is passed, so nothing is paid.
        DataManager.LastBestLevel = 8;
        AccountPanel.Show();
        Assert.Equal("150", Label("FirstPass/FirstReward"));
        Assert.Equal("首次通关20关", Label("FirstPass/FirstPassLevel"));
        Assert.Equal("150", Label("AccountPanel(Clone)/AllReward"));
        DataManager.LastBestLevel = 21;
        AccountPanel.Show();
        Assert.Null(Label("FirstPass/FirstReward"));
        Assert.Equal("0", Label("AccountPanel(Clone)/AllReward"));
    }

    [Fact]
    public void ScoreTiersPayFromTheOldBestUpToTheNewScore()
    {
        // From an old best of 100, four scores reach 240. The first time past 200 pays +40, and
        // the total reward is 136.
        PlayerPrefs.SetInt(DataManager.BestScoreNumStr, 100);
        Launch();
        DataManager.Instance.SetGameMode(GameMode.Score);
        for (int i = 0; i < 4; i++)
        {
            DataManager.Instance.AddScore(5, 0);
        }
        AccountPanel.Show();
        Assert.Equal("+40", Label("FirstGet/FirstScoreReward"));
        Assert.Equal("首次达到200分", Label("FirstGet/FirstGetScore"));
        Assert.Equal("240", Label("Score/BestScore"));
        Assert.Equal("136", Label("AccountPanel(Clone)/AllReward"));
    }

    [Fact]
    public void TheFreeGiftWaitsMoreThanThreeHours()
    {
        // At 179 minutes the gift refuses and pays nothing. At 181 minutes it pays 125.
        PlayerPrefs.SetString(DataManager.FreeGiftTimeStr, DateTime.Now.AddMinutes(-179).ToString());
        Launch();
        AccountPanel.Show();
        Do("click AccountPanel.OnClickFreeGift");
        Assert.Equal("时间未到!", Label("Tips(Clone)/Label"));
        Assert.Equal(0, DataManager.CoinNum);
        PlayerPrefs.SetString(DataManager.FreeGiftTimeStr, DateTime.Now.AddMinutes(-181).ToString());
        Do("click AccountPanel.OnClickFreeGift");
        Assert.Equal(125, DataManager.CoinNum);
    }

    [Fact]
    public void TheBreadPassesTurnedNear180DegreesButNotAcross()
    {
        Launch();
        PlayClassic(0);
        // At 90 degrees the bread is far from the line and the click fails near. At 179.5 degrees,
        // just short of 180, it passes.
        GamePanel.instance.mBread.localEulerAngles = new Vector3(0, 0, 90);
        Do("wait 1; click GamePanel.OnClickPanel");
        Assert.Equal("fail_near", DogState());
        GamePanel.instance.mBread.localEulerAngles = new Vector3(0, 0, 179.5f);
        Do("wait 1.5; click GamePanel.OnClickPanel");
        Assert.Equal("shoot", DogState());
    }

    [Fact]
    public void CsvParsingHandlesQuotesEscapesBomCommentsAndEmptyKeys()
    {
        // The BOM is stripped from the first key, and comment and blank lines are skipped. Quoted
        // commas, doubled quotes and \n and \t escapes are decoded, \r is trimmed, and the row
        // with an empty key is dropped. A repeated key 2 keeps the later row.
        string text = "\uFEFFkey,value\n# comment\n1,\"a, b\"\n2,\"say \"\"hi\"\"\"\n3,line\\none\\ttab\n,no key\n\n2,again\r\n";
        Dictionary<string, List<string>> table = LoadCSVData.getDictionary(LoadCSVData.readcsv(text));
        Assert.Equal(new[] { "key", "1", "2", "3" }, table.Keys.ToArray());
        Assert.Equal("a, b", table["1"][1]);
        Assert.Equal("again", table["2"][1]);
        // Parsed on its own because the table's row 2 is replaced by the later row.
        Assert.Equal("say \"hi\"", LoadCSVData.readcsv("2,\"say \"\"hi\"\"\"")[0][1]);
        Assert.Equal("line\none\ttab", table["3"][1]);
    }

    [Fact]
    public void AMissingCsvFileIsReportedAndHandsOnAnEmptyTable()
    {
        Launch();
        LoadCSVData csv = new GameObject("Loader").AddComponent<LoadCSVData>();
        Dictionary<string, List<string>> table = null;
        // The callback still runs with an empty table, and the log names the file that was not
        // found.
        csv.StartCoroutine(csv.LoadCSV_toDictionary("missing", data => table = data));
        Do("wait 0.1");
        Assert.Empty(table);
        Assert.Contains("missing.csv", Log.ToString());
    }

    [Fact]
    public void LevelSelectAndSkinsRefuseLockedChoicesAndShortCoins()
    {
        Launch(bestLevel: 23);
        // With no coins, confirming level 1 tips and keeps the select panel open.
        Do("click StartPanel.OnClickClassicMode; wait 1.1; click SelectLevelPanel.OnClickLevel 1; click SelectLevelPanel.OnClickConfirm");
        Assert.Equal("金币不足!", Label("Tips(Clone)/Label"));
        Assert.NotNull(Active<SelectLevelPanel>());
        // Choosing unaffordable body 2 neither buys it nor equips it: the button still says buy
        // and the chosen body stays 0.
        Do("click SelectLevelPanel.OnClicKClose; click StartPanel.OnClickSkinBtn; click SkinPanel.OnClickBody 2; click SkinPanel.OnClickBtnChoose");
        Assert.False(DataManager.GetItemIsBuy(ItemType.Body, 2));
        Assert.Equal("购买", Label("SkinPanel(Clone)/Button"));
        Assert.Equal(0, DataManager.mChoosenBodyID);
    }

    [Fact]
    public void SkinsStayLockedBelowLevelTen()
    {
        Launch(bestLevel: 9);
        // Below best level 10 the skin button only tips and opens no panel.
        Do("click StartPanel.OnClickSkinBtn");
        Assert.Equal("需要通关第10关!", Label("Tips(Clone)/Label"));
        Assert.Null(Active<SkinPanel>());
    }
}
