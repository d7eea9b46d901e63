using UnityEngine;

/// <summary>
/// Only stores an integer button identifier for other scripts to read.
/// </summary>
public class ButtonID : MonoBehaviour
{
    /// <summary>
    /// 按钮ID
    /// </summary>
    public int buttonID;
}
