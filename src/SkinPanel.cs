/*
 * Skin shop with three tabs: head, body and background. Each tab has its own tab sprite, scroll
 * view, item buttons, shop cells and ItemInfo list. Two fields carry the shared state: mItemType
 * is the active tab and mItemChooseID is the highlighted index within it. Opening a tab highlights
 * the equipped item. Clicking an item only moves the highlight and switches the action button
 * between select and buy. The action button equips an owned item or buys an unowned one for coins,
 * and then every cell is redrawn. The outline follows the highlight, while the choose mark follows
 * the equipped item.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinPanel : MonoBehaviour
{
    public UISprite mHeadMenuBG;
    public UISprite mBodyMenuBG;
    public UISprite mBGMenuBG;

    public GameObject mHeadScroll;
    public GameObject mBodyScroll;
    public GameObject mBGScroll;

    public ItemButton[] mHeadItemBtnArr;
    public ItemButton[] mBodyItemBtnArr;
    public ItemButton[] mBGItemBtnArr;

    public ShopUnit[] mHeadUnit;
    public ShopUnit[] mBodyUnit;
    public ShopUnit[] mBGUnit;

    public UILabel mBtnLabel;

    public List<ItemInfo> mHeadItemInfoList;
    public List<ItemInfo> mBodyItemInfoList;
    public List<ItemInfo> mBGItemInfoList;

    public static SkinPanel instance;
    public readonly static string panelName = "SkinPanel";

    /// <summary>
    /// Highlighted index in the active tab; it indexes that tab's button array and ItemInfo list,
    /// so it must stay below their lengths.
    /// </summary>
    int mItemChooseID;
    /// <summary>
    /// Active tab; every refresh and purchase branches on it.
    /// </summary>
    ItemType mItemType;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    public static void Show()
    {
        UIManager.instance.Show(panelName);
        // The head tab is opened first so mItemType and mItemChooseID are set before the label and
        // marks read them.
        instance.OnClickHeadMenu();
        instance.Refresh();
        instance.RefreshChoosenMark();
    }
    

    void Refresh()
    {
        RefreshHead();
        RefreshBody();
        RefreshBG();

        // The action label depends on mItemType and mItemChooseID, so it is redrawn here after a
        // purchase turns buy into select.
        RefreshBtnLabel();
    }

    void RefreshChoosenMark()
    {
        // Turns on the choose mark of the button at mItemChooseID in the active tab and turns off
        // every other one. Callers run this only right after mItemChooseID is set to the equipped
        // index, so the mark shows the equipped item.
        switch (mItemType)
        {
            case ItemType.Head:
                for (int i = 0; i < mHeadItemBtnArr.Length; i++)
                {
                    if(i == mItemChooseID )
                    {
                        mHeadItemBtnArr[i].mChooseMark.SetActive(true);
                    }
                    else
                    {
                        mHeadItemBtnArr[i].mChooseMark.SetActive(false);
                    }
                }
                break;
            case ItemType.Body:
                for (int i = 0; i < mBodyItemBtnArr.Length; i++)
                {
                    if (i == mItemChooseID)
                    {
                        mBodyItemBtnArr[i].mChooseMark.SetActive(true);
                    }
                    else
                    {
                        mBodyItemBtnArr[i].mChooseMark.SetActive(false);
                    }
                }
                break;
            case ItemType.BG:
                for (int i = 0; i < mBGItemBtnArr.Length; i++)
                {
                    if (i == mItemChooseID)
                    {
                        mBGItemBtnArr[i].mChooseMark.SetActive(true);
                    }
                    else
                    {
                        mBGItemBtnArr[i].mChooseMark.SetActive(false);
                    }
                }
                break;
        }
    }

    private void RefreshHead()
    {
        // Cells are matched to ItemInfo entries by index, so each info list needs at least as many
        // entries as its cell array.
        for(int i = 0; i < mHeadUnit.Length; i++)
        {
            mHeadUnit[i].Refresh(mHeadItemInfoList[i]);
        }
    }

    private void RefreshBody()
    {
        for (int i = 0; i < mBodyUnit.Length; i++)
        {
            mBodyUnit[i].Refresh(mBodyItemInfoList[i]);
        }
    }

    private void RefreshBG()
    {
        for(int i = 0; i < mBGUnit.Length; i++)
        {
            mBGUnit[i].Refresh(mBGItemInfoList[i]);
        }
    }

    public void OnClickHeadMenu()
    {
        mItemType = ItemType.Head;
        // The highlight starts on the equipped head, so opening the tab shows the current choice.
        mItemChooseID = DataManager.mChoosenHeadID;

        // Only the active tab's scroll view stays visible; the active tab sprite turns yellow and
        // the others white.
        mHeadScroll.SetActive(true);
        mBodyScroll.SetActive(false);
        mBGScroll.SetActive(false);

        mHeadMenuBG.color = Color.yellow;
        mBodyMenuBG.color = Color.white;
        mBGMenuBG.color = Color.white;

        RefreshHead();
        RefreshBtnLabel();
        RefreshItemButton();
        RefreshChoosenMark();
    }

    public void OnClickBodyMenu()
    {
        mItemType = ItemType.Body;
        mItemChooseID = DataManager.mChoosenBodyID;

        mHeadScroll.SetActive(false);
        mBodyScroll.SetActive(true);
        mBGScroll.SetActive(false);

        mHeadMenuBG.color = Color.white;
        mBodyMenuBG.color = Color.yellow;
        mBGMenuBG.color = Color.white;

        RefreshBody();
        RefreshBtnLabel();
        RefreshItemButton();
        RefreshChoosenMark();
    }

    public void OnClickBGMenu()
    {
        mItemType = ItemType.BG;
        mItemChooseID = DataManager.mChoosenBgID;
        mHeadScroll.SetActive(false);
        mBodyScroll.SetActive(false);
        mBGScroll.SetActive(true);

        mHeadMenuBG.color = Color.white;
        mBodyMenuBG.color = Color.white;
        mBGMenuBG.color = Color.yellow;

        RefreshBG();
        RefreshBtnLabel();
        RefreshItemButton();
        RefreshChoosenMark();
    }

    public void OnClickHead(int id)
    {
        mItemChooseID = id;
        // mItemType is set as well, so the click refers to the tab the button belongs to.
        mItemType = ItemType.Head;
        RefreshBtnLabel();
        // The choose mark is not touched here; only the outline moves, until the item is equipped.
        RefreshItemButton();
    }

    private void RefreshItemButton()
    {
        // The highlighted index gets the "shangcheng_kuang3" outline and every other button
        // "shangcheng_kuang2"; MakePixelPerfect resizes each to its new sprite.
        switch(mItemType)
        {
            case ItemType.Head:
                for (int i = 0; i < mHeadItemBtnArr.Length; i++)
                {
                    if (mItemChooseID == i)
                    {
                        mHeadItemBtnArr[i].mChoosOutLine.spriteName = "shangcheng_kuang3";
                        mHeadItemBtnArr[i].mChoosOutLine.MakePixelPerfect();
                    }
                    else
                    {
                        mHeadItemBtnArr[i].mChoosOutLine.spriteName = "shangcheng_kuang2";
                        mHeadItemBtnArr[i].mChoosOutLine.MakePixelPerfect();
                    }
                }
                break;
            case ItemType.Body:
                for (int i = 0; i < mBodyItemBtnArr.Length; i++)
                {
                    if (mItemChooseID == i)
                    {
                        mBodyItemBtnArr[i].mChoosOutLine.spriteName = "shangcheng_kuang3";
                        mBodyItemBtnArr[i].mChoosOutLine.MakePixelPerfect();
                    }
                    else
                    {
                        mBodyItemBtnArr[i].mChoosOutLine.spriteName = "shangcheng_kuang2";
                        mBodyItemBtnArr[i].mChoosOutLine.MakePixelPerfect();
                    }
                }
                break;
            case ItemType.BG:
                for (int i = 0; i < mBGItemBtnArr.Length; i++)
                {
                    if (mItemChooseID == i)
                    {
                        mBGItemBtnArr[i].mChoosOutLine.spriteName = "shangcheng_kuang3";
                        mBGItemBtnArr[i].mChoosOutLine.MakePixelPerfect();
                    }
                    else
                    {
                        mBGItemBtnArr[i].mChoosOutLine.spriteName = "shangcheng_kuang2";
                        mBGItemBtnArr[i].mChoosOutLine.MakePixelPerfect();
                    }
                }
                break;
        }
    }

    public void OnClickBody(int id)
    {
        mItemChooseID = id;
        mItemType = ItemType.Body;
        RefreshBtnLabel();
        RefreshItemButton();
    }

    public void OnClickBG(int id)
    {
        mItemChooseID = id;
        mItemType = ItemType.BG;
        RefreshBtnLabel();
        RefreshItemButton();
    }

    private void RefreshBtnLabel()
    {
        // The same ownership check decides what OnClickBtnChoose does, so the label always matches
        // the action the button will take.
        if(DataManager.GetItemIsBuy(mItemType, mItemChooseID))
        {
            mBtnLabel.text = "选择";
        }
        else
        {
            mBtnLabel.text = "购买";
        }
    }
    
    public void OnClickBtnChoose()
    {
        
        // Owned: equip by storing the index in DataManager; for backgrounds UIManager also swaps
        // the background sprite at once.
        if(DataManager.GetItemIsBuy(mItemType, mItemChooseID))
        {
            switch (mItemType)
            {
                case ItemType.Head:
                    DataManager.mChoosenHeadID = mItemChooseID;
                    break;
                case ItemType.Body:
                    DataManager.mChoosenBodyID = mItemChooseID;
                    break;
                case ItemType.BG:
                    DataManager.mChoosenBgID = mItemChooseID;
                    UIManager.instance.ChangeBG(mItemChooseID);
                    break;
            }
            // Moves the choose mark to the newly equipped item.
            RefreshChoosenMark();
        }
        else
        {
            //金币购买
            switch (mItemType)
            {
                case ItemType.Head:
                    // The price comes from the active tab's ItemInfo at the highlighted index.
                    // Ownership is recorded only when CostCoin returns true. A purchase does not
                    // equip the item, so a second press is needed to equip it.
                    int priceH = mHeadItemInfoList[mItemChooseID].price;
                    bool isBuyHead = DataManager.CostCoin(priceH, null, null);
                    if (isBuyHead)
                    {
                        DataManager.SetItemBuy(mItemType, mItemChooseID);
                    }
                    break;
                case ItemType.Body:
                    int priceB = mBodyItemInfoList[mItemChooseID].price;
                    bool isBuyBody = DataManager.CostCoin(priceB, null, null);
                    if (isBuyBody)
                    {
                        DataManager.SetItemBuy(mItemType, mItemChooseID);
                    }
                    break;
                case ItemType.BG:
                    int priceG = mBGItemInfoList[mItemChooseID].price;
                    bool isBuyBG = DataManager.CostCoin(priceG, null, null);
                    if (isBuyBG)
                    {
                        DataManager.SetItemBuy(mItemType, mItemChooseID);
                    }
                    break;
            }
        }
        // Redraws all cells and the label after either branch, so a new purchase shows as owned
        // and the button reads select.
        Refresh();
    }

    void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickClose()
    {
        // Returns to the start screen, which is shown before this panel is hidden.
        StartPanel.Show();
        Hide();
    }
}
