/*
 * Bridges sharing to the current Android activity. InitSocial passes the key, texts, URL and three
 * service switches as one argument array to initShare. OpenShare sends the content and title as a
 * single String array to openShare.
 */
using System;
using UnityEngine;

/// <summary>
/// 友盟分享sdk的java类
/// </summary>
public class SocialSdkController {

    /** 初始化分享模块 */
    public static void InitSocial(String umengAppKey, String title, String content, String url,Boolean useQQ, Boolean useWeixin,Boolean useWeibo)
    {
        object[] def = new object[]{umengAppKey,title,content,url,useQQ,useWeixin,useWeibo};
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("initShare", def);
    }

    public static void OpenShare(string shareContent, string shareTitle)
    {
        Debug.Log(shareTitle);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("openShare",new String[]{shareContent,shareTitle});
    }
    public static void OpenShare(string shareContent)
    {
        // When no title is given, an empty string is sent in its place.
        OpenShare(shareContent,string.Empty);
    }
}
