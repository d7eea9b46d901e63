/*
 * Offers a way back after game over: paying mCostNum coins or watching an ad both call
 * DataManager.Revive and reopen the game panel, while giving up opens the account panel. Show
 * counts each offer in ReviveTimes, which GamePanel checks before offering revive again.
 */
using UnityEngine;

public class RevivePanel : MonoBehaviour {

    public static RevivePanel instance;
    public static readonly string mPanelName = "RevivePanel";//可复活面板
    public GameObject mADPlayBtn;
    public int mCostNum = 10;
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        Refresh();
    }
    public static void Show()
    {
        DataManager.ReviveTimes++;
        UIManager.instance.Show(RevivePanel.mPanelName);
    instance.Refresh();
    }
    void Refresh()
    {
      
    }
    public void OnClickReviveButton()
    {
        // Revival happens only when CostCoin reports success; otherwise the panel stays open.
        bool canRevive = DataManager.CostCoin(mCostNum, null, null);
        if (canRevive)
        {
            DataManager.Revive();
            GamePanel.Show();
            Hide();
        }
    }
    //播放广告来免费复活
    public void OnClickADButton()
    {
        SDKManager.Instance.PlayAD(GiveRewardWhenADPlayFinish);
        Debug.Log("播放广告");
    }
    void GiveRewardWhenADPlayFinish()
    {
        this.FreeRevive();
    }
    public void FreeRevive()
    {
        DataManager.Revive();
        GamePanel.Show();
        Hide();
    }
    public void OnClickGiveUp()
    {
        AccountPanel.Show();
        Hide();
    }
    void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public void OnClickLoad(){
    }
}
