/*
 * Central game data store: a lazily created singleton loads level, coin-reward and score-mode
 * tables from Resources XML in Init, and keeps progress, coins, purchases and chosen skins in
 * PlayerPrefs. Most state is static, while the tables and listener delegates live on the instance,
 * so static members that need them reach it through Instance, which builds the object on first
 * use. Setters for level, coins, head and body invoke their listener delegates after storing the
 * value. Level animations are drawn from per-commonID pools that are used up as they are drawn and
 * refilled from a cached copy on death, revive or reset. Daily play counts, kept as a JSON table,
 * scale down coin and score rewards once they pass a threshold.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

//积分等级类
public class ScoreRankInfo
{
    public string grade;//等级
    public int animationTimes;//动画次数
    public int baseScore;//动画基础得分
}

public class DataManager : MonoBehaviour {

    /// <summary>
    /// Used both to store and to compare the play-times date, so a new day is detected by plain
    /// string inequality.
    /// </summary>
    public static readonly string mDateFormat = "yyyy-MM-dd";
    public static readonly string mPlayTimesStr = "PlayTimes";//当天游玩次数
    public static readonly string SkinUnlockTipStr="SkinUnlockTip";//当前解锁提示值
    public static readonly int UnlockScoreModeCoinNum=100;//解锁积分赛价格
    public static readonly string IsScoreModeUnlockedStr = "IsScoreModeUnlockedStr";//积分赛是否开启
    public static int FreeGiftHour=3;//免费奖励倒计时
    public static string  FreeGiftTimeStr= "FreeGiftTime";//免费奖励时间
    public static int FreeGiftCoinNum=125;//免费奖励开启时得到的金币数

    public Void_Void mCoinEventListener;//金币变化监听
    public Void_Void mLevelEventListener;//关卡变化监听
    /// <summary>
    /// Holds the keys "Date", "ClassicModeTimes" and "ScoreModeTimes" and is stored as JSON under
    /// mPlayTimesStr.
    /// </summary>
    private Hashtable mPlayTimesHT = new Hashtable();
    public static GameMode mGameMode;//游戏模式
    /// <summary>
    /// Level id to LevelData, filled by LoadLevelData; indexing it with an id that has no entry
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, LevelData> mDic = new Dictionary<int, LevelData>();
    /// <summary>
    /// Static and starting at 1, so the value survives scene loads but not an app restart.
    /// </summary>
    static int currentLevelID = 1;//当前关卡id
    private static int mStartLevelID;//开始关卡的ID  返回重试时使用
    private static int mLastBestRecord;//上次最高记录，重试时使用
    /// <summary>
    /// A float because reduced rewards add fractional amounts such as 0.5.
    /// </summary>
    private static float mThisTimeReward;//关卡模式本次获得金币

    private Void_Void mChangeHeadEvn;
    private Void_Void mChangeBodyEvn;
    public static readonly string mChoosenHeadStr = "ChoosenHeadID";//选中的头
    public static readonly string mChoosenBodyStr = "ChoosenBodyID";//选中的身体
    public static readonly string mChoosenBgStr = "ChoosenBackgroundID";//选中的背景
    public static readonly string mIsBuy = "IsBuy";//物品是否被购买，Key命名规则为 IsBuy+[物品类型]+ItemID
    public static readonly string mHeadKey = "Head";//物品是否被购买的KEY命名规则的一个关键字 区分不同物品类型
    public static readonly string mBodyKey = "Body";//物品是否被购买的KEY命名规则的一个关键字
    public static readonly string mBgKey = "BG";//物品是否被购买的KEY命名规则的一个关键字

    private Dictionary<int, int> mGoldDic = new Dictionary<int, int>();//通关奖励字典 key:关卡id value:金币数量
    public static readonly int MaxLevel = 50;//最大关卡
    public static readonly string BestLevelStr = "BestLevel";//最高关卡key

    public static readonly string GoldNumStr = "GoldNum";



    static GameState gameState;


    public static readonly string BestScoreNumStr = "BestScoreNum";
    public static readonly string LastBestScoreStr = "LastBestScore";
    public static readonly string mDogAnimPath = "prefabs/dog_ani";
    static DataManager instance;
    string tempText;


    private Dictionary<int, List<string>> mCacheDic = new Dictionary<int, List<string>>();//公共动画表,动画被使用后会从这张表删除，在用完一轮后重新从公共表里拷贝过来继续使用
    private Dictionary<int, List<string>> mCurrentCommonIDDic = new Dictionary<int, List<string>>();//当前可用的随机动画表

    /// <summary>
    /// Highest animationTimes key in mScoreRankDic, used as the fallback key when a count reaches
    /// or passes every threshold.
    /// </summary>
    private int mMaxScoreAnimationTimes = 0;//积分模式最大动画次数
    /// <summary>
    /// Highest combo key loaded; combo counts above it reuse that key's rate.
    /// </summary>
    private int mMaxScoreComboTimes = 0;//积分模式最大连击数
    private static float mActualScoreNum = 0;//真是积分
    private static float mScoreNum = 0;//虚假得分
    private Void_Void mScoreChangeEvent;//积分变化监听方法
    private Dictionary<int, float> mScoreTimeDic = new Dictionary<int, float>();//通关时间字典key:关卡数,value:秒
    private Dictionary<int, float> mScoreComboDic = new Dictionary<int, float>();//积分模式 连击数与分数变化的字典  key:连击数 value:相对于基础分数的加成率
    private Dictionary<int, ScoreRankInfo> mScoreRankDic = new Dictionary<int, ScoreRankInfo>();//评分等级字典 key:动画次数 value举例:<5的动画次数有一个评分“S+”一块钱
    
    public static int ReviveTimes=0;//复活次数  复活次数影响游戏经济的惩罚值


    #region CoinEvnt
    public void AddCoinEventListener(Void_Void evn)
    {
        this.mCoinEventListener += evn;
    }
    public void RemoveCoinEventListener(Void_Void evn) {
        this.mCoinEventListener -= evn;
    }
    #endregion

    #region LevelEvent
    public void AddLevelChangeListener(Void_Void evn)
    {
        this.mLevelEventListener += evn;
    }
    public void RemoveLevelChangeListener(Void_Void evn) {
        this.mLevelEventListener -= evn;
    }
    #endregion


    /// <summary>
    /// The setter notifies level listeners first; a value above MaxLevel (50), e.g. 51, then also
    /// shows the "success" movie panel.
    /// </summary>
    public static int CurrentLevelID { 
        get { return currentLevelID; }
        set { 
            currentLevelID = value;
            if(Instance!=null && Instance.mLevelEventListener!=null)
            {
                Instance.mLevelEventListener();
            }
            if (currentLevelID > MaxLevel) {
                MoviePanel.Show("success");
            }
        } 
    }//当前关卡
    public static int StartLevelID {
        get { return mStartLevelID; }
        set { mStartLevelID = value; }
    }
    public static int LastBestLevel {
        get { return mLastBestRecord; }
        set { mLastBestRecord = value; }
    }

    public static float ThisTimeReward
    {
        get { return mThisTimeReward ;}
    }
    public static void ResetThisTimeReward()
    {
        mThisTimeReward = 0;
    }


    /// <summary>
    /// Reads 0 when nothing was chosen; the setter stores the value before notifying head
    /// listeners, so they already read the new ID, then flushes PlayerPrefs.
    /// </summary>
    public static int mChoosenHeadID { get{return  PlayerPrefs.GetInt(mChoosenHeadStr, 0); }
        set{ PlayerPrefs.SetInt(mChoosenHeadStr,value);
        if (Instance != null && Instance.mChangeHeadEvn != null)
        {
            Instance.mChangeHeadEvn();
        }
        PlayerPrefs.Save();
        }
    }//选中的头
    #region ChangeHeadEvnt
    public void AddChangeHeadEvn(Void_Void evn)
    {
        this.mChangeHeadEvn += evn;
    }
    public void RemoveChangeHeadEvn(Void_Void evn)
    {
        this.mChangeHeadEvn -= evn;
    }
    #endregion
    /// <summary>
    /// 改变身体监听
    /// </summary>
    /// <param name="evn"></param>
    #region ChangeBodyEvnt
    public void AddChangeBodyEvn(Void_Void evn)
    {
        this.mChangeBodyEvn += evn;
    }
    public void RemoveChangeBodyEvn(Void_Void evn)
    {
        this.mChangeBodyEvn -= evn;
    }
    #endregion
       /// <summary>
    /// 选中的身体
    /// </summary>
    /// <value></value>
    public static int mChoosenBodyID
    {
        get { return PlayerPrefs.GetInt(mChoosenBodyStr,0); }
        set
        {
            PlayerPrefs.SetInt(mChoosenBodyStr, value);
             if (Instance != null && Instance.mChangeBodyEvn != null)
            {
                Instance.mChangeBodyEvn();
            }
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// 选中的资源背景
    /// </summary>
    /// <value></value>
    public static int mChoosenBgID
    {
        get { return PlayerPrefs.GetInt(mChoosenBgStr, 0); }
        // Unlike head and body, no listener runs when the background changes.
        set
        {
            PlayerPrefs.SetInt(mChoosenBgStr, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 检查某个物品是否被购买
    /// </summary>
    /// <param name="type"></param>
    /// <param name="itemid"></param>
    /// <returns></returns>
    #region 检查三种类型的物品是否被购买
    public static bool GetItemIsBuy(ItemType type, int itemid)
    {
        // A stored 1 means bought; a missing key reads 0 and gives false. Any type other than Head
        // or Body uses the background key, e.g. "IsBuyBG3".
        if (type == ItemType.Head)
        {
            return PlayerPrefs.GetInt(mIsBuy+mHeadKey +itemid, 0)==1 ;
        }
        else if (type == ItemType.Body)
        {
            return PlayerPrefs.GetInt(mIsBuy + mBodyKey + itemid,0) ==1;
        }
        else
        {
            return PlayerPrefs.GetInt(mIsBuy + mBgKey + itemid, 0)==1;
        }
    }
    #endregion


    /// <summary>
    /// 设置某个物品可被购买，只能设置为购买
    /// </summary>
    /// <param name="type"></param>
    /// <param name="itemid"></param>
    #region 设置可购买状态
    public static void SetItemBuy(ItemType type, int itemid)
    {
        // The flag can only be set to 1 here; nothing in this class clears a purchase.
        if (type == ItemType.Head)
        {
            PlayerPrefs.SetInt(mIsBuy + mHeadKey + itemid, 1);
        }
        else if (type == ItemType.Body)
        {
            PlayerPrefs.SetInt(mIsBuy + mBodyKey + itemid, 1);
        }
        else
        {
            PlayerPrefs.SetInt(mIsBuy + mBgKey + itemid, 1);
        }
    }
    #endregion

    /// <summary>
    /// 最高关记录
    /// </summary>
    /// <value></value>
    public static int BestLevel
    {
        get { return PlayerPrefs.GetInt(BestLevelStr,0); }
        set {
            // Only raises the record, and only in Classic mode. Example: with 12 stored, setting
            // 15 in Classic writes 15, while setting 10, or 15 in another mode, changes nothing.
            if (BestLevel < value)
            {//关卡模式需要记录最大关卡，但ScoreMode不需要记录
                if (mGameMode == GameMode.Classic)
                {
                    PlayerPrefs.SetInt(BestLevelStr, value);
                    PlayerPrefs.Save();
                }

            }
        }
    }

    /// <summary>
    /// 金币数
    /// </summary>
    /// <value></value>
    public static int CoinNum
    {
        get { 
            return PlayerPrefs.GetInt(GoldNumStr,0); 
        }
    }

    /// <summary>
    /// 增加金币
    /// </summary>
    /// <param name="num"></param>
    public static void AddCoin(int num)
    {
        // A negative num subtracts, which is how CostCoin deducts; no lower bound is checked here.
        num += CoinNum;
        PlayerPrefs.SetInt(GoldNumStr,num);
        PlayerPrefs.Save();
        // Listeners run after the new total is saved, so CoinNum already returns it.
        if (Instance != null && Instance.mCoinEventListener != null) {
            Instance.mCoinEventListener();
        }
    }

    /// <summary>
    /// 花费金币 可自己传进来方法来对花费是否成功进行处理
    /// </summary>
    /// <param name="num">花费的金币数量</param>
    /// <param name="notEnough">金币不足时的回调,为空时自动提示</param>
    /// <param name="success">花费成功的回调 可为空</param>
    /// <returns></returns>
    public static bool CostCoin(int num, Void_Void notEnough = null, Void_Void success = null)
    {
        // On shortage nothing is deducted; without a notEnough callback a tip is shown through
        // UIManager instead.
        if (CoinNum < num) {
            if (notEnough != null)
            {
                notEnough();
            }
            else {
                UIManager.instance.ShowTips("金币不足!");
            }
            return false;
        }
        // Coins are deducted before success runs, so the callback sees the reduced total.
        AddCoin(-num);
        if (success != null) {
            success();
        }
        return true;
    }

    /// <summary>
    /// Goes through BestLevel, so the same higher-only, Classic-only rule applies.
    /// </summary>
    public static void SetRecord(int num)
    {
        BestLevel = num;
    }

    private static int lifes = 3;
    public static int Lifes
    {
        get { return lifes; }
        set { lifes = value;
        // Any assigned value is clamped to 0..9 (e.g. -1 becomes 0, 12 becomes 9) before the game
        // panel refreshes.
        lifes = Mathf.Clamp(lifes, 0, 9);
        if (GamePanel.instance != null)
        {
            GamePanel.instance.Refresh();
        }
        // Reaching zero lives refills the animation pools, so the next run draws from full pools.
        if (lifes <= 0)
        {//角色死亡后需要刷新一次动画池
            Instance.RefreshCommonIDDic();
        }
        }
    }

    /// <summary>
    /// First access creates a GameObject named "DataManager", adds this component and runs Init
    /// once; later accesses return the same instance.
    /// </summary>
    public static DataManager Instance {
        get {
            if (instance == null)
            {
                GameObject go = new GameObject();
                go.name = "DataManager";
                instance = go.AddComponent<DataManager>();
                instance.Init();
            }
            return instance;
        }
    }



    /// <summary>
    /// 积分模式中对象公开的积分属性
    /// </summary>
    /// <value>The score number.</value>
    public static float ActualScoreNum { get { return mActualScoreNum; } }
    /// <summary>
    /// 积分模式中对象公开的积分属性
    /// </summary>
    /// <value>The score number.</value>
    public static float ScoreNum { get { return mScoreNum; } }

    /// <summary>
    /// 积分模式 上次最高分
    /// </summary>
    /// <value>The last best score.</value>
    public static int LastBestScore {
        // A key separate from BestScoreNumStr; SaveScore does not write it.
        get { return PlayerPrefs.GetInt(LastBestScoreStr,0); }
        set { PlayerPrefs.SetInt(LastBestScoreStr,value); }
    }
    /// <summary>
    /// Order matters: RefreshCommonIDDic copies mCacheDic, which LoadLevelData fills, so it must
    /// run after it. GiveInitialItem runs on every start and re-marks item 0 of each type as
    /// bought.
    /// </summary>
    void Init()
    {
        GiveInitialItem();
        LoadLevelData();
        LoadGoldXML();
        RefreshCommonIDDic();
        LoadScoreModTimeCountDownData();
        LoadScoreCombo();
        LoadScoreGradeData();
        string txt = PlayerPrefs.GetString(mPlayTimesStr,string.Empty);
        Debuger.Log(txt);
        // First run: record today with both counts at 0. Later runs reset the counts and store
        // today when the stored date differs from today in yyyy-MM-dd.
        if (txt == string.Empty)
        {
            SetDateForPlayTimes(DateTime.Now);
            SetClassicModePlayTimes(0);
            SetScoreModePlayTimes(0);
        }
        else
        {
            // The decoded table replaces the empty one, so that day's counts are kept when the
            // stored date still matches.
            mPlayTimesHT = MiniJSON.jsonDecode(txt) as Hashtable;
            if (mPlayTimesHT["Date"].ToString() != DateTime.Now.ToString(mDateFormat))
            {//时间变了
                SetDateForPlayTimes(DateTime.Now);
                SetClassicModePlayTimes(0);
                SetScoreModePlayTimes(0);
            }
        }
        // Saved even when nothing changed, so the key is present after every Init.
        SavePlayTimesRecord();
    }


    #region 当天关卡模式和积分模式游玩次数
    /// <summary>
    /// 设置日期
    /// </summary>
    /// <param name="date"></param>
    void SetDateForPlayTimes(DateTime date) {
        // Stored as yyyy-MM-dd text so Init can compare it directly with today's formatted date.
        mPlayTimesHT["Date"] = date.ToString(mDateFormat);
    }
    /// <summary>
    /// 设置关卡模式游戏次数
    /// </summary>
    /// <param name="num"></param>
    void SetClassicModePlayTimes(int num)
    {
        mPlayTimesHT["ClassicModeTimes"] = num;
    }
    /// <summary>
    /// 增加关卡模式游戏次数
    /// </summary>
    /// <param name="num"></param>
    public void AddClassicModePlayTimes(int num)
    {
        // Every increment saves the table, so counts persist across restarts within the same day.
        int times =GameHelper.ToInt(mPlayTimesHT["ClassicModeTimes"].ToString());
        mPlayTimesHT["ClassicModeTimes"] = times + num;
        SavePlayTimesRecord();
    }
    /// <summary>
    /// 设置积分模式游戏次数
    /// </summary>
    /// <param name="num"></param>
    void SetScoreModePlayTimes(int num)
    {
        mPlayTimesHT["ScoreModeTimes"] = num;
    }
    /// <summary>
    /// 增加积分模式游戏次数
    /// </summary>
    /// <param name="num"></param>
    public void AddScoreModePlayTimes(int num)
    {
        int times = GameHelper.ToInt( mPlayTimesHT["ScoreModeTimes"].ToString());
        mPlayTimesHT["ScoreModeTimes"] = times + num;
        SavePlayTimesRecord();
    }
    /// <summary>
    /// 获取积分模式游戏次数
    /// </summary>
    /// <returns>The score mode play times.</returns>
    int GetScoreModePlayTimes()
    {
        return GameHelper.ToInt(mPlayTimesHT["ScoreModeTimes"].ToString());
    }
    /// <summary>
    /// 存储游戏次数记录
    /// </summary>
    void SavePlayTimesRecord()
    {
        string txt = MiniJSON.jsonEncode(mPlayTimesHT);
        PlayerPrefs.SetString(mPlayTimesStr, txt);
    }

    /// <summary>
    /// 获取经典模式当天游戏次数
    /// </summary>
    /// <returns></returns>
    int GetClassicModeTimes()
    {
        return GameHelper.ToInt(mPlayTimesHT["ClassicModeTimes"].ToString());
    }
    /// <summary>
    /// 为通过关卡增加经济  经济增加和今天的游戏次数有关
    /// </summary>
    /// <param name="id"></param>
    public void AddCoinByPassLevelID(int id) {
        // The exponent clamp(n - 11, -1, 9) for today's classic count n gives 2 for n up to 10 and
        // 1 for n = 11; both use the configured reward from mGoldDic. From n = 12 it falls to 0.5,
        // then 0.25, down to 0.5^9.
        int ClassicTimes = GetClassicModeTimes();
        float initialCoin = Mathf.Pow( 0.5f, Mathf.Clamp(ClassicTimes - 11, -1, 9));
        if (initialCoin < 1)
        {
            // Below 1, the reward is that fraction plus one coin per full ten of the level id,
            // e.g. n = 12 and level 25 give 0.5 + 2 = 2.5.
            int bossCoin = id / 10;
            float total = initialCoin + bossCoin;
            mThisTimeReward += total;
            Debuger.Log(string.Format("关卡模式{1}次，本次增加了{0}金币", total, ClassicTimes));
        }
        else
        {
            // Throws KeyNotFoundException when the gold table has no entry for id.
            mThisTimeReward += Instance.mGoldDic[id];
            Debuger.Log(string.Format("关卡模式{1}次，本次增加了{0}金币", instance.mGoldDic[id], ClassicTimes));
        }
    }
    #endregion

    /// <summary>
    /// Item 0 of each type matches the default chosen ID 0, so the starting choice is always owned.
    /// </summary>
    void GiveInitialItem()
    {
        PlayerPrefs.SetInt(mIsBuy + mHeadKey + 0, 1);
        PlayerPrefs.SetInt(mIsBuy + mBodyKey + 0, 1);
        PlayerPrefs.SetInt(mIsBuy + mBgKey + 0, 1);
    }

    /// <summary>
    /// Coroutine that fetches dog.xml from streaming assets with WWW and parses it through
    /// LoadLevelData(WWW).
    /// </summary>
    IEnumerator GetDogXML () {
        string localPath = Application.streamingAssetsPath + "/dog.xml";
        WWW www = new WWW (localPath);
        while(www.isDone == false){
            yield return www;
            LoadLevelData(www);
        }
    }

    /// <summary>
    /// Waits until the request finishes, then parses gold.xml from streaming assets through
    /// LoadGoldData.
    /// </summary>
    IEnumerator GetGoldXML () {
        string localPath = Application.streamingAssetsPath + "/gold.xml";
        WWW www = new WWW (localPath);
        while(www.isDone == false){
            yield return www;
        }
        LoadGoldData(www);
    }
    void  LoadGoldXML()
    {
        // Expects a root <gold> whose children each hold numeric <id> and <reward>; int.Parse
        // throws on any other text.
        string str= Resources.Load("data/gold").ToString();
         XmlDocument xml = new XmlDocument();
            // A null resolver stops the XML parser from fetching external entities or DTDs.
            xml.XmlResolver = null;
            xml.LoadXml(str);
            XmlNodeList nlist = xml.SelectSingleNode("gold").ChildNodes;
            foreach (XmlElement n in nlist)
            {
                //动态给变量赋值，如<id>add some elements</id>===id=add some elements
               int mId = int.Parse( n.SelectSingleNode("id").InnerText) ;
               int reward = int.Parse( n.SelectSingleNode("reward").InnerText) ;
               // A repeated id logs an error and keeps the first reward.
               if (mGoldDic.ContainsKey(mId))
               {
                   UnityEngine.Debug.LogError( "第" + mId + "关，金币数据配置重复");
               }
               else
               {
                   mGoldDic.Add(mId, reward);
               }
            }
    }
    /// <summary>
    /// Same parsing as the parameterless LoadLevelData, but reads the downloaded text.
    /// </summary>
    void LoadLevelData(WWW www)
    {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(www.text);
            XmlNodeList nlist = xml.SelectSingleNode("All").ChildNodes;
            foreach (XmlElement n in nlist)
            {
                //动态给变量赋值，如<IsTg>add some elements</IsTg>===IsTg=add some elements
                int mId = int.Parse( n.SelectSingleNode("id").InnerText) ;
                int mType = int.Parse(n.SelectSingleNode("type").InnerText);
                string[] animationStrArr = n.SelectSingleNode("animation").InnerText.Split(',');
                List<string> mAnimationList = new List<string>(animationStrArr);
                int commonID= int.Parse(n.SelectSingleNode("commonID").InnerText);
                LevelData data = new LevelData();
                data.id = mId;
                data.type = mType;
                data.animationList = mAnimationList;
                data.commonID = commonID;
                if (mDic.ContainsKey(mId))
                {
                    Debug.Log("已含有关卡" + mId);
                }
                else
                {
                    mDic.Add(mId, data);
                }
                if(!mCacheDic.ContainsKey(data.commonID))
                {
                    List<string> slist = new List<string>(mAnimationList);
                    mCacheDic.Add(data.commonID, slist);
                }
            }
    }

    void LoadLevelData()
    {
        // Expects a root <All> whose children hold id, type, a comma-separated animation list and
        // commonID.
        string str= Resources.Load("data/dog").ToString();
         XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(str);
            XmlNodeList nlist = xml.SelectSingleNode("All").ChildNodes;
            foreach (XmlElement n in nlist)
            {
                //动态给变量赋值，如<IsTg>add some elements</IsTg>===IsTg=add some elements
                int mId = int.Parse( n.SelectSingleNode("id").InnerText) ;
                int mType = int.Parse(n.SelectSingleNode("type").InnerText);
                // "a,b,c" gives three names; the pieces are not trimmed, so any spaces stay in the
                // names.
                string[] animationStrArr = n.SelectSingleNode("animation").InnerText.Split(',');
                List<string> mAnimationList = new List<string>(animationStrArr);
                int commonID= int.Parse(n.SelectSingleNode("commonID").InnerText);
                LevelData data = new LevelData();
                data.id = mId;
                data.type = mType;
                data.animationList = mAnimationList;
                data.commonID = commonID;
                // A repeated level id is logged and the first entry kept.
                if (mDic.ContainsKey(mId))
                {
                    Debug.Log("已含有关卡" + mId);
                }
                else
                {
                    mDic.Add(mId, data);
                }
                // Only the first level with a given commonID seeds its pool. If levels 3 and 7
                // both use commonID 2, pool 2 holds level 3's names only. The list is copied, so
                // drawing from pools never alters LevelData.
                if(!mCacheDic.ContainsKey(data.commonID))
                {
                    List<string> slist = new List<string>(mAnimationList);
                    mCacheDic.Add(data.commonID, slist);
                }
            }
    }

    void LoadGoldData(WWW www)
    {

            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(www.text);
            XmlNodeList nlist = xml.SelectSingleNode("gold").ChildNodes;
            foreach (XmlElement n in nlist)
            {
                //动态给变量赋值，如<id>add some elements</id>===id=add some elements
                int mId = int.Parse( n.SelectSingleNode("id").InnerText) ;
                int reward = int.Parse( n.SelectSingleNode("reward").InnerText) ;
                if (mGoldDic.ContainsKey(mId))
                {
                    UnityEngine.Debug.LogError( "第" + mId + "关，金币数据配置重复");
                }
                else
                {
                    mGoldDic.Add(mId, reward);
                }
            }


    }


    /// <summary>
    /// 加载积分模式每关倒计时数据
    /// </summary>
    void LoadScoreModTimeCountDownData()
    {
        string str = Resources.Load("data/ScoreModeTime").ToString();
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(str);
        // Maps LevelID to a countdown Time in seconds; repeated ids are logged and the first value
        // kept.
        XmlNodeList nlist = xml.SelectSingleNode("ScoreModeTime").ChildNodes;
        foreach (XmlElement n in nlist)
        {
            //动态给变量赋值，如<id>add some elements</id>===id=add some elements
            int levelID = GameHelper.ToInt(n.SelectSingleNode("LevelID").InnerText);
            float countdowntime = GameHelper.ToFloat(n.SelectSingleNode("Time").InnerText);
            if (mScoreTimeDic.ContainsKey(levelID))
            {
                Debug.Log(string.Format("积分模式第{0}关时间重复配置",levelID));
            }
            else
            {
                mScoreTimeDic.Add(levelID, countdowntime);
            }
        }
    }
    /// <summary>
    /// 加载积分模式连击数信息
    /// </summary>
    void LoadScoreCombo()
    {
        string str = Resources.Load("data/ScoreCombo").ToString();
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(str);
        XmlNodeList nlist = xml.SelectSingleNode("ScoreCompute").ChildNodes;
        foreach (XmlElement n in nlist)
        {
            //动态给变量赋值，如<id>add some elements</id>===id=add some elements
            int comboTimes = GameHelper.ToInt(n.SelectSingleNode("ComboTimes").InnerText);
            // AddScorePercent is given in percent, e.g. 150 becomes a rate of 1.5.
            float rateForAddScore = GameHelper.ToFloat(n.SelectSingleNode("AddScorePercent").InnerText) / 100;
            if (mScoreComboDic.ContainsKey(comboTimes))
            {
                Debug.LogError(string.Format("连击数为{0}的积分百分比加成重复配置", comboTimes));
            }
            else
            {
                mScoreComboDic.Add(comboTimes, rateForAddScore);
            }
            // The maximum is updated even for a repeated entry.
            if (comboTimes > mMaxScoreComboTimes)
            {
                mMaxScoreComboTimes = comboTimes;
            }
        }
    }

    /// <summary>
    /// 加载积分等级信息
    /// </summary>
    void LoadScoreGradeData()
    {
        string str = Resources.Load("data/ScoreGrade").ToString();
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(str);
        XmlNodeList nlist = xml.SelectSingleNode("ScoreGrade").ChildNodes;
        foreach (XmlElement n in nlist)
        {
            //动态给变量赋值，如<id>add some elements</id>===id=add some elements
            int baseScore = GameHelper.ToInt(n.SelectSingleNode("score").InnerText);
            int animationTimes = GameHelper.ToInt(n.SelectSingleNode("animationTimes").InnerText);
            string grade = n.SelectSingleNode("grade").InnerText;
            ScoreRankInfo info;
            info = new ScoreRankInfo();
            info.grade = grade;
            info.animationTimes = animationTimes;
            info.baseScore = baseScore;
            // Dictionary.Add throws ArgumentException on a repeated animationTimes, where the
            // other loaders log and skip.
            mScoreRankDic.Add(animationTimes, info);
            if (animationTimes >= mMaxScoreAnimationTimes)
            {
                mMaxScoreAnimationTimes = animationTimes;
            }
        }
    }

    /// <summary>
    /// 积分模式
    /// 通过传入的关卡id来获取该关类的设定时间
    /// </summary>
    /// <returns>The score mode time by level I.</returns>
    /// <param name="levelID">Level I.</param>
    public float GetScoreModeTimeByLevelID(int levelID)
    {
        // A level with no entry logs an error and gives 0.
        float time = 0;
        if (mScoreTimeDic.ContainsKey(levelID))
        {
            time = mScoreTimeDic[levelID];
        }
        else
        {
            Debug.LogError(string.Format("不存在关卡{0}的时间", levelID));
            time = 0;
        }
        return time;
    }
    /// <summary>
    /// 根据传入的连击数来获取积分的百分比加成数
    /// </summary>
    /// <returns>The score mode percent by combo times.</returns>
    /// <param name="comboTimes">Combo times.</param>
    public float GetScoreModePercentByComboTimes(int comboTimes)
    {
        float percent = 0f;
        // Example with keys 1..10: combo 4 gives its own rate, combo 15 gives the rate for 10, and
        // a missing combo such as 0 logs an error and gives 0.
        if (mScoreComboDic.ContainsKey(comboTimes))
        {
            percent = mScoreComboDic[comboTimes];
        }
        else if (comboTimes > mMaxScoreComboTimes)
        {
            percent = mScoreComboDic[mMaxScoreComboTimes];
        }
        else
        {
            Debug.LogError(string.Format("不存在连击数为{0}的积分百分比加成", comboTimes));
            percent = 0f;
        }
        return percent;
    }
    /// <summary>
    /// 根据动画的次数获取等级
    /// </summary>
    /// <returns>The rank by animation times.</returns>
    /// <param name="animationPlayTimes">Animation play times.</param>
    public string GetRankByAnimationTimes(int animationPlayTimes)
    {
        // Returns the grade of the first entry, in enumeration order, whose key is greater than
        // the count, so the result depends on entries enumerating in ascending key order. With
        // keys 5, 10 and 20, count 7 gives the grade for 10, and count 25 falls back to the entry
        // for 20.
        foreach (KeyValuePair<int, ScoreRankInfo> kv in mScoreRankDic)
        {
            if (animationPlayTimes < kv.Key)
            {
                return kv.Value.grade;
            }
        }
        return mScoreRankDic[mMaxScoreAnimationTimes].grade;
    }
    /// <summary>
    /// 根据动画次数 获取动画基础得分
    /// </summary>
    /// <returns>The base score by animation play times.</returns>
    /// <param name="animationPlayTimes">Animation play times.</param>
    public int GetBaseScoreByAnimationPlayTimes(int animationPlayTimes)
    {
        // Same threshold walk as GetRankByAnimationTimes, returning the base score instead of the
        // grade.
        foreach (KeyValuePair<int, ScoreRankInfo> kv in mScoreRankDic)
        {
            if (animationPlayTimes < kv.Key)
            {
                return kv.Value.baseScore;
            }
        }
        return mScoreRankDic[mMaxScoreAnimationTimes].baseScore;
    }

    /// <summary>
    /// 添加分数变化监听方法
    /// </summary>
    /// <param name="fun">Fun.</param>
    public void AddScoreListener(Void_Void fun)
    {
        mScoreChangeEvent += fun;
    }
    /// <summary>
    /// 去除分数变化监听方法
    /// </summary>
    /// <param name="fun">Fun.</param>
    public void RemoveScoreListener(Void_Void fun)
    {
        mScoreChangeEvent -= fun;
    }

    /// <summary>
    /// 根据动画次数和连击数来增加积分
    /// </summary>
    /// <param name="comboTimes">连击次数</param>
    /// <param name="animationPlayTimes">动画次数</param>
    public void AddScore(int comboTimes, int animationPlayTimes)
    {
        // The displayed score mScoreNum always gains percent × baseScore, e.g. 1.5 × 10 = 15.
        float percent = GetScoreModePercentByComboTimes(comboTimes);
        int baseScore = GetBaseScoreByAnimationPlayTimes(animationPlayTimes);
        mScoreNum += percent * baseScore;

        Debuger.Log("虚假积分为：" + mScoreNum);

        int times = GetScoreModePlayTimes();
        // The actual score swaps the first 5 points of baseScore for 5 × 0.5^clamp(n - 10, 0, 10),
        // where n is today's score-mode count. Up to n = 10 both totals gain the same amount; at n
        // = 12, baseScore 10 and percent 1.5 give (1.25 + 5) × 1.5 = 9.375.
        float start = Mathf.Pow(0.5f, Mathf.Clamp(times - 10, 0, 10));
        int over = baseScore - 5;
        float temp = start * 5 + over;

        Debuger.Log("本次得分：" + temp * percent);
        mActualScoreNum += percent * temp;
        Debuger.Log("实际积分为：" + mActualScoreNum);
        // Listeners run after both totals are updated.
        if (mScoreChangeEvent != null)
        {
            mScoreChangeEvent();
        }
    }

    /// <summary>
    /// 保存积分模式相关数据
    /// </summary>
    public static void SaveScore()
    {
        // Compares the stored int with the float display score, and stores it truncated (123.75
        // saves as 123); ActualScoreNum is not recorded.
        int lastBestScore = PlayerPrefs.GetInt(BestScoreNumStr,0);
        if (lastBestScore < DataManager.ScoreNum)
        {
            PlayerPrefs.SetInt(BestScoreNumStr, (int)ScoreNum);
        }
    }

    /// <summary>
    /// 获取积分模式最高分
    /// </summary>
    /// <returns>The best score.</returns>
    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt(BestScoreNumStr, 0);
    }
    /// <summary>
    /// 设置游戏模式
    /// </summary>
    /// <param name="mode">Mode.</param>
    public void SetGameMode(GameMode mode)
    {
        // Instance method that sets the static mode; BestLevel's setter reads it.
        mGameMode = mode;
    }

    public static GameMode GetGameMode()
    {
        return mGameMode;
    }

    /// <summary>
    /// 字符串转整型数组
    /// </summary>
    /// <returns>The string to int arr.</returns>
    /// <param name="txt">Text.</param>
    /// <param name="mark">Mark.</param>
    public static int[] StringToIntArr(string txt, char mark)
    {
        // "1,2,3" with ',' gives [1, 2, 3]; an empty or non-numeric piece makes int.Parse throw.
        string[] s = txt.Split(mark);
        int[] intArr = new int[s.Length];
        for (int i = 0; i < s.Length; i++)
        {
            intArr[i] = int.Parse(s[i]);
        }
        return intArr;
    }

    public static void SetGameState(GameState state)
    {
        gameState = state;
    }
    public static GameState GetGameState()
    {
        return gameState;
    }

    /// <summary>
    /// 根据关卡ID获取该关卡的动画
    /// </summary>
    /// <returns>LevelAnimation名字(LevelAnimation并不是一个单一的animationclip而是有n个clip组成的)</returns>
    /// <param name="level">Level.</param>
    /// <param name="stage">0：spawanim 1：idelanim 2：hititam</param>
    public string GetLevelAnimationByLevelID(int level, int stage = 0)
    {
        // An empty pool returns the "lv1" default. A Boss level takes the first remaining name in
        // order, while other types take a random one; either way the name is removed, so it does
        // not repeat until the pools are refilled.
        string animClipName = "lv1";
        // Throws KeyNotFoundException for an unknown level or for a commonID with no pool.
        int commonId = mDic[level].commonID;
        LevelType lt = (LevelType)(mDic[level].type);
        int totalCount = mCurrentCommonIDDic[commonId].Count;
        if (totalCount <= 0)
        {
            Debug.LogError("所有值已取完");
            return animClipName;
        }
        if (lt == LevelType.Boss)
        {
            animClipName = mCurrentCommonIDDic[commonId][0];
            mCurrentCommonIDDic[commonId].RemoveAt(0);
            return animClipName;
        }
        // The int overload excludes the upper bound, giving indexes 0 to totalCount - 1.
        int randomIndex = UnityEngine.Random.Range(0, totalCount);
        animClipName = mCurrentCommonIDDic[commonId][randomIndex];
        mCurrentCommonIDDic[commonId].RemoveAt(randomIndex);
        return animClipName;
    }


    /// <summary>
    /// 更新公共动画池
    /// </summary>
    void RefreshCommonIDDic()
    {
        // Each cached list is copied, so drawing removes names only from the working pool and
        // mCacheDic stays complete.
        mCurrentCommonIDDic.Clear();
        foreach (KeyValuePair<int, List<string>> kv in mCacheDic)
        {
            List<string> temp = new List<string>(kv.Value.ToArray());
            mCurrentCommonIDDic.Add(kv.Key, temp);
        }
    }

    public LevelType GetLevelTypeByID(int id)
    {
        return (LevelType)mDic[id].type;
    }

    public static void Revive()
    {
          // Goes through the Lifes setter, which clamps the value and refreshes the game panel.
          Lifes = 3;
        gameState = GameState.Ready;
        Instance.RefreshCommonIDDic();
    }

    /// <summary>
    /// Captures the stored BestLevel into mLastBestRecord before the new run, and starts from level
    /// 1 with both score totals at zero.
    /// </summary>
    public static void ResetGame()
    {
        mStartLevelID = 1;
        mLastBestRecord = BestLevel;
        Revive();
        mScoreNum = 0;
        mActualScoreNum = 0;
    }

}
