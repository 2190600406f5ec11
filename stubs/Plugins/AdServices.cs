// Stand-ins for the two ad SDKs (SsjjAdsSDK and QuasatorAdsSDK) and the score service
// (CallService). These services are not rebuilt: each call prints what was asked. The offer wall
// keeps a points balance that starts at 0; only a test's own call to earnPoints raises it.
using UnityEngine;

public class SsjjAdsSDK
{
	static int _points;

	public static void init() { Debug.Log("[SsjjAdsSDK] init"); }
	public static void showBanner(bool show) { Debug.Log("[SsjjAdsSDK] showBanner " + show); }
	public static void hideBanner() { Debug.Log("[SsjjAdsSDK] hideBanner"); }
	public static void showBoard() { Debug.Log("[SsjjAdsSDK] showBoard"); }
	public static void showOffers() { Debug.Log("[SsjjAdsSDK] showOffers"); }
	public static void showExitScreen() { Debug.Log("[SsjjAdsSDK] showExitScreen"); }

	/// <summary>Answers with onPointsChange: nothing changed, and the points left.</summary>
	public static void queryPoints()
	{
		Debug.Log("[SsjjAdsSDK] queryPoints");
		answer(0);
	}

	/// <summary>Takes the points off the balance and answers with onPointsChange.</summary>
	public static void spendPoints(int points)
	{
		Debug.Log("[SsjjAdsSDK] spendPoints " + points);
		_points -= points;
		answer(-points);
	}

	/// <summary>For tests alone: points earned on the offer wall.</summary>
	public static void earnPoints(int points) { _points += points; }

	/// <summary>As the native SDK does, to the scene object that handles the message; the points left come as a quoted string.</summary>
	static void answer(int deltaPoints)
	{
		string json = "{\"deltaPoints\": " + deltaPoints + ", \"remainPoints\": \"" + _points + "\"}";
		foreach (Object o in Object.FindObjectsOfType(typeof(GameObject)))
			((GameObject)o).SendMessage("onPointsChange", json, SendMessageOptions.DontRequireReceiver);
	}
}

public class QuasatorAdsSDK
{
	public static void showBanner(bool show) { Debug.Log("[QuasatorAdsSDK] showBanner " + show); }
	public static void hideBanner() { Debug.Log("[QuasatorAdsSDK] hideBanner"); }
	public static void showPauseScreen() { Debug.Log("[QuasatorAdsSDK] showPauseScreen"); }
	public static void submitScore(int score) { Debug.Log("[QuasatorAdsSDK] submitScore " + score); }
}

public class CallService
{
	public static void upScore(int score) { Debug.Log("[CallService] upScore " + score); }
	public static void more() { Debug.Log("[CallService] more"); }
}
