/*
 * Holds one static flag that lasts across scene loads and is off by default.
 */
using UnityEngine;

public class GlobalManager {

	public static bool IsTwoModel=false;
}
