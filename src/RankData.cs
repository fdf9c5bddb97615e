using System;

/// <summary>
/// Reply of the rank request: the player's place in the score list.
/// </summary>
[Serializable]
public class RankData
{
    public int Total;
}
