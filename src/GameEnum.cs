/*
 * Game-wide enums for item slots, game state, play mode and level type.
 */
using UnityEngine;


public enum ItemType
{
    Head,
    Body,
    BG
}

public enum GameState
{
    Ready,
    Start
}

public enum GameMode
{
    Classic,
    Score
}

public enum LevelType
{
    Normal=1,//普通
    Boss
}
