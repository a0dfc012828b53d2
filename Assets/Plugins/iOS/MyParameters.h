// The iOS plug-in's settings; EasySDK.SSWSdkConfig rewrites these lines from EasySDK's settings.
#import <Foundation/Foundation.h>

NSString *umengAppKey = @"YOUR_UMENG_APPKEY";
NSString *weixinAppId = @"YOUR_WEIXIN_APPID";
NSString *weixinAppSecret = @"YOUR_WEIXIN_APPSECRET";
NSString *qqAppId = @"YOUR_QQ_APPID";
NSString *qqAppSecret = @"YOUR_QQ_APPSECRET";
NSString *shareTitle = @"YOUR_SHARE_TITLE";
NSString *shareUrl = @"YOUR_SHARE_URL";
NSString *adsMogokey = @"YOUR_ADSMOGO_KEY";
