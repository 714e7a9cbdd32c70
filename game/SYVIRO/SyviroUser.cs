/*
 * Keeps one shared user, picks a platform-specific path for a stored user info file, prints that
 * file's contents, and sends login to the iOS native call or the Android Java bridge. The
 * constructor must run before Login and throws on any platform other than the Windows editor, iOS
 * and Android.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace SYVIRO
{
    public class SyviroUser
    {
        public static SyviroUser user;

        private string filePath;


        public SyviroUser()
        {
            // In the Windows editor filePath stays null, so GetUserInfo's File.Exists check is
            // false and it reports the info as missing.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                    break;
                case RuntimePlatform.IPhonePlayer:
                    filePath = Application.persistentDataPath + "/userInfo.plist";
                    break;
                case RuntimePlatform.Android:
                    filePath = "data/data/" + Application.bundleIdentifier + "/files/userInfo.txt";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void GetUserInfo()
        {
            // Checks the static user, not this instance, so it returns early until the shared user
            // has been assigned.
            if (user == null) return;
            if (File.Exists(filePath))
            {
                StreamReader reader = new StreamReader(filePath);
                MonoBehaviour.print("用户信息为" + reader.ReadToEnd());
                reader.Close();
            }
            else
            {
                MonoBehaviour.print("用户信息不存在");
            }
        }

        public void Login()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsEditor:
                    break;
                case RuntimePlatform.IPhonePlayer:
                    SyviroIPhone._UnityIntoLoginView();
                    MonoBehaviour.print("调用iOS 10");
                    break;
                case RuntimePlatform.Android:
                    MonoBehaviour.print("$$$$显示登录界面$$$$");
                    SyviroAndroid.Login();
                    MonoBehaviour.print("$$$显示登录完毕$$$$");
                    break;
            }
        }
    }
}
