/// <summary>
/// Transition identifiers: NullTransition at zero, then four play-phase changes.
/// </summary>
public enum Transition
{
    NullTransition = 0,
    PlayStarts,
    ToAttackMode,
    GoalScored,
    ToDefenseMode,
}
