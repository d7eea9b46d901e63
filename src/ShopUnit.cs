/*
 * Fills one shop cell from an ItemInfo. The name is always shown. Ownership, checked by category
 * and item index, then shows either the owned marker or the price, never both.
 */
using UnityEngine;

public class ShopUnit : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel priceLabel;
    //购买成功标志
    public GameObject mAlreadyLabel;
    public void Refresh(ItemInfo item)
    {
        nameLabel.text = item.info;
        //先判断是否已购买，否则显示价格
        if(DataManager.GetItemIsBuy(item.type, item.itemID))
        {
            mAlreadyLabel.SetActive(true);
            priceLabel.gameObject.SetActive(false);
        }
        else
        {
            priceLabel.gameObject.SetActive(true);
            priceLabel.text = item.price.ToString();
            mAlreadyLabel.SetActive(false);
        }
    }
}
