// Replacement for Umeng's Unity helper, which UmengController calls with Umeng's game agent class.
// Android's Java side is not rebuilt, so the call is recorded like the Java calls.
using UnityEngine;

namespace UMGameAnalyticsLibForAndroid
{
    public class UMGameAnalyticsTool
    {
        public static void Init(AndroidJavaClass agent)
        {
            AndroidJavaObject.Record("UMGameAnalyticsTool", "Init", agent);
        }
    }
}
