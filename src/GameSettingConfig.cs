using UnityEngine;

/// <summary>
/// Serializable so Unity can store its fields in serialized components; ScoreRankInfo is not.
/// </summary>
[System.Serializable]
public struct ScoreReward
{
    public int score;
    public int reward;

}

public struct ScoreRankInfo
{
    public int baseScore;

    public string grade;

    public int animationTimes;
    
}
