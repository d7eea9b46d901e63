/*
 * Drives one round of play: it spawns the dog under the Dog child, turns taps (or a held Space key
 * in the Windows editor) into shots, judges each shot and moves through the levels. On a normal
 * level a shot passes when dog and bread line up in height, angle and scale; on other levels a
 * rightward raycast must hit a Boss-tagged collider three times. Update polls both animators to
 * notice when the pass or boss-death animation ends, then opens the next level. Classic mode
 * spends lives; score mode also runs a countdown bar, rates shot timing against the bread
 * animation length and keeps a combo. The DogController's end-of-animation callbacks finish each
 * shot.
 */
using UnityEngine;
using System.Collections.Generic;
public class GamePanel : MonoBehaviour {
    /// <summary>
    /// Key passed to UIManager to show, hide and destroy this panel.
    /// </summary>
    public static readonly string mPanelName = "GamePanel";
    public string HitTheWallAnimationName = "fail_far";
    public string HitTheBreadAnimationName = "fail_near";
    public string PassLevelDogAnimationName = "shoot";
    public string mDogIdleAnimationName = "idle";
    public string breadIdleAnimationName = "idle_bread";
    public string dogReloadAnimationName = "reload";
    public string lifeEmptyAnimationName = "icon_life_empty_idle";
    public string lifeAddAnimationName = "icon_life_add";
    public string lifeIdleAnimationName = "icon_life_idle";
    public bool mIsGodMode = false;
    public bool mIsPassLevelTest = false;
    public float countDownTime = 1f;
    public int levelNum = 0;
    public float mMinusTimeInScoreMode = 1f;
	public GameObject classicModePanel;
	public GameObject scoreModePanel;
	public GameObject touchLabel;
    public UILabel mLevelLabel;
    public UILabel mScoreLabel;
    /// <summary>
    /// Set in Awake; the static Show and other panels reach this panel through it.
    /// </summary>
    public static GamePanel instance;
    public Transform mDog;
    public Transform mBread;
    public Animator mDogAnimator;
    public Animator mBreadAnimator;
    public GameObject mDogPrefab;
    public Animator[] mDogLifeAnimatorArr;
    public UISprite mScoreModeCountDownSprite;
    public float mLocalScaleDif = 0.3f;
    public UILabel mRankLabel;
    /// <summary>
    /// Seconds since the last shot; UpdateTouch reopens input once this reaches countDownTime.
    /// </summary>
    private float mTimerTouch = 0;
    private bool isEnableTouch = true;
    public float heightDif=0.5f;
    public float eulerDif=1;
    public List<GameObject> mRankSpriteList = new List<GameObject>();
    public List<GameObject> mFireSpriteList = new List<GameObject>();
    //各种动画状态的长度，用于分数模式的节拍判断，目前用面包的长度
    private float mCurrentBreadAnimationLength = 1;
    /// <summary>
    /// Number of life icons currently shown as full; RefreshLife compares it with DataManager.Lifes
    /// to decide which icons animate.
    /// </summary>
    private int mCurrentPanelLife = 3;
    private int mHitBossTimes = 0;
    /// <summary>
    /// Whole bread-animation cycles elapsed since the score-mode level began, used to rate shot
    /// timing.
    /// </summary>
    private int mAnimationTimes = 0;
    private float mTimerAnimation = 0;
    private float mTimerScoreCountDown = 0;
    private float mScoreModeCountDownTime = 0;
    //在分数模式下根据不同的命中时间判断的结果
    private int mScoreModeComboTimes = 0;
    private string mBreadAnimationName;
    /// <summary>
    /// True from a passing shot until OpenNewLevel, freezing the score-mode countdown while the
    /// pass animation plays.
    /// </summary>
    private bool mIsStopCountDown = false;
    public float mFireChange = 0.1f;
    private int mFireIndex = 0;
    private float mTimerFire = 0;
    /// <summary>
    /// Cleared when a shot fires and set again by the dog's shoot or fail callbacks, so the combo
    /// fire stays hidden during each shot.
    /// </summary>
    private bool mIsShowFire = true;
    public GameObject mFire;
    private DogController mDogController;
    /// <summary>
    /// Instantiates the dog into the Dog child at the local origin with unit scale and caches its
    /// Animator and DogController; OnEnable registers on that DogController, and Unity runs Awake
    /// before OnEnable, so this order holds.
    /// </summary>
    void Awake()
    {
        instance = this;
        mDog = Instantiate(mDogPrefab).transform;
        mDog.gameObject.SetActive(true);
        Transform dogBack = this.transform.Find("Dog");
        mDog.SetParent(dogBack);
        mDog.transform.localPosition = Vector3.zero;
        mDog.transform.localScale = Vector3.one;
        mDogAnimator = mDog.GetComponent<Animator>();
        mCurrentPanelLife = 3;
        mDogController = mDog.GetComponent<DogController>();
    }
    /// <summary>
    /// Listeners are added on enable and removed on disable, so a hidden panel stops reacting to
    /// level changes and dog animation events.
    /// </summary>
    void OnEnable()
    {
        AddListener();
    }
    void OnDisable()
    {
        RemoveListener();
    }
    void AddListener()
    {
        DataManager.Instance.AddLevelChangeListener(RefreshLevelLabel);
        mDogController.AddListenerOnFailAnimationPlayOver(CheckAfterFail);
        mDogController.AddListenerOnShootAnimationPlayOver(OnShootPlayOver);
    }
    void RemoveListener()
    {
        DataManager.Instance.RemoveLevelChangeListener(RefreshLevelLabel);
        mDogController.RemoveListenerOnFailAnimationPlayOver(CheckAfterFail);
        mDogController.RemoveListenerOnShootAnimationPlayOver(OnShootPlayOver);
    }
    void Update()
    {
        UpdateTouch();
        //检测过关动画是否播放完成
        AnimatorStateInfo passLevelDogAnimatorStateInfo = this.mDogAnimator.GetCurrentAnimatorStateInfo(0);
        // Switching the dog back to idle stops this check from firing again on the next frame
        // while the shoot state sits at its end.
        if (passLevelDogAnimatorStateInfo.IsName(this.PassLevelDogAnimationName)
            && passLevelDogAnimatorStateInfo.normalizedTime >= 1)
        {
            this.mDogAnimator.Play(mDogIdleAnimationName);
            this.OpenNewLevel();
        }
        //检测boss是否死亡，boss死亡后可升级下一关
        AnimatorStateInfo breadAnimatorStateInfo = this.mBreadAnimator.GetCurrentAnimatorStateInfo(0);
        // OpenNewLevel raises CurrentLevelID, so once the next level starts this death state name
        // no longer matches.
        if (breadAnimatorStateInfo.IsName(string.Format("lv{0}dead", DataManager.CurrentLevelID))
            && breadAnimatorStateInfo.normalizedTime >= 1)
        {
            this.OnBossDead();
        }

        //pc端(模拟ios端)按空格相当于点击界面
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // GetKey is true on every frame the key is held; the touch cooldown keeps this from
            // shooting every frame.
            if (Input.GetKey(KeyCode.Space))
            {
                OnClickPanel();
            }
        }
        UpdateScoreMode();
        //用当前面包的动画长度其为用于节拍判断的标准，只在状态为idle_bread时获得面包的长度值
        AnimatorStateInfo tempBreadAnimatorStateInfo = this.mBreadAnimator.GetCurrentAnimatorStateInfo(0);
        // The length is sampled only while the bread plays the level animation, so hit or death
        // states do not change the beat used for ranking.
        if (tempBreadAnimatorStateInfo.IsName(mBreadAnimationName))
        {
            mCurrentBreadAnimationLength = mBreadAnimator.GetCurrentAnimatorStateInfo(0).length;
        }
        UpdateFire();
    }
    void OnReloadPlayOver()
    {
    }
    void OnShootPlayOver()
    {
            mIsShowFire = true;
    }
    /// <summary>
    /// Runs when the dog's fail animation ends; in score mode a failure never ends the game here,
    /// only the countdown does.
    /// </summary>
    void CheckAfterFail()
    {
        mIsShowFire = true;
        if (DataManager.GetGameMode() == GameMode.Classic)
        {//经典模式下生命等于0游戏结束
            if (DataManager.Lifes <= 0)
            {
                GameOver();
            }
            //生命值不为0，播放狗的寻找进度条的动画
            else
            {
                this.mDogAnimator.Play(dogReloadAnimationName);
            }
        }
        //分数模式下到一定时间游戏结束
        else
        {
            mDogAnimator.Play(dogReloadAnimationName);
        }
    }
    void UpdateFire()
    {
        // Fire appears only once the combo reaches five and only while no shot is in flight.
        if (mScoreModeComboTimes < 5||!mIsShowFire)
        {
            mFire.SetActive(false);
            return;
        }
        mFire.SetActive(true);
        mTimerFire += Time.deltaTime;
        if (mTimerFire >= mFireChange)
        {
            // Steps to the next sprite every mFireChange seconds and wraps: with three sprites and
            // 0.1 s the index runs 1, 2, 0, 1 about every tenth of a second.
            mFireIndex++;
            if (mFireIndex >= mFireSpriteList.Count)
            {
                mFireIndex=0;
            }
            mTimerFire = 0;
        }
        // Exactly one fire sprite is active at a time.
        for(int i = 0; i < mFireSpriteList.Count; i++)
        {
            if (i == mFireIndex)
            {
                mFireSpriteList[i].SetActive(true);
            }
            else
            {
                mFireSpriteList[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Cooldown: once countDownTime seconds (1 by default) have passed since the last shot, input
    /// is enabled again.
    /// </summary>
    void UpdateTouch()
    {
        mTimerTouch += Time.deltaTime;
        if (mTimerTouch >= countDownTime)
        {
            mTimerTouch = 0;
            isEnableTouch = true;
        }
    }
    void UpdateScoreMode()
    {
        //分数模式
        if (DataManager.GetGameMode() == GameMode.Score && DataManager.GetGameState() == GameState.Start)
        {//累计时间，作为节拍判断的标准，时间每过一个面包的动画周期，mAnimationTimes值加1，节拍判断时就用到这个值
            mTimerAnimation += Time.deltaTime;
            // Whole cycles elapsed: 2.5 s with a 1 s bread cycle gives 2.
            mAnimationTimes = (int)(mTimerAnimation / mCurrentBreadAnimationLength);
            //刷新进度条显示
            RefreshScoreSpriteCountDown();
        }
    }
    void RefreshScoreSpriteCountDown()
    {
        if (this.mIsStopCountDown) return;
        mTimerScoreCountDown += Time.deltaTime;
        // The bar shows the remaining fraction: with 10 s allowed and 2.5 s used, fillAmount is
        // 0.75.
        mScoreModeCountDownSprite.fillAmount = (this.mScoreModeCountDownTime - mTimerScoreCountDown) / this.mScoreModeCountDownTime;
        // Misses add to the elapsed time through MinusScoreModeTime, bringing this end sooner.
        if (mTimerScoreCountDown >= mScoreModeCountDownTime)
        {
            GameOver();
        }
    }
    void DestroyThisPanel()
    {
        UIManager.instance.DestroyPanel(mPanelName);
    }
    //升级到下一关
	void OpenNewLevel(){
        // Clears the freeze set by PassCurrentLevel and the boss hit count before the level id
        // changes.
        this.mIsStopCountDown = false;
        this.mHitBossTimes = 0;
        DataManager.SetRecord(DataManager.CurrentLevelID);
        if (DataManager.GetGameMode() == GameMode.Classic)
        {
            DataManager.Instance.AddCoinByPassLevelID(DataManager.CurrentLevelID);
        }
        DataManager.CurrentLevelID++;
        // Past the last level the success movie plays, and the return comes before any animation
        // data is requested for a level id beyond MaxLevel.
        if (DataManager.CurrentLevelID > DataManager.MaxLevel)
        {
            MoviePanel.Show("success");
            GamePanel.Hide();
            return;
        }
        this.mBreadAnimationName = DataManager.Instance.GetLevelAnimationByLevelID(DataManager.CurrentLevelID, 0);
        this.mBreadAnimator.Play(this.mBreadAnimationName);
        //分数模式重置判断的标志
        if (DataManager.GetGameMode() == GameMode.Score)
        {
            // Timing and countdown restart for each level; the combo count is carried over.
            this.mTimerAnimation = 0;
            this.mAnimationTimes = 0;
            this.mTimerScoreCountDown = 0;
            this.mScoreModeCountDownTime = DataManager.Instance.GetScoreModeTimeByLevelID(DataManager.CurrentLevelID);
        }
        this.Refresh();
	}
    public void Refresh()
    {
        //刷新经典模式或者分数模式界面
        if (DataManager.GetGameMode() == GameMode.Classic)
        {
            this.classicModePanel.SetActive(true);
            this.scoreModePanel.SetActive(false);
        }
        else
        {
            this.classicModePanel.SetActive(false);
            this.scoreModePanel.SetActive(true);
        }
        // In Ready state the tap prompt shows and both animators return to idle so the level
        // starts from rest.
        if (DataManager.GetGameState() == GameState.Ready)
        {
            this.touchLabel.SetActive(true);
            this.mBreadAnimator.Play("idle_bread");
            this.mDogAnimator.Play(this.mDogIdleAnimationName);
        }
        else
        {
            this.touchLabel.SetActive(false);
        }
        this.RefreshLevelLabel();
        this.RefreshLife();
        this.RefreshScore();
    }
    void RefreshScore()
    {
        if (DataManager.GetGameMode() == GameMode.Score)
        {
            // ScoreNum is cast to int, so any fraction is dropped from the label.
            this.mScoreLabel.text = ((int)DataManager.ScoreNum).ToString();
        }
    }
    void RefreshLevelLabel()
    {
        this.mLevelLabel.text = ""+DataManager.CurrentLevelID;
    }
    void RefreshLife()
    {
        // The old full icons reset to idle first, then only icons between the old and new counts
        // animate: going from 3 to 2 lives, icon 2 plays empty; from 2 to 3, icon 2 plays add.
        // Lifes must stay within the bounds of mDogLifeAnimatorArr.
        for (int i = 0; i < mCurrentPanelLife; i++)
        {
            this.mDogLifeAnimatorArr[i].Play(lifeIdleAnimationName);
        }
        int tempCount = DataManager.Lifes;
        if (mCurrentPanelLife < tempCount)
        {
            for (int i = mCurrentPanelLife; i < tempCount; i++)
            {
                this.mDogLifeAnimatorArr[i].Play(lifeAddAnimationName);
            }
        }
        else if (mCurrentPanelLife > tempCount)
        {
            for (int i = tempCount; i < mCurrentPanelLife; i++)
            {
                this.mDogLifeAnimatorArr[i].Play(lifeEmptyAnimationName);
            }
        }
        // Keeps the shown count in step so the next call animates only the difference.
        mCurrentPanelLife = tempCount;
    }
    //显示面板
    public static void Show()
    {
        // Relies on instance having been set in the panel's Awake.
        UIManager.instance.Show(GamePanel.mPanelName);
        instance.Refresh();
    }
    //面板功能：
    //未开始状态点击屏幕切换到startState
    //已开始状态点击屏幕发射
    public void OnClickPanel()
    {
        // Taps are gated by the cooldown too; starting the round does not itself start the
        // cooldown.
        if (!this.isEnableTouch)
        {
            return;
        }
        this.touchLabel.SetActive(false);
        if(DataManager.GetGameState()==GameState.Ready){
            MusicManager.Instance.PlayGameStart();
            DataManager.SetGameState(GameState.Start);
            this.mBreadAnimationName = DataManager.Instance.GetLevelAnimationByLevelID(DataManager.CurrentLevelID, 0);
            this.mBreadAnimator.Play(this.mBreadAnimationName);
            if (DataManager.GetGameMode() == GameMode.Score)
            {
                // The countdown starts fresh for the current level.
                mScoreModeCountDownTime = DataManager.Instance.GetScoreModeTimeByLevelID(DataManager.CurrentLevelID);
                mTimerScoreCountDown = 0;
            }
        }
        else
        {
            this.Shoot();
        }
    }
    void Shoot()
    {
        if (!this.isEnableTouch)
        {
            return;
        }
        // Starts the cooldown and hides the fire until a dog callback sets mIsShowFire again.
        this.mTimerTouch = 0;
        this.isEnableTouch = false;
        this.mIsShowFire = false;
        //测试过关
        if (this.mIsPassLevelTest && DataManager.Instance.GetLevelTypeByID(DataManager.CurrentLevelID)==LevelType.Normal)
        {
            // The test switch forces a pass on normal levels, skipping the alignment check.
            PassCurrentLevel();
            if (DataManager.GetGameMode() == GameMode.Score)
            {
                PassLevelOrHitBossInScoreMode();
            }
            return;
        }
        if (DataManager.Instance.GetLevelTypeByID(DataManager.CurrentLevelID) == LevelType.Normal)
        {
            if (this.CheckIsPass())
            {
                PassCurrentLevel();
                if (DataManager.GetGameMode() == GameMode.Score)
                {
                    PassLevelOrHitBossInScoreMode();
                }
            }
            else
            {
                MusicManager.Instance.PlayHitObstacle();
                // On a miss the rightward ray picks the failure: any collider in front counts as
                // hitting the bread, nothing counts as the wall.
                if (Physics.Raycast(mDog.position, Vector3.right))
                {
                    this.HitTheBread();
                }
                else
                {
                    this.HitTheWall();
                }
            }
        }
        else
        {
            // Boss levels use only the raycast, not the alignment check.
            Ray ray= new Ray(mDog.position, Vector3.right);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider.gameObject.CompareTag("Boss"))
                {
                    // Each boss hit refills the score-mode countdown.
                    mTimerScoreCountDown = 0;
                    MusicManager.Instance.PlayShoot();
                    // Layer -1 with time 0 restarts the attack state from its beginning even if it
                    // is already playing.
                    this.mDogAnimator.Play("attack",-1,0);
                    this.mHitBossTimes++;
                    if (DataManager.GetGameMode() == GameMode.Score)
                    {
                        PassLevelOrHitBossInScoreMode();
                    }
                    // The third hit plays this level's death state, which Update watches in order
                    // to call OnBossDead.
                    if (this.mHitBossTimes >=3){
                        this.mBreadAnimator.Play(string.Format("lv{0}dead", DataManager.CurrentLevelID));
                    }
                    else
                    {
                        this.mBreadAnimationName = DataManager.Instance.GetLevelAnimationByLevelID(DataManager.CurrentLevelID, 0);
                        this.mBreadAnimator.Play(this.mBreadAnimationName);
                    }
                }
                else
                {
                    this.HitTheBread();
                }
            }
            else
            {
                this.HitTheWall();
            }
        }
    }
    //检测是否发射成功，由位置判断
    bool CheckIsPass()
    {
       // A pass needs the height gap within heightDif, the bread angle within eulerDif of 0 or 180
       // degrees, and x-scale within mLocalScaleDif of 1. Example: z = 359.5 gives 179.5 after %
       // 180, so the second test yields 0.5 < 1 and passes; an x-scale of 1.25 passes with 0.3,
       // 0.65 does not.
       float heightDif=Mathf.Abs(mDog.localPosition.y - mBread.localPosition.y);
       float eulerAngleDif = Mathf.Abs(mBread.localEulerAngles.z % 180f);
       float eulerAngleDif2 = Mathf.Abs((mBread.localEulerAngles.z % 180f)-180);
       bool isPass=heightDif <= this.heightDif && (eulerAngleDif<this.eulerDif||eulerAngleDif2<this.eulerDif) && Mathf.Abs(mBread.localScale.x - 1) < mLocalScaleDif;
       return isPass;
    }
    void OnBossDead()
    {
        //现在经典模式才有打完boss得生命
        if (DataManager.GetGameMode() == GameMode.Classic)
        {
            // Only classic mode grants a life for a boss.
            DataManager.Lifes++;
            MusicManager.Instance.PlayLifeAdd();
        }
        OpenNewLevel();
    }
    void HitTheWall()
    {
        // Any miss resets the combo and, in score mode, uses up mMinusTimeInScoreMode seconds of
        // the countdown.
        this.mScoreModeComboTimes = 0;
        if (DataManager.GetGameMode() == GameMode.Score)
        {
            MinusScoreModeTime();
        }
        this.mDogAnimator.Play(this.HitTheWallAnimationName);
        this.Fail();
    }
    void HitTheBread()
    {
        this.mScoreModeComboTimes = 0;
        if (DataManager.GetGameMode() == GameMode.Score)
        {
            MinusScoreModeTime();
        }
        // Same steps as HitTheWall, with the near-miss animation instead.
        this.mDogAnimator.Play(this.HitTheBreadAnimationName);
        this.Fail();
    }
    void PassLevelOrHitBossInScoreMode()
    {
        // The combo counts passes and boss hits in a row; any miss resets it.
        mScoreModeComboTimes++;
        string rank = DataManager.Instance.GetRankByAnimationTimes(mAnimationTimes);
        for (int i = 0; i < mRankSpriteList.Count; i++)
        {
            mRankSpriteList[i].SetActive(false);
        }
        int index = 0;
        // Each of the five rank strings picks a sprite from index 4 down to 0, and an unmatched
        // string falls back to index 0, so mRankSpriteList needs at least five entries.
        switch (rank)
        {
            case "完美":
                index = 4;
                break;
            case "优秀":
                index = 3;
                break;
            case "良好":
                index = 2;
                break;
            case "普通":
                index = 1;
                break;
            case "一般":
                index = 0;
                break;
            default:
                break;
        }
        mRankSpriteList[index].SetActive(true);
        // The combo number appears from the second success in a row.
        if (mScoreModeComboTimes > 1)
        {
            mRankSpriteList[index].GetComponent<NumUtils>().SetNum(mScoreModeComboTimes);
        }
        DataManager.Instance.AddScore(mScoreModeComboTimes, mAnimationTimes);
    }
    void MinusScoreModeTime()
    {
        // Raising elapsed time rather than lowering the limit leaves the fillAmount formula
        // unchanged.
        mTimerScoreCountDown += mMinusTimeInScoreMode;
    }
    void Fail()
    {
        // Lives drop in both modes unless god mode is on; the game-over check comes later in
        // CheckAfterFail.
        if (!this.mIsGodMode)
        {
            MusicManager.Instance.PlayLifeMinus();
            DataManager.Lifes--;
        }
        this.RefreshLife();
    }

	//隐藏面板
	public static void Hide()
	{
		UIManager.instance.Hide(mPanelName);
	}
    void PassCurrentLevel()
    {
        MusicManager.Instance.PlayShoot();
        // Freezes the countdown until OpenNewLevel, which Update calls when the shoot state ends.
        mIsStopCountDown = true;
        this.mDogAnimator.Play(this.PassLevelDogAnimationName);
        this.mBreadAnimator.Play("hit");
    }
    void GameOver()
    {
        // Revive is offered only while ReviveTimes is zero, since RevivePanel.Show increments it;
        // later game overs go straight to the account panel.
        if (DataManager.ReviveTimes > 0)
        {
            AccountPanel.Show();
        }
        else
        {
            RevivePanel.Show();
        }
        // The panel is destroyed through UIManager rather than hidden.
        DestroyThisPanel();
    }
    public void OnClickDeathTestButton()
    {
        RevivePanel.Show();
        Hide();
    }
}
