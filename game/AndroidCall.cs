/*
 * Hands Unity's current Android activity to a Java SDK's static Init, once, when any member of
 * AndroidCall is first used.
 */
using UnityEngine;

public static class AndroidCall
{
    private static AndroidJavaClass unityPlayer;
    private static AndroidJavaObject currentActivity;
    public static AndroidJavaClass LogInCall;
    public static AndroidJavaClass BleCall;

    static AndroidCall()
    {
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Init needs this activity, so it is read first.
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        LogInCall = new AndroidJavaClass("com.renveria.sdk.RenveriaSDK");
        LogInCall.CallStatic("Init",currentActivity);
    }
}
