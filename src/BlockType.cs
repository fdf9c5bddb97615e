/// <summary>
/// Names three block outcomes, in declaration order avoid, beaten, attack.
/// </summary>
public enum BlockType
{
    Avoid, Beaten, Attack
}
