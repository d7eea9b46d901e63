/*
 * One level row parsed from the level XML by DataManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡数据类
/// </summary>
public class LevelData
{
    public int id;
    public int type;
    public List<string> animationList;
    public int commonID;
}
