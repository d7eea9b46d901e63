// Stand-in for the NGUI widget library: widgets keep their text, colour, sprite and fill amount, and
// TweenScale scales its transform from `from` to `to` over its duration. There is no art to draw.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField]
    Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField]
    string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }
}

public class UISprite : UIWidget
{
    [SerializeField]
    string mSpriteName;
    [SerializeField]
    float mFillAmount = 1f;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Sizes the widget to its sprite's pixels; with no art there is nothing to size from.
    /// </summary>
    public void MakePixelPerfect()
    {
    }
}

public class UI2DSprite : UIWidget
{
    [SerializeField]
    Sprite mSprite;

    public Sprite sprite2D
    {
        get { return mSprite; }
        set { mSprite = value; }
    }
}

public class TweenScale : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1f;
    [SerializeField]
    float mFactor;

    public void ResetToBeginning()
    {
        mFactor = 0f;
        transform.localScale = from;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        mFactor = Mathf.Clamp01(mFactor + Time.deltaTime / duration);
        transform.localScale = Vector3.Lerp(from, to, mFactor);
        if (mFactor >= 1f)
        {
            enabled = false;
        }
    }
}
