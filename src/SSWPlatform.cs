/*
 * Static wrappers that forward score and leaderboard calls to methods on the current Android
 * activity. Each call gets the UnityPlayer class, reads its currentActivity static field and
 * invokes a named method with the given arguments. The three ShowRank overloads differ only in how
 * many arguments they pass on.
 */
using UnityEngine;

public class SSWPlatform {

    /// <summary>
    /// 初始化Yeecall
    /// </summary>
    static public void InitSSW(string appid,string secret)
    {
        //android 实现
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SSWInit", appid, secret);
    }
    

    /// <summary>
    /// 添加用户积分，意思是下一次排行榜的时候积分归零
    /// </summary>
    ///   <param name="score">分数</param>
    static public void ReportScore(string score)
    {

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The score crosses the bridge as a string, so callers convert numbers before reporting.
        jo.Call("SSWUpdateScore", score);
        
    }

    /// <summary>
    /// Shows the rank.
    /// </summary>
    /// <descript>
    ///     可以设置显示排行榜前多少名，以及排行顺序
    /// </descript>
     static public void ShowRank()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SSWShowRank");
    }

     static public void ShowRank(bool order)
     {
         AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
         AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
         // The order flag goes through as a Java boolean argument to the same activity method as
         // the no-argument overload.
         jo.Call("SSWShowRank",order);
     }

     static public void ShowRank(bool order,string mode)
     {
         AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
         AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
         jo.Call("SSWShowRank",order,mode);
     }
}
