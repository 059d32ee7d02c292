namespace AnimationOrTween
{
/// <summary>
/// Action for the Disable If Target Is ... values.
/// </summary>

public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
