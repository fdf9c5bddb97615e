/// <summary>
/// Saved state of a phone case: not owned yet, or bought.
/// </summary>
public enum CaseState
{
    Cannot = 0,
    Buyed = 1
}
