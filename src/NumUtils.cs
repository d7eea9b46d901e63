/*
 * Shows a number as a row of digit sprites whose names are a prefix plus the digit.
 */
using UnityEngine;

public class NumUtils : MonoBehaviour {
    public GameObject mComboUnit;
    public UISprite[] mNum;
    public void SetNum(int num)
    {
        mComboUnit.SetActive(true);
        char[] charArr= num.ToString().ToCharArray();
        // More digits than slots shows all nines: three slots and 1234 show 999.
        if (charArr.Length > mNum.Length)
        {
            for (int i = 0; i < mNum.Length; i++)
            {
                mNum[i].gameObject.SetActive(true);
                mNum[i].spriteName = "cb9";
            }
            return;
        }
        // Unused slots are hidden: 12 with three slots shows two digits and hides the third.
        for (int i = 0; i < mNum.Length; i++)
        {
            if (i < charArr.Length)
            {
                mNum[i].gameObject.SetActive(true);
                mNum[i].spriteName="cb"+charArr[i];
            }
            else
            {
                mNum[i].gameObject.SetActive(false);
            }
        }
    }
}
