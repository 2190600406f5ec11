namespace AnimationOrTween
{
/// <summary>
/// Direction that the tween proceeds in.
/// </summary>
public enum Direction
{
    /// <summary>
    /// Move back in time.
    /// </summary>
    Reverse = -1,

    /// <summary>
    /// Figure out the direction automatically based on the current situation.
    /// </summary>
    Toggle = 0,

    /// <summary>
    /// Keep going forward.
    /// </summary>
    Forward = 1,
}
}
