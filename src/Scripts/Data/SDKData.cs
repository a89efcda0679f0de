// This build's SDK keys (placeholders: the real keys are not in the project) and their display names.
namespace BelviNia.Data
{
    /// <summary>
    /// The fields are static and not readonly, so any code can reassign a value at run time.
    /// </summary>
    public static class SDKData
    {
        public static string UMENG_APPKEY = "PLACEHOLDER-umeng-appkey";
        public static string TalkingDataKey = "PLACEHOLDER-talkingdata-key";
        public static string ReyunKey = "PLACEHOLDER-reyun-key";
        public static string WeixinKey = "PLACEHOLDER-weixin-key";
        public static string WeixinSecret = "PLACEHOLDER-weixin-secret";
        public static string QqKey = "PLACEHOLDER-qq-key";
        public static string QqSecret = "PLACEHOLDER-qq-secret";
        public static string SinaKey = "PLACEHOLDER-sina-key";
        public static string SinaSecret = "PLACEHOLDER-sina-secret";
        /// <summary>
        /// SharePath is a file name rather than a key; GetDataTypeName labels it as the share image
        /// path.
        /// </summary>
        public static string SharePath = "share.png";
    }

    public static class DataType
    {
        /// <summary>
        /// Maps an SDKData field name to its display label. The cases must match the field names
        /// exactly, so a renamed field whose case is not updated falls through to default.
        /// </summary>
        public static string GetDataTypeName(string field)
        {
            switch (field)
            {
                case "UMENG_APPKEY": return "友盟AppKey";
                case "TalkingDataKey": return "TalkingData Key";
                case "ReyunKey": return "热云Key";
                case "WeixinKey": return "微信Key";
                case "WeixinSecret": return "微信Secret";
                case "QqKey": return "QQ Key";
                case "QqSecret": return "QQ Secret";
                case "SinaKey": return "新浪微博Key";
                case "SinaSecret": return "新浪微博Secret";
                case "SharePath": return "分享图片路径";
                // Any unknown name, null included, comes back unchanged, and matching is
                // case-sensitive: "WeixinKey" gets its label, while "weixinkey" is returned as it
                // is.
                default: return field;
            }
        }
    }
}
