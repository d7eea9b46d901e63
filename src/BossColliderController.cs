/*
 * Links each boss collider to the animation names during which it should be active.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BossColliderCell
{
    //一个碰撞盒控制动画的列表
    public List<string> animationList;
    //对应的碰撞盒
    public  BoxCollider collider;
}


public class BossColliderController : MonoBehaviour
{
    //用来存储所有Boss碰撞盒和动画的关系
    public List<BossColliderCell> mbossColliderCellList; 

    /// <summary>
    /// 用动画名字设置碰撞盒是否开启
    /// </summary>
    /// <param name="name"></param>
    public void SetBoxColliderByAnimatoinName(string name)
    {
        for (int i = 0; i < mbossColliderCellList.Count; i++)
        {
            List<string> aniList = mbossColliderCellList[i].animationList;
            // Every collider is set on each call: it is enabled if its list contains the name and
            // disabled otherwise. A name found in no list turns all colliders off.
            if (aniList.Contains(name))
            {
                mbossColliderCellList[i].collider.enabled = true;
            }
            else
            {
                mbossColliderCellList[i].collider.enabled = false;
            }
        }
    }
}
