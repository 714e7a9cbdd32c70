/*
 * Handles the login window. The login button and a saved credentials file both post the user name
 * and password as JSON to a login endpoint in a coroutine, and a successful reply saves the
 * credentials and hides the window. Native Android calls show a progress indicator, messages and
 * the registration web view. The credentials file keeps the last login name under "login" and each
 * password under its lowercased user name, so SaveInfo and Start must agree on that key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;
using System;
public class User : MonoBehaviour
{
    public GameObject loginWindow;
    public string url;
    public InputField userName;
    public InputField pass;
    public Button login;
    public Button register;
    string data;

    // Use this for initialization
    void Start()
    {

        url = "http://login.example/mc/userController/login";
        login.onClick.AddListener(() =>
        {
            StartCoroutine(Insert(userName.text, pass.text));
        });
        register.onClick.AddListener(() =>
        {
            AndroidCall.LogInCall.CallStatic("loadWebView");
        });
        // Auto-login runs only when the file exists, and the password is looked up under the
        // lowercased name, which matches how SaveInfo writes it.
        if (File.Exists(Application.persistentDataPath + "/user.json"))
        {
            LitJson.JsonData json = ReadInfo();
            if (json != null)
            {
                userName.text = json["login"].ToString();
                string name = userName.text.ToLower();
                pass.text = json[name].ToString();
                StartCoroutine(Insert(userName.text, pass.text));

            }
        }
    }



    IEnumerator Register()
    {
        // Posts the contents of the data field to the same url and prints any error.
        WWW www = new WWW(url, Encoding.UTF8.GetBytes(data), new Dictionary<string, string>() { { "Content-Type", "application/json" } });
        yield return www;
        if (www.isDone)
        {
            print(www.error);
        }
    }

    void Login(string userInfo)
    {
        LitJson.JsonData info = LitJson.JsonMapper.ToObject(userInfo);
        userName.text = info["userName"].ToString();
        pass.text = info["password"].ToString();
        // Expects a JSON string with userName and password fields and logs in with them.
        StartCoroutine(Insert(userName.text.ToLower(), pass.text));
    }

    IEnumerator Insert(string un, string ps)
    {
        Debug.Log("登录");
        LitJson.JsonData js = new LitJson.JsonData();
        js["type"] = 1;
        js["userName"] = un.ToLower();
        js["password"] = ps;
        WWW www = new WWW(url, Encoding.UTF8.GetBytes(js.ToJson()), new Dictionary<string, string>() { { "Content-Type", "application/json" } });
        // The progress indicator starts before the yield and ends once the request finishes, on
        // both the error path and the reply path.
        AndroidCall.LogInCall.CallStatic("startJuhua", new object[] { "loging..." });
        yield return www;
        if (www.isDone)
        {
            AndroidCall.LogInCall.CallStatic("endJuhua");
            if (www.error != null)
            {
                AndroidCall.LogInCall.CallStatic("showmessage", new object[] { "Please keep clear of the network." });
                yield break;
            }
            LitJson.JsonData Ljs = LitJson.JsonMapper.ToObject(www.text);
            // Only result "0" (rejected) and "1" (accepted) act; any other value leaves the window
            // open without a message.
            switch (Ljs["result"].ToString())
            {
                case "0":
                    Debug.Log("登录错误");
                    AndroidCall.LogInCall.CallStatic("showmessage", new object[] { "Login failed \nThe user name or password error." });
                    break;
                case "1":
                    SaveInfo(js);
                    AndroidCall.LogInCall.CallStatic("showmessage", new object[] { "Login successful,Enter the game" });
                    loginWindow.SetActive(false);
                    break;
                case "2":
                    break;
                case "3":
                    break;
                default:
                    break;
            }
        }
        else
        {
            Debug.Log("Logining");
        }

    }

    void SaveInfo(LitJson.JsonData js)
    {
        LitJson.JsonData json;
        if (File.Exists(Application.persistentDataPath + "/user.json"))
        {
            json = ReadInfo();
        }
        else
        {
            json = new LitJson.JsonData();
        }
        // Entries for other users stay in the file; only the last-login name and this user's
        // password change.
        json["login"] = js["userName"].ToString();
        string name = js["userName"].ToString();
        json[name] = js["password"].ToString();
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/user.json");
        // The writer has already created the file, so its mode can be narrowed to owner read and
        // write on non-Windows systems.
        if (!OperatingSystem.IsWindows())
        {
            File.SetUnixFileMode(Application.persistentDataPath + "/user.json", UnixFileMode.UserRead | UnixFileMode.UserWrite);
        }
        sw.Write(json.ToJson());
        sw.Close();
    }

    LitJson.JsonData ReadInfo()
    {
        using (StreamReader sr = new StreamReader(Application.persistentDataPath + "/user.json"))
        {
            LitJson.JsonData json = LitJson.JsonMapper.ToObject(sr.ReadToEnd());
            sr.Close();
            return json;
        }
    }

}
