/*
 * Calls static methods on an Android Java plugin class, handing it the current Unity activity and,
 * for ShowText, a message. Each call builds fresh JNI handles and runs only on Android with that
 * plugin class present.
 */
using UnityEngine;

public class ImagePicker {

	public static void TestHello()
	{
        // Reads the static currentActivity from the Unity player class so the Java side gets a
        // live Activity to work with.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass ImagePicker = new AndroidJavaClass("com.ixnovex.ImagePicker");
        ImagePicker.CallStatic("Hello", jo);
    }

	public static void OpenImage()
	{
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass ImagePicker = new AndroidJavaClass("com.ixnovex.ImagePicker");
        ImagePicker.CallStatic("FromLibrary", jo);
    }

    public static void ShowText(string info)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass ImagePicker = new AndroidJavaClass("com.ixnovex.ImagePicker");
        // The activity goes first and the text second; the Java method must take parameters in
        // that order.
        ImagePicker.CallStatic("ShowText", jo,info);
    }
}
