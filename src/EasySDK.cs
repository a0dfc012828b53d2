/*
 * Holds the inspector settings for sharing and analytics and keeps one instance of itself alive
 * across scene loads. Start gives the app key to UmengController and the share settings to
 * SocialSdkController. Pause, resume and quit events are forwarded to the analytics agent. The
 * static Call methods go through the stored instance to the private share and feedback methods.
 * SSWSdkConfig writes the same settings into the Android manifest and the iOS header through
 * SDKUtil.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class EasySDK : MonoBehaviour
{
    [DllImport("__Internal")]  
    public static extern  void _umengShare(string shareContent);
    [DllImport("__Internal")]  
    public static extern void _umengFeedBack();

    [DllImport("__Internal")]
    public static extern void _initAds(int adsPoint);
    [DllImport("__Internal")]
    public static extern void _showAds();
    [DllImport("__Internal")]
    public static extern void _hideAds();

    [DllImport("__Internal")]
    public static extern void _purchases(string productID);

    #region 配置文件

    public string umengAppKey = "YOUR_UMENG_APPKEY";

    public bool shareUseQQ = true;

    public bool shareUseWeixin = true;

    public bool shareUseWeibo = true;

    public string weixinAppId = "YOUR_WEIXIN_APPID";

    public string weixinAppSecret = "YOUR_WEIXIN_APPSECRET";

    public string qqAppId = "YOUR_QQ_APPID";

    public string qqAppSecret = "YOUR_QQ_APPSECRET";

    public string shareTitle = "分享标题";
    string shareContent = "分享内容";
    public string shareUrl = "http://www.studio.example";

    public Texture2D shareimg;
    #endregion


    #region 测试文件
    string adsMogoKey = "YOUR_ADSMOGO_KEY";

    #endregion


    /// <summary>
    /// Set either by Awake or by the first read of Instance. The static Call methods read this
    /// field directly.
    /// </summary>
    static EasySDK instance;

    public static EasySDK Instance
    {
        get
        {
            // Reuses an EasySDK already in the scene. A new GameObject named EasySDK with this
            // component is created only when none is found.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(EasySDK)) as EasySDK;
                if (instance == null)
                {
                    instance = new GameObject("EasySDK").AddComponent<EasySDK>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        Debug.Log("awake+++++++EasySDK");
        // The first instance to wake becomes the shared one and survives scene loads. Any later
        // copy destroys its own GameObject and returns, so the first copy's settings stay in
        // effect.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    void Start()
    {
        // InitUmeng must run first because it assigns UmengController.channel, which the onResume
        // call on the next line passes along.
        UmengController.InitUmeng(umengAppKey);
        UmengController.onResume(umengAppKey, UmengController.channel);
        SocialSdkController.InitSocial(umengAppKey, shareTitle, shareContent, shareUrl, shareUseQQ, shareUseWeixin, shareUseWeibo);
    }

    /// <summary>
    /// Pausing reports onPause to the agent. Resuming repeats the same onResume call that Start
    /// makes, with the same key and channel.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            UmengController.onPause();
        }
        else
        {
            UmengController.onResume(umengAppKey, UmengController.channel);
        }
    }

    void OnApplicationQuit()
    {
        UmengController.onKillProcess();
    }

    void UmengShare(string shareContent)
    {
        SocialSdkController.OpenShare(shareContent);
    }

    void UmengShare(string shareContent, string shareTitle)
    {
        SocialSdkController.OpenShare(shareContent, shareTitle);
    }

    void UmengFeedBack()
    {
        UmengController.UmengFeedBack();
    }

    #region public
    /// <summary>
    /// Each Call method uses the stored instance field rather than the Instance property, so Awake
    /// or an earlier Instance read must have set it.
    /// </summary>
    static public void CallShare(string shareContent)
    {
        instance.UmengShare(shareContent);
    }

    static public void CallShare(string shareContent, string shareTitle)
    {
        instance.UmengShare(shareContent, shareTitle);
    }

    static public void CallFeedBack()
    {
        instance.UmengFeedBack();
    }



    //mogo
    static public void CallInitAds(int adsPoint)
    {
    }

    static public void CallShowAds()
    {
    }

    static public void CallHideAds()
    {
    }



    static public void CallPurchases(string productID)
    {
    }
    #endregion

    #region need change file


    /// <summary>
    /// Only the Android path receives orientationStr, which selects the manifest orientation. The
    /// iOS header also receives the share title, the URL and the ads key.
    /// </summary>
    public void SSWSdkConfig(string orientationStr)
    {
        SDKUtil.AndroidConfig(shareimg, umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret,orientationStr);
        SDKUtil.IOSConfig(umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, shareTitle, shareUrl, adsMogoKey);
    }

    /// <summary>
    /// ShareCallBack and PaySuccess only write a line to the console.
    /// </summary>
    public void ShareCallBack()
    {
        Debug.Log("UnityShareCallBack");
    }

    public void PaySuccess(string productID)
    {
        Debug.Log("PaySuccess-" + productID);
    }
    #endregion
}
