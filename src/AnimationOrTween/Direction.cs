namespace AnimationOrTween
{
/// <summary>
/// Whether to play the animation forward or in reverse. The reverse is not a mirror image of the animation, but the reverse playback.
/// Toggle mimics how the Animation component works, where you press Play to play the animation forward, and press the same button
/// again to play the animation from the end towards the beginning.
/// </summary>

public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
}
