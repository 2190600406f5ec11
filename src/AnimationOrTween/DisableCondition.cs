namespace AnimationOrTween
{
/// <summary>
/// Specify what happens after the tween has been executed.
/// </summary>
public enum DisableCondition : int
{
    /// <summary>
    /// Negative and positive match the sign of Direction, Reverse being -1 and Forward 1.
    /// </summary>
    DisableAfterReverse = -1,       // Only useful if the direction of the tween gets changed after it ends
    DoNotDisable = 0,               // Keep the object enabled
    DisableAfterForward = 1,        // Disable the object after it finishes playing
}
}
