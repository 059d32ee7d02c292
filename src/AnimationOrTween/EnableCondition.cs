namespace AnimationOrTween
{
/// <summary>Action to perform when the animation begins playing.</summary>

public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, }
}
