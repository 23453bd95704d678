/*
 * Android vibration wrapper reached through the Unity player's current activity. Init must run
 * before any vibrate or cancel call, since those use the stored vibrator service. HasVibrator
 * looks the service up again on its own.
 */
using UnityEngine;
public static class Vibration
{
    private static AndroidJavaObject vibrator;
    public static void Init()
    {
        //Android Vibrator取得
        vibrator = new AndroidJavaClass("com.unity3d.player.UnityPlayer").
            GetStatic<AndroidJavaObject>("currentActivity").
            Call<AndroidJavaObject>("getSystemService", "vibrator");
    }

    public static bool HasVibrator()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Goes through the application context, not the activity used by Init.
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject vibrator = context.Call<AndroidJavaObject>("getSystemService", "vibrator");

        return vibrator.Call<bool>("hasVibrator");
    }

    /// <summary>
    /// The Vibrator has no vibrate without a duration, so a plain buzz lasts 400 ms.
    /// </summary>
    public static void Vibrate()
    {
        vibrator.Call("vibrate", 400L);
    }

    /// <summary>
    /// The duration is in milliseconds; VibratePop passes 100.
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        vibrator.Call("vibrate", milliseconds);
    }
    /// <summary>
    /// pattern alternates off and on durations in milliseconds, starting with a wait. repeat is the
    /// index to loop from, or -1 to play once.
    /// </summary>
    public static void VibratePattern(int repeat, params long[] pattern)
    {
        vibrator.Call("vibrate", pattern, repeat);
    }
    public static void Cancel()
    {
        vibrator.Call("cancel");
    }

    public static void VibratePop()
    {
        Vibrate(100);
    }

    public static void VibratePeek()
    {
        Vibrate(50);
    }

    public static void VibrateNope()
    {
        // Plays once: three 50 ms buzzes, each after a 50 ms gap.
        VibratePattern(-1, 50, 50, 50, 50, 50, 50);
    }
}
