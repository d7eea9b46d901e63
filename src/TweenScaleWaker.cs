/*
 * Restarts this object's TweenScale from its beginning each time it is enabled.
 */
using UnityEngine;

public class TweenScaleWaker : MonoBehaviour
{
    TweenScale mTween;

    void Awake()
    {
        mTween = GetComponent<TweenScale>();
    }

	void OnEnable()
    {
        mTween.ResetToBeginning();
        mTween.PlayForward();
    }
}
