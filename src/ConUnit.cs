/*
 * Shows the coin count and animates it toward each new value. OnEnable subscribes to DataManager
 * coin events and shows the current count at once. Each event sets a new target, and Update then
 * moves the label from the last shown value to that target over mTimeToChangeNum seconds.
 */
using UnityEngine;

/// <summary>
/// 通用金币UI单元
/// </summary>
public class ConUnit : MonoBehaviour
{
    /// <summary>
    /// 金币显示
    /// </summary>
    public UILabel mCoinLabel;
    /// <summary>
    /// 每次变化所要用的时间
    /// </summary>
    public float mTimeToChangeNum = 0.5f;
    /// <summary>
    /// 上次金币数量
    /// </summary>
    private int mLastCoinNum;
    /// <summary>
    /// 当前金币数量
    /// </summary>
    private int mCurrentCoinNum;
    /// <summary>
    /// 数字增加定时器
    /// </summary>
    private float mTimerChange = 0f;
    /// <summary>
    /// 开始变化;
    /// </summary>
    private bool mIsStartChange = false;

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the listener registered only while
        // the unit is visible.
        DataManager.Instance.AddCoinEventListener(OnCoinNumChange);
        Refresh();
    }

    private void OnDisable()
    {
        DataManager.Instance.RemoveCoinEventListener(OnCoinNumChange);
    }

    /// <summary>
    /// 当金币数字变化时刷新当前UI
    /// </summary>
    private void OnCoinNumChange()
    {
        mIsStartChange = true;
        // A change arriving mid-animation replaces the target but does not restart the timer.
        mCurrentCoinNum = DataManager.CoinNum;
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void Refresh()
    {
        mCoinLabel.text = DataManager.CoinNum.ToString();
        mLastCoinNum = DataManager.CoinNum;
        mCurrentCoinNum = DataManager.CoinNum;
    }

    private void Update()
    {
        if (mIsStartChange)
        {
            mTimerChange += Time.deltaTime;
            if (mTimerChange < mTimeToChangeNum)
            {
                // Example: from 100 to 200 with a 0.5 s duration, at 0.25 s the label shows 150.
                mCoinLabel.text = ((int)Mathf.Lerp(mLastCoinNum, mCurrentCoinNum, mTimerChange / mTimeToChangeNum)).ToString();
            }
            else
            {
                mTimerChange = 0f;
                mIsStartChange = false;
                mLastCoinNum = mCurrentCoinNum;
                mCoinLabel.text = mLastCoinNum.ToString();
            }
        }
    }
}
