/*
 * Title screen that starts a game mode through an animation. A mode button stores the mode in
 * DataManager and plays the click animation. Update waits until that animation has finished, then
 * starts the chosen mode and hides the panel. Show replays the idle animation and refreshes the
 * best records and the locks. Skins open at best level 10, and score mode is bought once for coins
 * and remembered in PlayerPrefs.
 */
using UnityEngine;
using System.Security.Cryptography;

public class StartPanel : MonoBehaviour
{
    //单例
    public static StartPanel instance;
    //动画
    public Transform mAniParentTra;
    public Animator mAnimator;
    public string mBtnClickAnimationName = "btn_start_clicked";
    bool mIsAddListener;
    public readonly static string panelName = "StartPanel";
    public readonly static string mAnmiatorPath = "prefabs/dog_aniStart";

    //最佳记录
    public UILabel mBestRecordLabel;
    public UILabel mBestScoreLabel;
    //皮肤界面是否开启的锁
    public GameObject mSkinLock;
    public GameObject mScoreModeLock;
    public Texture2D bg;
    public int mCoinNumToUnlockScoreMode = 100;
    private int m_testLevelID = 1;
    private string stringToEdit = "1";
    void Awake()
    {
        instance = this;
        // Without an assigned Animator, the start animation prefab is loaded from Resources and
        // placed at the origin of mAniParentTra; the prefab must exist and carry an Animator.
        if (mAnimator == null)
        {
            GameObject prefab = Resources.Load(mAnmiatorPath) as GameObject;
            GameObject g = Instantiate<GameObject>(prefab);
            g.transform.SetParent(mAniParentTra);
            g.transform.localPosition = Vector3.zero;
            g.transform.localScale = Vector3.one;
            g.SetActive(true);
            mAnimator = g.GetComponent<Animator>();
        }
    }

    void OnGUI()
    {
    }

	// Update is called once per frame
    void Update()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        // Layer 0 is polled every frame, and normalizedTime reaches 1 when the click animation
        // completes one play. Starting a mode hides the panel, which stops Update. Show plays the
        // idle state, so the finished click state cannot start a game again when the panel
        // returns.
        if (info.IsName(mBtnClickAnimationName) && info.normalizedTime >= 1)
        {
            
            if(DataManager.GetGameMode() == GameMode.Classic)
            {
                StartClassicMode();
            }
            else
            {
                StartScoreMode();
            }
        }
    }

    void OnEnable()
    {

    }

    private void Refresh()
    {
        //最佳纪录
        mBestRecordLabel.text = "最佳：" + DataManager.BestLevel + "关";
        mBestScoreLabel.text = "最佳：" + DataManager.GetBestScore().ToString() + "分";
        //检查是否关闭皮肤界面的锁
        if (DataManager.BestLevel >= 10)
        {
            mSkinLock.SetActive(false);
        }
        else
        {
            mSkinLock.SetActive(true);
        }
        //是否显示积分模式的锁
        bool isScoreModeUnlocked = PlayerPrefs.GetInt(DataManager.IsScoreModeUnlockedStr) != 0;
        if (isScoreModeUnlocked)
        {
            mScoreModeLock.SetActive(false);
        }
        else
        {
            mScoreModeLock.SetActive(true);
        }
        //是否解锁完成提示
        RefreshSkinUnlockTip();
    }

    private void RefreshSkinUnlockTip()
    {
        // The tip appears once: the 1 written to SkinUnlockTipStr stops later refreshes from
        // repeating it.
        if(DataManager.BestLevel >= 10 && PlayerPrefs.GetInt(DataManager.SkinUnlockTipStr, 0) == 0)
        {
            UIManager.instance.ShowTips("皮肤已解锁!");
            //记录已经弹出
            PlayerPrefs.SetInt(DataManager.SkinUnlockTipStr, 1);
        }
    }


    public static void Show()
    {
        UIManager.instance.Show(panelName);
        instance.mAnimator.Play("btn_start_idle");
        instance.Refresh();
    }
    public static void Hide()
    {
        instance.gameObject.SetActive(false);
    }
    public void OnClickClassicMode()
    {
        DataManager.Instance.SetGameMode(GameMode.Classic);
        mAnimator.Play(mBtnClickAnimationName);
    }

    private void ResetGameData()
    {
        DataManager.ResetGame();
    }

    public void OnClickScoreMode()
    {
        //未解锁则显示需要的金币数
        bool isScoreModeUnlocked = PlayerPrefs.GetInt(DataManager.IsScoreModeUnlockedStr) != 0;
        if(!isScoreModeUnlocked)
        {
            // Locked: this click only tries to pay. One callback shows the missing-coin tip; the
            // other stores the unlock flag and refreshes. Either way the mode does not start on
            // this click.
            DataManager.CostCoin(DataManager.UnlockScoreModeCoinNum, ScoreModeCoinNotEnough, ScoreModeSuccessUnlock);
            return;
        }
        DataManager.Instance.SetGameMode(GameMode.Score);
        mAnimator.Play(mBtnClickAnimationName);
    }

    void ScoreModeCoinNotEnough()
    {
        UIManager.instance.ShowTips(string.Format("需要{0}金币解锁!", DataManager.UnlockScoreModeCoinNum));
    }

    void ScoreModeSuccessUnlock()
    {
        PlayerPrefs.SetInt(DataManager.IsScoreModeUnlockedStr, 1);
        UIManager.instance.ShowTips("积分模式已解锁!");
        Refresh();
    }
    
    void StartClassicMode()
    {
        ResetGameData();
        //解锁过10关则进入选关界面
        if (DataManager.BestLevel >= 10)
        {
            SelectLevelPanel.Show();
        }
        else
        {
            DataManager.Instance.AddClassicModePlayTimes(1);
            PlayerPrefs.Save();
            GamePanel.Show();
        }
        
        Hide();
    }

    void StartScoreMode()
    {
        ResetGameData();
        DataManager.Instance.AddScoreModePlayTimes(1);
        GamePanel.Show();
        Hide();
    }
    public void OnClickSkinBtn()
    {
        //条件：10关才能解锁
        if (DataManager.BestLevel < 10)
        {
            UIManager.instance.ShowTips("需要通关第10关!");
        }
        else
        {
            SkinPanel.Show();
            Hide();
        }
    }

    public void OnClickShareTest()
    {
        ShareManager.Instance.Share();
    }

}
