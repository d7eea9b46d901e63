/*
 * Single instance that owns panel objects, the background and a pool of notices. On first use,
 * Show loads a panel prefab from Resources under "Panel/", parents it under mParentTra and caches
 * it by name; later calls reactivate the cached object. Notices are reused: ShowTips takes one
 * from the pool or creates one, and each Tips puts itself back through RecycleTips when it hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public readonly string path = "Panel/";

    public Transform mParentTra;

    public static UIManager instance;

    //保存panelname和panel实例
    public Dictionary<string, GameObject> panelDic = new Dictionary<string, GameObject>();

    //皮肤管理
    public Sprite[] mBGArr;
    public UI2DSprite mBG;

    //提示
    public GameObject mTips;
    private List<Tips> mAvaliableTipsList = new List<Tips>();

    void Awake()
    {
        instance = this;
        if(mParentTra == null)
        {
            mParentTra = GameObject.Find("UI Root/Camera").transform;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Applies the saved background at startup; the saved index must be within mBGArr.
        instance.ChangeBG(DataManager.mChoosenBgID);
    }
    public void Show(string panelName)
	{
		if(panelDic.ContainsKey(panelName))
        {
            panelDic[panelName].gameObject.SetActive(true);
        }
		else
		{
			GameObject prefab = Resources.Load(path+panelName) as GameObject;
			if(prefab != null)
			{
				GameObject g = Instantiate<GameObject>(prefab);
				g.transform.SetParent(mParentTra);
				g.transform.localPosition = Vector3.zero;
                g.transform.localScale = Vector3.one;
                panelDic.Add(panelName, g);
                g.SetActive(true);
            }
			else
			{
				Debug.LogError("未找到"+panelName+"面板");
			}
		}
	}


    public void Hide(string panelName)
    {
        try
        {
            // A name that was never shown throws KeyNotFoundException here, which is logged
            // instead of propagated.
            panelDic[panelName].SetActive(false);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return;
        }
    }

    public void DestroyPanel(string panelName)
    {
        if(!panelDic.ContainsKey(panelName))
        {
            Debug.LogError("不存在"+panelName+"面板");
            return;
        }
        GameObject g = panelDic[panelName];
        // The entry is removed before the object is destroyed, so a later Show for this name loads
        // a fresh instance.
        panelDic.Remove(panelName);
        Destroy(g);
    }

    public void ChangeBG(int bgID)
    {
        mBG.sprite2D = mBGArr[bgID];
    }

    public void ShowTips(string tips)
    {
        if(mAvaliableTipsList.Count <= 0)
        {
            GameObject go = Instantiate<GameObject>(mTips);
            go.transform.SetParent(mParentTra);
            go.transform.localScale = Vector3.one;
            Tips tp = go.GetComponent<Tips>();
            // A new notice is placed at its own start position; pooled ones were already reset by
            // Tips.Hide.
            go.transform.localPosition = tp.mOringinalPos;
            tp.Show(tips);
            
        }
        else
        {
            Tips tp = mAvaliableTipsList[0];
            mAvaliableTipsList.Remove(tp);
            tp.Show(tips);
        }
    }

    public void RecycleTips(Tips tp)
    {
        mAvaliableTipsList.Add(tp);
    }
}
