/*
 * Both preloader calls have empty bodies, so calling them has no effect.
 */
using UnityEngine;

public class WP8NativeUtils  {
	public static void ShowPreloader() {}
	public static void HidePreloader() {}
}
