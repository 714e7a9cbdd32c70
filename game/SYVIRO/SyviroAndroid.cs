/*
 * Starts the Android login by fetching the Unity player's current activity through JNI and passing
 * it to a Java login class's static init method.
 */
using System;
using UnityEngine;
using Object = System.Object;

namespace SYVIRO
{
    public class SyviroAndroid
    {
        private static AndroidJavaClass unityPlayer;
        private static AndroidJavaObject currentActivity;
        /// <summary>
        /// Set only by Login, so it stays null until the first call.
        /// </summary>
        public static AndroidJavaClass LogInCall;

        public static void Login()
        {
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            LogInCall = new AndroidJavaClass("com.norlarel.www.bkklogin.BkkLogin");
            LogInCall.CallStatic("init",currentActivity);
            
               Debug.Log("初始化安卓"); 
        }

      
    }
}
