/*
 * Rewrites platform configuration files line by line with the SDK settings. AndroidConfig rebuilds
 * the Android manifest and, when a share image is set, writes it into the drawable folder.
 * IOSConfig rebuilds the iOS parameters header. Each read method copies every line and replaces
 * any line matching a marker with a newly formatted one. saveFile then overwrites the same path
 * with the result.
 */
using UnityEngine;
using System.IO;

public class SDKUtil {

    static public void AndroidConfig(Texture2D shareimg, string umengAppKey, string weixinAppId, string weixinAppSecret, string qqAppId, string qqAppSecret, string orientationStr)
    {
        string androidFile = Application.dataPath + "/Plugins/Android/AndroidManifest.xml";
        // The read method reads and closes the whole file before saveFile reopens the same path
        // for writing.
        saveFile(androidFile, readAndroidFile(androidFile, umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret,orientationStr));

        if (shareimg != null)
        {
            // PNG bytes are written under a .jpg name, and the file is created or truncated.
            string shareimgFile = Application.dataPath + "/Plugins/Android/res/drawable-ldpi/shareimg.jpg";
            byte[] png = shareimg.EncodeToPNG();// 先编码，编码失败时不留下空文件
            BinaryWriter bw = new BinaryWriter(new FileStream(shareimgFile, FileMode.Create));
            bw.Write(png);
            bw.Flush();
            bw.Close();
            Debug.Log("commit succuss");
        }
        else
        {
            // The manifest has already been rewritten when this error is logged; only the image is
            // skipped.
            Debug.LogError("请先把要分享的图片设置成readable，然后拖到EasySDK的shareimg");
        }
    }

    static public void IOSConfig(string umengAppKey, string weixinAppId, string weixinAppSecret, string qqAppId, string qqAppSecret, string shareTitle, string shareUrl, string adsMogoKey)
    {
        string iosFile = Application.dataPath + "/Plugins/iOS/MyParameters.h";
        saveFile(iosFile, readIOSFile(iosFile, umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, shareTitle, shareUrl, adsMogoKey));
    }

    static public string readAndroidFile(string path, string umengAppKey, string weixinAppId, string weixinAppSecret, string qqAppId, string qqAppSecret, string orientationStr)
    {
        StreamReader sr = File.OpenText(path);
        string text = string.Empty;
        string line = string.Empty;

        while ((line = sr.ReadLine()) != null)
        {
            // A matching line is replaced whole, losing its indentation and any other attributes
            // on it. Key markers match only lines that also contain meta-data.
            if (line.Contains("UMENG_APPKEY") && line.Contains("meta-data"))
            {
                line = "<meta-data android:name=\"UMENG_APPKEY\" android:value=\"" + umengAppKey + "\"/>";
            }
            if (line.Contains("weixinAppID") && line.Contains("meta-data"))
            {
                line = "<meta-data android:name=\"weixinAppID\" android:value=\"" + weixinAppId + "\"/>";
            }
            if (line.Contains("weixinAppSecret") && line.Contains("meta-data"))
            {
                line = "<meta-data android:name=\"weixinAppSecret\" android:value=\"" + weixinAppSecret + "\"/>";
            }
            // The QQ lines are replaced only when the value is not null, while the first three
            // keys always are. An empty string still replaces the line.
            if (line.Contains("qqAppID") && line.Contains("meta-data") && qqAppId != null)
            {
                line = "<meta-data android:name=\"qqAppID\" android:value=\"" + qqAppId + "\"/>";
            }
            if (line.Contains("qqAppSecret") && line.Contains("meta-data") && qqAppSecret != null)
            {
                line = "<meta-data android:name=\"qqAppSecret\" android:value=\"" + qqAppSecret + "\"/>";
            }
            
			if(line.Contains("android:screenOrientation"))
            {
                // Maps Unity orientation names. Anything containing Landscape or AutoRotation
                // becomes landscape and Portrait becomes portrait; for example, LandscapeLeft
                // gives landscape. Other values pass through unchanged. The parameter itself is
                // reassigned, so later matching lines reuse the mapped value.
                if ( orientationStr.Contains("Landscape")|| orientationStr.Contains("AutoRotation"))
				    orientationStr = "landscape";

                if (orientationStr.Contains("Portrait"))
                    orientationStr = "portrait";
                // Only the attribute is written, so other attributes that shared this line are
                // dropped.
                line = "android:screenOrientation=\"" + orientationStr + "\"";
            }

            // Lines are rejoined with \n whatever the file's original line endings were.
            text += line + "\n";
        }
        sr.Close();
        sr.Dispose();
        return text;
    }

    static public string readIOSFile(string path, string umengAppKey, string weixinAppId, string weixinAppSecret, string qqAppId, string qqAppSecret, string shareTitle, string shareUrl, string adsMogoKey)
    {
        string text = string.Empty;
        StreamReader sr = File.OpenText(path);
        string line = string.Empty;

        while ((line = sr.ReadLine()) != null)
        {
            // Header lines are matched by variable name including the pointer star. A line is
            // replaced only when the new value is non-null and non-empty, so blank settings leave
            // it as it was.
            if (line.Contains("*umengAppKey") && umengAppKey != null && umengAppKey != string.Empty)
            {
                line = "NSString *umengAppKey = @\"" + umengAppKey + "\";";
            }

            if (line.Contains("*weixinAppId") && weixinAppId != null && weixinAppId != string.Empty)
            {
                line = "NSString *weixinAppId = @\"" + weixinAppId + "\";";
            }

            if (line.Contains("*weixinAppSecret") && weixinAppSecret != null && weixinAppSecret != string.Empty)
            {
                line = "NSString *weixinAppSecret = @\"" + weixinAppSecret + "\";";
            }

            if (line.Contains("*qqAppId") && qqAppId != null && qqAppId != string.Empty)
            {
                line = "NSString *qqAppId = @\"" + qqAppId + "\";";
            }

            if (line.Contains("*qqAppSecret") && qqAppSecret != null && qqAppSecret != string.Empty)
            {
                line = "NSString *qqAppSecret = @\"" + qqAppSecret + "\";";
            }

            if (line.Contains("*shareTitle") && shareTitle != null && shareTitle != string.Empty)
            {

                line = "NSString *shareTitle = @\"" + shareTitle + "\";";
            }

            if (line.Contains("*shareUrl") && shareUrl != null && shareUrl != string.Empty)
            {

                line = "NSString *shareUrl = @\"" + shareUrl + "\";";
            }

            // Both the match and the written line spell the name adsMogokey with a lowercase k.
            if (line.Contains("*adsMogokey") && adsMogoKey != null && adsMogoKey != string.Empty)
            {

                line = "NSString *adsMogokey = @\"" + adsMogoKey + "\";";
            }


            text += line + "\n";
        }
        sr.Close();
        sr.Dispose();
        return text;
    }

    static public void saveFile(string path, string text)
    {
        // StreamWriter creates the file at path or overwrites it.
        StreamWriter sw = new StreamWriter(path);
        sw.Write(text);
        sw.Flush();
        sw.Close();
    }
}
