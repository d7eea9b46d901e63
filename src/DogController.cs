/*
 * Shows the head and body variants chosen in DataManager on a dog model, and passes animation-end
 * callbacks on to registered delegates. Each variant is a group of GameObjects; chosen ID n
 * activates group n - 1 and hides the others. While enabled, the component subscribes to
 * DataManager's head and body change delegates, so the model updates whenever the choice changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DogController : MonoBehaviour {
    public GameObject[] mHead1Arr;
    public GameObject[] mHead2Arr;
    public GameObject[] mBody1Arr;
    public GameObject[] mBody2Arr;

    /// <summary>
    /// Filled in Start in ID order, so list index i maps to choice ID i + 1.
    /// </summary>
    List<GameObject[]> mHeadList = new List<GameObject[]>();
    List<GameObject[]> mBodyList = new List<GameObject[]>();
	public Void_Void onFailAnimationPlayOver;
    private Void_Void OnReloadAnimationPlayOver;
    private Void_Void onShootAnimationPlayOver;

    void Start()
    {
        mHeadList.Add(mHead1Arr);
        mHeadList.Add(mHead2Arr);
        mBodyList.Add(mBody1Arr);
        mBodyList.Add(mBody2Arr);
        Refresh();
    }

    /// <summary>
    /// On the first enable this runs before Start, while the lists are still empty, so this Refresh
    /// changes nothing and Start's Refresh applies the choice; on later enables it takes effect
    /// directly.
    /// </summary>
    void OnEnable()
    {
        AddChangeBodyListener();
        AddChangeHeadListener();
        Refresh();
    }

    void Refresh()
    {
        ShowHead();
        ShowBody();
    }

    /// <summary>
    /// Removes the same method groups added in OnEnable, so DataManager stops calling a disabled or
    /// destroyed dog.
    /// </summary>
    void OnDisable()
    {
        RemoveChangeBodyListener();
        RemoveChangeHeadListener();
    }

    /// <summary>
    /// 添加修改头部监听
    /// </summary>
    void AddChangeHeadListener()
    {
        DataManager.Instance.AddChangeHeadEvn(ShowHead);
    }
    /// <summary>
    /// 移除修改头部监听
    /// </summary>
    void RemoveChangeHeadListener()
    {
        DataManager.Instance.RemoveChangeHeadEvn(ShowHead);
    }
    /// <summary>
    /// 添加修改身体监听
    /// </summary>
    void AddChangeBodyListener()
    {
        DataManager.Instance.AddChangeBodyEvn(ShowBody);
    }

    /// <summary>
    /// 移除修改身体监听
    /// </summary>
    void RemoveChangeBodyListener()
    {
        DataManager.Instance.RemoveChangeBodyEvn(ShowBody);
    }

    /// <summary>
    /// 显示身体
    /// </summary>
    public void ShowBody()
    {
        // ID 0, the value read when nothing was chosen, matches no group and hides every body
        // object; an ID above the number of groups does the same.
        int bodyid = DataManager.mChoosenBodyID;
        for (int i = 0; i < mBodyList.Count; i++)
        {
            if (i + 1 == bodyid)
            {
                for (int j = 0; j < mBodyList[i].Length; j++)
                {
                    mBodyList[i][j].SetActive(true);
                }
                
            }
            else
            {
                for (int j = 0; j < mBodyList[i].Length; j++)
                {
                    mBodyList[i][j].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 显示头部
    /// </summary>
    public void ShowHead()
    {
        // Same mapping as ShowBody: head ID 2 shows mHead2Arr and hides mHead1Arr.
        int headid = DataManager.mChoosenHeadID;
        for (int i = 0; i < mHeadList.Count; i++)
        {
            if (i+1 == headid)
            {
                for (int j = 0; j < mHeadList[i].Length; j++)
                {
                    mHeadList[i][j].SetActive(true);
                }
            }
            else
            {
                for (int j = 0; j < mHeadList[i].Length; j++)
                {
                    mHeadList[i][j].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 添加失败动画播放完毕方法
    /// </summary>
    /// <param name="evn"></param>
    public void AddListenerOnFailAnimationPlayOver(Void_Void evn) {
        onFailAnimationPlayOver += evn;
    }

    /// <summary>
    /// 除去失败动画播放完毕方法
    /// </summary>
    /// <param name="evn"></param>
    public void RemoveListenerOnFailAnimationPlayOver(Void_Void evn)
    {
        onFailAnimationPlayOver -= evn;
    }

    /// <summary>
    /// 撞墙动画播放完毕
    /// </summary>
    void OnHitWallPlayOver()
    {
        // Wall hits and blocked-by-item endings both invoke the same fail delegate, so one
        // listener covers both.
        if (onFailAnimationPlayOver != null) {

            onFailAnimationPlayOver();
        }
    }

    /// <summary>
    /// 前面有道具 发出悲伤情绪动画播放完毕
    /// </summary>
    void OnHitBreadPlayOver()
    {
        if (onFailAnimationPlayOver != null)
        {

            onFailAnimationPlayOver();
        }
    }

    /// <summary>
    /// 添加装弹动画播放完毕方法
    /// </summary>
    /// <param name="evn"></param>
    public void AddListenrOnReloadPlayOver(Void_Void evn)
    {
        OnReloadAnimationPlayOver += evn;
    }

    /// <summary>
    /// 移除装弹动画播放完毕方法
    /// </summary>
    /// <param name="evn"></param>
    public void RemoveListenerOnReloadPlayOver(Void_Void evn)
    {
        OnReloadAnimationPlayOver -= evn;
    }

    /// <summary>
    /// 装弹动画播放完毕
    /// </summary>
    void OnReloadPlayOver()
    {
        if (OnReloadAnimationPlayOver != null)
        {
            OnReloadAnimationPlayOver();
        }
    }

    /// <summary>
    /// 添加发射动画播放完毕方法
    /// </summary>
    /// <param name="evn"></param>
    public void AddListenerOnShootAnimationPlayOver(Void_Void evn)
    {
        onShootAnimationPlayOver += evn;
    }

    /// <summary>
    /// 移除发射动画播放完毕方法
    /// </summary>
    /// <param name="evn"></param>
    public void RemoveListenerOnShootAnimationPlayOver(Void_Void evn)
    {
        onShootAnimationPlayOver -= evn;
    }

    /// <summary>
    /// Passes the end of the shoot animation to the listeners added through
    /// AddListenerOnShootAnimationPlayOver, if any are registered.
    /// </summary>
    void OnShootPlayOver()
    {
        if(onShootAnimationPlayOver!=null)
        {
            onShootAnimationPlayOver();
        }
    }
}
