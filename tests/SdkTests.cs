/*
 * Checks that the game's SDK calls reach the Android activity and that its config step rewrites
 * the plug-in files. Sdk loads level 1 and returns the EasySDK component. The tests then read the
 * recorded Java calls through AndroidJavaObject.calls and Play.Call. The config tests first point
 * Application.dataPath at a temporary copy of Assets, so the files are rewritten in the copy. The
 * tests share static state, such as the call list and dataPath, so some steps clear the calls
 * before the next check.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// This is read once, before any CopyAssets call changes Application.dataPath, so every copy is
    /// taken from the original Assets folder and never from an earlier copy.
    /// </summary>
    static readonly string tracked = Application.dataPath;

    static EasySDK Sdk()
    {
        Play.Level(1);
        return GameObject.Find("EasySDK").GetComponent<EasySDK>();
    }

    // A copy of Assets, so the tracked plug-in files stay as they are
    static string CopyAssets()
    {
        // The Guid gives each call its own folder, so two tests never write into the same copy.
        string to = Path.Combine(Path.GetTempPath(), "assets-" + Guid.NewGuid());
        foreach (string file in Directory.GetFiles(tracked, "*", SearchOption.AllDirectories))
        {
            // This rebuilds the same tree under the temporary folder:
            // tracked/Plugins/iOS/MyParameters.h becomes to/Plugins/iOS/MyParameters.h.
            string copy = Path.Combine(to, Path.GetRelativePath(tracked, file));
            // File.Copy does not create missing folders, so the parent folder is made first.
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // The assignment sends every later Application.dataPath read to the copy and also returns
        // the new path.
        return Application.dataPath = to;
    }

    [Fact]
    public void ShareAndFeedbackReachTheActivity()
    {
        Sdk();
        new GameObject("Demo").AddComponent<Demo>();
        // Host.click names the button, and Host.Frame runs one frame so that the Demo component
        // can react to it.
        Host.click = "Share";
        Host.Frame();
        Assert.Equal(new object[] { "分享内容", "标题" }, Play.Call("openShare").args);
        Host.click = "Feedback";
        Host.Frame();
        Assert.Equal("currentActivity", Play.Call("ShowFeedback").target);
        EasySDK.CallShare("content");
        // When CallShare gets only the content, it passes an empty title as the second argument.
        Assert.Equal(new object[] { "content", "" }, Play.Call("openShare").args);
        EasySDK.CallShare("content", "title");
        Assert.Equal(new object[] { "content", "title" }, Play.Call("openShare").args);
        // Clearing the calls here means the next check can match only the call made by
        // CallFeedBack, not the earlier one from the button.
        AndroidJavaObject.calls.Clear();
        EasySDK.CallFeedBack();
        Assert.NotNull(Play.Call("ShowFeedback"));
    }

    [Fact]
    public void AnalyticsStartsAndPauseResumeAlternate()
    {
        Sdk();
        Assert.Equal("360", UmengController.channel);
        Assert.Equal(new[] { "init", "startLevel", "onResume", "initShare" },
            AndroidJavaObject.calls.Select(c => c.method).SkipWhile(m => m != "init"));
        Assert.Equal(new object[] { "YOUR_UMENG_APPKEY", "360" }, Play.Call("onResume").args.Skip(1));
        Assert.Equal(7, Play.Call("initShare").args.Length);
        AndroidJavaObject.calls.Clear();
        GameObject sdk = GameObject.Find("EasySDK");
        // Pause messages true, false, true should give onPause, onResume, onPause, one call for
        // each message.
        foreach (bool pause in new[] { true, false, true })
            sdk.SendMessage("OnApplicationPause", pause);
        Assert.Equal(new[] { "onPause", "onResume", "onPause" }, AndroidJavaObject.calls.Select(c => c.method));
    }

    [Fact]
    public void ConfigRewritesThePlugins()
    {
        EasySDK sdk = Sdk();
        string assets = CopyAssets();
        sdk.umengAppKey = "key1";
        sdk.qqAppId = "qq1";
        sdk.shareimg = new Texture2D(4, 4);
        sdk.SSWSdkConfig("LandscapeLeft");
        string[] manifest = File.ReadAllLines(assets + "/Plugins/Android/AndroidManifest.xml");
        Assert.Contains("<meta-data android:name=\"UMENG_APPKEY\" android:value=\"key1\"/>", manifest);
        Assert.Contains("<meta-data android:name=\"qqAppID\" android:value=\"qq1\"/>", manifest);
        Assert.Contains("android:screenOrientation=\"landscape\"", manifest);
        string[] ios = File.ReadAllLines(assets + "/Plugins/iOS/MyParameters.h");
        Assert.Contains("NSString *umengAppKey = @\"key1\";", ios);
        Assert.Contains("NSString *shareUrl = @\"http://www.studio.example\";", ios);
        byte[] png = File.ReadAllBytes(assets + "/Plugins/Android/res/drawable-ldpi/shareimg.jpg");
        // These bytes are the PNG signature, so the image is written as PNG even though the file
        // is named .jpg.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
    }

    [Fact]
    public void ConfigRules()
    {
        string assets = CopyAssets();
        string manifest = assets + "/Plugins/Android/AndroidManifest.xml";
        // Both LandscapeRight and AutoRotation give landscape, and Portrait gives portrait.
        foreach (string[] o in new[] { new[] { "LandscapeRight", "landscape" }, new[] { "AutoRotation", "landscape" }, new[] { "Portrait", "portrait" } })
            Assert.Contains("android:screenOrientation=\"" + o[1] + "\"\n", SDKUtil.readAndroidFile(manifest, "k", "", "", "", "", o[0]));

        // An empty or null value leaves the placeholder in the header, while "s" replaces the
        // secret.
        string ios = SDKUtil.readIOSFile(assets + "/Plugins/iOS/MyParameters.h", "", null, "s", "", "", "", "", "");
        Assert.Contains("NSString *umengAppKey = @\"YOUR_UMENG_APPKEY\";\n", ios);
        Assert.Contains("NSString *weixinAppId = @\"YOUR_WEIXIN_APPID\";\n", ios);
        Assert.Contains("NSString *weixinAppSecret = @\"s\";\n", ios);

        StringWriter errors = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(errors);
        // The finally block puts stderr back even if AndroidConfig throws, so later output is not
        // caught here.
        try { SDKUtil.AndroidConfig(null, "k", "", "", "", "", "Portrait"); }
        finally { Console.SetError(stderr); }
        Assert.Contains("EasySDK的shareimg", errors.ToString());
        // With a null image, an error is written and the share image is left at zero bytes.
        Assert.Equal(0, new FileInfo(assets + "/Plugins/Android/res/drawable-ldpi/shareimg.jpg").Length);
    }

    [Fact]
    public void LeaderboardReachesTheActivity()
    {
        Host.Reset();
        SSWPlatform.InitSSW("app", "secret");
        SSWPlatform.ReportScore("42");
        SSWPlatform.ShowRank();
        SSWPlatform.ShowRank(true);
        SSWPlatform.ShowRank(false, "week");
        Assert.All(AndroidJavaObject.calls, c => Assert.Equal("currentActivity", c.target));
        // The arguments are joined with commas, so ShowRank with no arguments is recorded as a
        // trailing space.
        Assert.Equal(new[] { "SSWInit app,secret", "SSWUpdateScore 42", "SSWShowRank ", "SSWShowRank True", "SSWShowRank False,week" },
            AndroidJavaObject.calls.Select(c => c.method + " " + string.Join(",", c.args)));
    }
}
