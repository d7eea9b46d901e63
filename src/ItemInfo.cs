/*
 * Serializable shop entry: display text, coin price, category, item index.
 */
using System;

[Serializable]
public class ItemInfo
{
    public string info;
    public int price;
    public ItemType type;
    public int itemID;
}
