/*
 * Floating notice: Show activates it with a text, and each frame Update fades the label and
 * background and slides it from mOringinalPos to mTargetPos over mTipsTime seconds. With 0.8 s, at
 * 0.4 s the alpha is 0.5 and the notice is halfway. After that time Hide resets alpha and position
 * and returns it to UIManager's pool.
 */
using UnityEngine;

public class Tips : MonoBehaviour {

    public UILabel mTipsLabel;
    public UISprite mBG;
    public float mTipsTime = 0.8f;
    private float mTimerTips;
    public Vector3 mOringinalPos;
    public Vector3 mTargetPos;

    public void Show(string str)
    {
        this.gameObject.SetActive(true);
        mTipsLabel.text = str;
    }

    void Update()
    {
        mTimerTips += Time.deltaTime;

        Color tipsLabelColor = mTipsLabel.color;
        tipsLabelColor.a = Mathf.Lerp(1, 0, mTimerTips / mTipsTime);
        mTipsLabel.color = tipsLabelColor;

        transform.localPosition = Vector3.Lerp(mOringinalPos, mTargetPos, mTimerTips / mTipsTime);

        Color bgColor = Color.white;
        bgColor.a = tipsLabelColor.a;
        mBG.color = bgColor;

        if(mTimerTips > mTipsTime)
        {
            mTimerTips = 0;
            Hide();
        }
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
        Color tipsLabelColor = mTipsLabel.color;
        tipsLabelColor.a = 1;
        mTipsLabel.color = tipsLabelColor;

        transform.localPosition = mOringinalPos;

        UIManager.instance.RecycleTips(this);
    }
}
