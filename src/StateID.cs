/// <summary>
/// State identifiers: NullStateID at zero, then kick-off, defending and attacking.
/// </summary>
public enum StateID
{
    NullStateID = 0,
    KickOffState,
    DefendingState,
    AttackingState
}
