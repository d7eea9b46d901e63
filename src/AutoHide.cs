/*
 * Deactivates its object a set time after it appears, and replays a TweenScale from the start each
 * time the object is enabled.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour
{
    /// <summary>
    /// 物体隐藏时间
    /// </summary>
    public float mHideTime = 1f;

    private float mTimer;

    void Update()
    {
        mTimer += Time.deltaTime;
        // The timer is reset before hiding so that the next enable counts from zero.
        if (mTimer >= mHideTime)
        {
            mTimer = 0f;
            Hide();
        }
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // The object must also carry a TweenScale component.
        TweenScale tween = gameObject.GetComponent<TweenScale>();
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}
