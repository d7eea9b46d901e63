using UnityEngine;

/// <summary>
/// Serializable so Unity can store its fields in serialized components.
/// </summary>
[System.Serializable]
public struct ScoreReward
{
    public int score;
    public int reward;

}
