using UnityEngine;

/// <summary>
/// Holds references to a selection mark and outline sprite.
/// </summary>
public class ItemButton : MonoBehaviour {
    public GameObject mChooseMark;
    public UISprite mChoosOutLine;


}
