/*
 * Keeps the device identifier as a global and reports whether the app runs on Windows Phone 8, iOS
 * or Android.
 */
using UnityEngine;

public static class GameStatus {
	// variables globales
	public static string deviceUniqueIdentifier = string.Empty;

	// funciones estáticas
	public static bool isPlatformMobile()	{
		return (Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android);	}
}
