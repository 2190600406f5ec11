namespace AnimationOrTween
{
/// <summary>
/// Specify what happens if the object we're trying to animate is disabled.
/// </summary>
public enum EnableCondition : int
{
    /// <summary>
    /// Zero stays the default for unset fields.
    /// </summary>
    DoNothing = 0,                  // Do nothing if the object is disabled
    EnableThenPlay,                 // Automatically enable the object and play
}
}
