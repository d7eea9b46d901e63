using UnityEngine;

/// <summary>
/// 设置动画组件跑指定的次数
/// </summary>
public class AnimatorTimes : MonoBehaviour
{
    /// <summary>
    /// 要跑的次数
    /// </summary>
    public int times = 0;
    /// <summary>
    /// Animator动画组件
    /// </summary>
    public Animator mAnimator;
    //Start
    void Start()
    {
    }

    private float mTimer;
    private float length;
    // Update is called once per frame
    void Update()
    {
        mTimer += Time.deltaTime;
        // Samples base layer 0 every frame, so mAnimator must be assigned before the first Update.
        AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(0);
        length = stateInfo.length;
    }
}
