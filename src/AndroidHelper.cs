using UnityEngine;

/// <summary>
/// Access to the Android side of the native plugins.
/// </summary>
public static class AndroidHelper
{
	/// <summary>The Java class name of the store (IAP) manager.</summary>
	public const string IapManagerClass = "com.game.plugins.IapManager";

	/// <summary>The store manager's Java class; its static "platformCode" names the store (32 = Google Play).</summary>
	public static AndroidJavaClass getIapManagerAndroidObject()
	{
		return new AndroidJavaClass(IapManagerClass);
	}
}
