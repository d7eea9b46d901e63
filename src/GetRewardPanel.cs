/*
 * Shows a coin reward with an offer to watch an ad for more. Show fills the singleton's fields
 * before Refresh so the label matches the new amount; when the SDK reports the ad finished, the
 * bonus goes to DataManager and to the displayed total, and the ad button gives way to the
 * continue button.
 */
using UnityEngine;

public class GetRewardPanel : MonoBehaviour
{

    public static readonly string mPanelName = "GetRewardPanel";
    public UILabel mCoinNumLabel;
    public UILabel mRewardPercentLabel;
    public GameObject mADButton;
    public GameObject mContinueBtn;
    public static GetRewardPanel Instance;
    private bool mIsFreeGift=false;
    private int mCoinNum;
    void Awake()
    {
        Instance = this;
    }
    public static void Show(int coinNum,bool isFreeGift=false)
    {
        UIManager.instance.Show(GetRewardPanel.mPanelName);
        Instance.mIsFreeGift = isFreeGift;
        Instance.mCoinNum = coinNum;
        Instance.mADButton.SetActive(true);
        Instance.mContinueBtn.SetActive(false);
        Instance.Refresh();
    }
    void Refresh()
    {
        this.mCoinNumLabel.text = mCoinNum+"";
        if(mIsFreeGift){
            mRewardPercentLabel.text = "+双倍奖励";
        }
        else{
            mRewardPercentLabel.text = "+50%奖励";
        }
    }
    public void OnClickClose()
    {
        Hide();
    }
    void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public void OnClickPlayAD()
    {
        SDKManager.Instance.PlayAD(GiveRewardWhenPlayADFinish);
    }
    public void GiveRewardWhenPlayADFinish()
    {
        Instance.mADButton.SetActive(false);
        Instance.mContinueBtn.SetActive(true);
        int num = 0;
        if (mIsFreeGift)
        {
            // Free gifts double the amount; other rewards add half, truncated: 25 coins gives a
            // bonus of 12 and shows 37.
            num =(int)( mCoinNum * 1.0f);
        }
        else
        {
            num=(int)(mCoinNum * 0.5f);
        }
        DataManager.AddCoin(num);
        this.mCoinNum += num;
        this.Refresh();
    }
}
