/*
 * Wraps the UMGameAgent Java class for analytics session events. The nested holder's static
 * constructor runs on the first read of Agent or Context; it creates the class handle and captures
 * the current activity, and every later call shares both. InitUmeng sets the channel, calls init
 * and then starts a level named Game.
 */
using System;
using UnityEngine;

public class UmengController
{
	//这是Umeng数据统计后台对应的渠道字符，必须要设置
    public static String channel = null;

	public static void InitUmeng(String appkey)
	{
		// Assigning the channel here overrides any earlier value, so onResume calls made before
		// this one pass null.
		channel = "360";

		// 实例化UMEngine
		UMGameAgentInit();

		Agent.CallStatic("startLevel", "Game");
	}

	public static void UmengFeedBack()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ShowFeedback");
	}

	protected static AndroidJavaClass Agent
	{ 
		get{return SingletonHolder.instance_mobclick;}
	}

	protected static AndroidJavaObject Context
	{ 
		get{return SingletonHolder.instance_context;}
	}

	public static void UMGameAgentInit()
	{
		Agent.CallStatic("init", Context);
	}

	public static void onResume()
	{
		Agent.CallStatic("onResume", Context);
	}

	public static void onResume(String appkey, String channelId)
	{
		Agent.CallStatic("onResume", Context, appkey, channelId);
	}

	public static void onPause()
	{
		Agent.CallStatic("onPause", Context);
	}

	public static void onKillProcess()
	{
		Agent.CallStatic("onKillProcess", Context);
	}

	class SingletonHolder
	{
		static SingletonHolder()
		{
			instance_mobclick = new AndroidJavaClass("com.umeng.analytics.game.UMGameAgent");

			// The class handle is given to the analytics tool before the context is fetched.
			UMGameAnalyticsLibForAndroid.UMGameAnalyticsTool.Init(instance_mobclick);

			// 获取Context
			using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				instance_context = player.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		internal static readonly AndroidJavaClass instance_mobclick;
		internal static readonly AndroidJavaObject instance_context;
	}
}
