/*
 * Wraps native functions linked into the iOS build in static methods that call through only when
 * Application.platform is IPhonePlayer. On every other platform each wrapper does nothing, so
 * callers need no platform checks of their own.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class IPhoneCall
{
    /// <summary>
    /// "__Internal" binds to a symbol linked statically into the app binary, so each extern name
    /// here must match the exported native function name exactly.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _IPush(string url);

    //加载页消失
    [DllImport("__Internal")]
    private static extern void _initLoadView();

    //检查更新
    [DllImport("__Internal")]
    private static extern void _CheckUpdate();

    //进入注册页
    [DllImport("__Internal")]
    private static extern void _RegisterView();

    //进入设置成功页
    [DllImport("__Internal")]
    private static extern void _SeccessView(string mes);

    //弹出提示框
    [DllImport("__Internal")]
    private static extern void _ActivityView(string str);

    //关闭提示
    [DllImport("__Internal")]
    private static extern void _StopActivityView();

    /// <summary>概述：检查更新
    /// </summary>
    public static void CheckUpdate()
    {
        // Every wrapper uses the same guard; without it, calling the extern in the editor or on
        // another platform would fail because no such native symbol is linked there.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _CheckUpdate();
        }
    }

    /// <summary>概述：统计
    /// </summary>
    /// <param name="url">URL.</param>
    public static void IPush(string url)
    {
        // The string is marshalled to native code as a C string; an empty string is passed through
        // unchanged.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _IPush(url);
        }
    }

    /// <summary>概述：加载页消失
    /// </summary>
    public static void InitLoadView()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _initLoadView();
        }
    }

    /// <summary>概述：进入注册页
    /// </summary>
    public static void RegisterView()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _RegisterView();
        }
    }

    /// <summary>概述：显示提示
    /// </summary>
    /// <param name="str">Str.</param>
    public static void ActivityView(string str)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _ActivityView(str);
        }
    }

    /// <summary>概述：关闭提示
    /// </summary>
    public static void StopActivityView()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _StopActivityView();
        }
    }

    /// <summary>概述：进入设置成功页
    /// </summary>
    /// <param name="mes">Mes.</param>
    public static void SeccessView(string mes)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _SeccessView(mes);
        }
    }
}
