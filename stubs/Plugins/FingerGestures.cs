// Stand-in for the FingerGestures plug-in: the swipe event that the game listens to. There is no
// touch screen; the start (host/) raises a swipe with Swipe.
using UnityEngine;

public class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down }

	public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);

	public static event SwipeEventHandler OnFingerSwipe;

	/// <summary>One finger swiping from the middle of the screen.</summary>
	public static void Swipe(SwipeDirection direction)
	{
		if (OnFingerSwipe != null) OnFingerSwipe(0, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), direction, 1000);
	}
}
