/*
 * Sets up SDK services when the component wakes and routes game requests for sharing, payment,
 * ads, analytics, notifications and quitting to per-platform back ends. On Android, Awake runs a
 * series of init steps, each guarded on its own. On iPhone, it reads a JSON config from
 * StreamingAssets and attaches one component per top-level key, plus a fixed set of iOS
 * components. Many entry points branch on Application.platform: in the editor they log their
 * arguments, on Android they use objects created during init, and on iPhone they call iOS
 * singletons. Update watches for a five-finger downward swipe that opens the debug console.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class TJSDKBase : BelviNia.Tools.TJMonoLogger {
    /// <summary>
    /// Set only by ReadConfig on iPhone. Its top-level keys name the component types attached to
    /// this GameObject.
    /// </summary>
    public JsonData SDKConfig; 
    /// <summary>
    /// Typed as the derived TJSDK, so Instance searches for and creates TJSDK components rather
    /// than TJSDKBase ones.
    /// </summary>
    private static TJSDK instance;
    
    /// <summary>
    /// True only after InitShare built the Android share object, which happens only when
    /// GetFieldValue found a UMENG_APPKEY field.
    /// </summary>
    public bool hasShare {
        get{ return share != null; }
    }

    /// <summary>
    /// PayAndroid and QuitGame branch on the same null check of the protected pay field.
    /// </summary>
    public bool hasPay {
        get{ return pay != null; }
    }

    /// <summary>
    /// Filled from the SharePath field of SDKData during InitShare, and null when SDKData has no
    /// such field.
    /// </summary>
    public string sharePath { get ; set;}

    protected List<int> bannerReadyList = new List<int>();
    protected List<int> insertReadyList = new List<int>();
    protected List<int> incentInsertReadyList = new List<int>();
    protected List<int> incentReadyList = new List<int>();
    protected List<int> splashReadyList = new List<int>();

    /// <summary>
    /// Reuses a TJSDK already in the loaded scenes. Otherwise it makes a GameObject named after the
    /// type and keeps it across scene loads. Under Unity's overloaded equality, a destroyed cached
    /// instance compares equal to null, so the lookup runs again after it is gone.
    /// </summary>
    public static TJSDK Instance {
        get {
            if(instance == null) {
                instance = FindObjectOfType(typeof(TJSDK)) as TJSDK;
                if(instance == null) {
                    GameObject obj = new GameObject(typeof(TJSDK).Name);
                    instance = obj.AddComponent<TJSDK>();
                    DontDestroyOnLoad(obj);
                }
            }
            return instance;
        }
    }

    protected int curBannerIndex = -1;
    protected int curInsertIndex = -1;
    protected int curIncentInsertIndex = -1;
    protected int curIncentIndex = -1;
    protected int curSplashIndex = -1;
    protected int curVideoIndex = -1;
    protected int curNativeIndex = -1;

    protected int turnBannerIndex = -1;
    protected int turnInsertIndex = -1;
    protected int turnIncentInsertIndex = -1;
    protected int turnIncentIndex = -1;
    protected int turnSplashIndex = -1;
    protected int turnVideoIndex = -1;
    protected int turnNativeIndex = -1;

    protected BelviNia.TJAndroid.UmShare.UMShareAndroid share;

    protected BelviNia.TJAndroid.Pay.PayBase pay;

    #region Init

    /// <summary>
    /// Only Android and iPhone players set anything up here. In the editor and on other platforms,
    /// the component starts with no services initialised.
    /// </summary>
    protected void Awake() {
        if( Application.platform == RuntimePlatform.Android ) {
            Init();
        }else if( Application.platform == RuntimePlatform.IPhonePlayer ) {
            ReadConfig();
        }
    }

    public void Setup() {

    }

    /// <summary>
    /// Each step has its own try/catch, so an exception in one service's setup is logged with a
    /// step-specific message and the later steps still run in this order.
    /// </summary>
    private void Init() {
        try {
            InitConsole();
        }
        catch (Exception e) {
            TJLogError("控制台初始化错误:" + e.Message);
        }

        try {
            ShowSDKData();
        }
        catch( Exception e ) { 
            TJLogError("打印数据错误:" + e.Message);
        }

        try {
            InitAnalyze();
        }
        catch (Exception e) {
            TJLogError("统计初始化错误:" + e.Message);
        }

        try {
            InitAdLocation();
        }
        catch (Exception e) {
            TJLogError("地区屏蔽初始化错误:" + e.Message);
        }

        try {
            InitShare();
        }
        catch (Exception e) {
            TJLogError("分享初始化错误:" + e.Message);
        }

        try {
            InitAds();
        }
        catch (Exception e) {
            TJLogError("广告初始化错误:" + e.Message);
        }

        try {
            InitPay();
        }
        catch (Exception e) {
            TJLogError("支付初始化错误:" + e.Message);
        }

    }

    private void ReadConfig() {
        // The config is read from BelviNiaConfig.json directly under StreamingAssets. A missing
        // file logs an error and leaves SDKConfig null, with no components added.
        string configPath = Application.streamingAssetsPath + "/BelviNiaConfig.json";
        string conf = ConfigUtil.ReadConfig(configPath);
        if (conf == null) {
            Debug.LogError("confing read error!");
            return;
        }
        SDKConfig = JsonMapper.ToObject(conf);
        // Each key is tried as a type name three ways: as given, then prefixed with BelviNia, then
        // prefixed with BelviNia.TJIOS. For example, a key ApplePay that fails the first two
        // lookups resolves on the third to BelviNia.TJIOS.ApplePay. Type.GetType with a bare name
        // only searches the calling assembly and the core library.
        foreach (string className in SDKConfig.Keys ) {
            Type t = Type.GetType(className);
            if (t == null)
            {
                t = Type.GetType("BelviNia."+ className);
            }
            if (t == null)
            {
                t = Type.GetType("BelviNia.TJIOS." + className);
            }
                
            // An existing component of that type is reused rather than added again, so a key does
            // not create a second copy. The existing one is only logged by its GameObject name.
            Component com = gameObject.GetComponent(t);
            
            if (com == null)
                com = gameObject.AddComponent(t);
            else {
                Debug.Log(com.name);

            }
        }
        // These three components are added after the loop regardless of which keys the config
        // held.
        gameObject.AddComponent<BelviNia.TJIOS.ApplePay>();
        gameObject.AddComponent<BelviNia.TJIOS.LocalPush>();
        gameObject.AddComponent<BelviNia.TJIOS.TJWebView>();
    }

    private void InitConsole() {
        // The console opens at startup only when TJConsole.CheckOpen reports so. Otherwise it can
        // still be opened later by the five-finger gesture in Update.
        if (BelviNia.Tools.TJConsole.CheckOpen()) {
            BelviNia.Tools.TJConsole.Instance.OpenConsole();
            TJLog("初始化调试台完成");
        }
    }
    private void ShowSDKData() {

        // GetFieldValue reads each field with a null target, which works for static fields. Each
        // line pairs a display name from DataType.GetDataTypeName with that value.
        System.Reflection.FieldInfo[] fields = typeof(BelviNia.Data.SDKData).GetFields();

        string showDataString = "\n#################### 以下是SDK信息 ####################\n";
        foreach (System.Reflection.FieldInfo field in fields) {
            string fieldString = string.Format("### {0}: {1}\n", BelviNia.Data.DataType.GetDataTypeName(field.Name), GetFieldValue(field.Name));
            // The buffer is flushed before a line would bring it to 1024 characters or more,
            // keeping logged chunks mostly below that size. For example, with 1000 characters
            // buffered, a 30-character line flushes the 1000 and starts the next chunk with that
            // line. A single longer line, or the footer appended afterwards, can still push a
            // chunk past the limit.
            if (showDataString.Length + fieldString.Length >= 1024)
            {
                TJLog(showDataString);
                showDataString = string.Empty;
            }
            showDataString += fieldString;
        }

        showDataString += "#################### 以上是SDK信息 ####################\n";
        TJLog(showDataString);
    }

    /// <summary>
    /// Returns the field's value as a string, or null when SDKData has no public field of that
    /// name. InitShare relies on that null to decide whether to build the share object.
    /// </summary>
    private string GetFieldValue(string valueName) {
        string value = null;
        if (typeof(BelviNia.Data.SDKData).GetField(valueName) != null) {
            value = typeof(BelviNia.Data.SDKData).GetField(valueName).GetValue(null).ToString();
        }
        return value;
    }

    private bool HasFieldValue(string valueName) {
        if (typeof(BelviNia.Data.SDKData).GetField(valueName) != null) {
            return true;
        }
        return false;
    }
    #endregion

    
    #region IOS


    /// <summary>
    /// In the editor it only logs the product id. On platforms other than the editors and iPhone it
    /// does nothing. The callback is reached only through ApplePay on iPhone.
    /// </summary>
    public void PayIOS(string goodID,Action<string,bool> callBack) {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            Debug.Log("TJSDK PayIOS goodID : " + goodID);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            BelviNia.TJIOS.ApplePay.Instance.Pay(goodID, callBack);
        }
    }
    /// <summary>
    /// Uses the same platform split as PayIOS, so the callback is only invoked on iPhone.
    /// </summary>
    public void RestorePay(Action<string, bool> callBack) {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            Debug.Log("TJSDK RestorePay");
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            BelviNia.TJIOS.ApplePay.Instance.RestorePay(callBack);
        }
    }


    #endregion
    #region IOSAD

    /// <summary>
    /// Unlike the share and pay methods, these ad calls go to the iOS ad singleton with no platform
    /// check.
    /// </summary>
    public void ShowIOSBanner(BelviNia.Tools.CallbackInfo cb=null) {
        BelviNia.TJIOS.TJHeyzap.Instance.ShowBanner(cb);
    }

    public void HideBanner() {
        BelviNia.TJIOS.TJHeyzap.Instance.HideBanner();
    }

    public bool IsVideoReady() {
        return BelviNia.TJIOS.TJHeyzap.Instance.IsVideoReady();
    }

    public void ShowVideo() {
        BelviNia.TJIOS.TJHeyzap.Instance.ShowVideo();
    }

    public bool IsIncentivizedReady() {
        return BelviNia.TJIOS.TJHeyzap.Instance.IsIncentivizedReady();
    }

    public void ShowIncentivized(BelviNia.Tools.CallbackInfo cb) {
        BelviNia.TJIOS.TJHeyzap.Instance.ShowIncentivized(cb);
    }

    public bool IsInterstitialReady() {
        return BelviNia.TJIOS.TJHeyzap.Instance.IsInterstitialReady();
    }

    public void ShowInterstitial(BelviNia.Tools.CallbackInfo cb) {
        BelviNia.TJIOS.TJHeyzap.Instance.ShowInterstitial(cb);
    }

    #endregion
    #region IOS
    /// <summary>
    /// Authorization calls go straight to the share singleton on every platform, and results arrive
    /// through the callback with a string, an int and a dictionary.
    /// </summary>
    public void AuthorizePlatform(Platform platform, Action<string,int,Dictionary<string,string>> callBack) {
        TJUmengShare.Instance.AuthorizePlatform(platform, callBack);
    }
    public void DeleteAuthorizePlatform(Platform platform, Action<string, int, Dictionary<string, string>> callBack) {
        TJUmengShare.Instance.DeleteAuthorizePlatform(platform, callBack);
    }

    public bool IsAuthorized(Platform platform) {
        return TJUmengShare.Instance.IsAuthorized(platform);
    }
    /// <summary>
    /// 移除所有通知
    /// </summary>
    public void RemoveLocalNotification() {
        BelviNia.TJIOS.LocalPush.Instance.CancelLocalNotification();
    }
    /// <summary>
    /// 添加通知
    /// </summary>
    public void AddLocalNotification(int notifyTime, string message) {
        BelviNia.TJIOS.LocalPush.Instance.RegisterLocalNotification(notifyTime, message);
    }

    #endregion

    #region Analyze
    private void InitAnalyze() {
        string UMengKey = GetFieldValue("UMENG_APPKEY");

        string TalkingDataKey = GetFieldValue("TalkingDataKey");

        string ReyunKey = GetFieldValue("ReyunKey");
    }

    #endregion
    
    #region Share

    private void InitShare() {
        // Each value is null when SDKData lacks that field. Only a missing UMENG_APPKEY stops
        // share setup; the other values are passed on even if null.
        string UMengKey = GetFieldValue ("UMENG_APPKEY");
        string WeixinKey = GetFieldValue ("WeixinKey");
        string WeixinSecret = GetFieldValue ("WeixinSecret");
        string QqKey = GetFieldValue ("QqKey");
        string QqSecret = GetFieldValue ("QqSecret");
        string SinaKey = GetFieldValue ("SinaKey");
        string SinaSecret = GetFieldValue ("SinaSecret");
        sharePath = GetFieldValue ("SharePath");

        if (UMengKey != null) {
            share = new BelviNia.TJAndroid.UmShare.UMShareAndroid ();
            // The keys go over as a positional array in this fixed order, so the receiving Init
            // sees them by index, not by name.
            share.Init (new string[] { UMengKey, WeixinKey, WeixinSecret, QqKey, QqSecret, SinaKey, SinaSecret });

            TJLog ("初始化分享完成");
        }
    }

    #endregion

    #region AD

    private void InitAds() {
        
    }

    #endregion
    #region 支付

    private void InitPay() {
        
    }

    #endregion
    #region 地区屏蔽

    private void InitAdLocation() {
        
    }

    #endregion

    #region 统计

    /// <summary>
    /// Each analytics hook in this region writes one log line, built from the event or level name
    /// or from fixed text.
    /// </summary>
    protected void AnalyzeEvent(string event_name,Dictionary<string, string> dict = null) {
        TJLog("统计事件:" + event_name);
    }

    protected void AnalyzeEventBegin(string event_name) {
        TJLog("统计事件开始:" + event_name);
    }

    protected void AnalyzeEventEnd(string event_name) {
        TJLog("统计事件结束:" + event_name);
    }

    protected void AnalyzeStartLevel(string level) {
        TJLog("关卡开始:" + level);
    }

    protected void AnalyzeFinishLevel(string level) {
        TJLog("关卡成功:" + level);
    }

    protected void AnalyzeFailLevel(string level) {
        TJLog("关卡失败:" + level);
    }

    protected void AnalyzePay(string price, string productDes, string productAmount = null) {
        TJLog("支付统计");
    }

    protected void AnalyzeEconomy(string itemName, string itemAmount, string itemTotalPrice) {
        TJLog("游戏货币交易");
    }

    protected void AnalyzeQuest(string questId, string questStatu, string questType) {
        TJLog("统计玩家任务、关卡数据");
    }

    #endregion

    #region 通信
    protected void OnADCallBack(string result) {
        
    }

    protected void OnADReciever(string param) {
        
    }

    protected void OnRecieveLog(string logStr) {
        
    }
    #endregion

    #region 插屏

    protected void ShowNative(Action<bool> act = null) {
        
    }

    protected void CloseNative() {
        
    }

    #endregion

    #region 开屏

    protected void ShowAwake(Action<bool> act = null) {
        
    }

    #endregion
    
    #region 字段接口
    protected void OnDestroy() {
        TJLog("终结游戏");
    }

    protected void RemoveAd() {
        
    }

    /// <summary>
    /// Logs the order details, then hands off to the pay object. When pay is null, payCallBack is
    /// never called, so a caller waiting on it gets no answer.
    /// </summary>
    protected void PayAndroid(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack) {
        TJLog("Android 支付金额:" + moneyAmount + ",商品名称:" + productName + ",商品描述:" + productDesc);
        if (pay != null) {
            pay.Pay(moneyAmount, productName, productDesc, payCallBack);
        } else {
            TJLog("支付未初始化");
        }
    }

    protected void OnADLocCallBack(string result) {
        
    }

    /// <summary>
    /// On Android, an existing pay object handles exit through OnExitGame. Without one, the Java
    /// helper quits the app. Every other platform calls Application.Quit directly.
    /// </summary>
    protected void QuitGame() {
        TJLog("准备退出游戏");
        if (Application.platform == RuntimePlatform.Android) {
            if (pay != null) {
                pay.OnExitGame();
            } else {
                BelviNia.TJAndroid.Tools.TJTools.Instance.QuitGame();
            }
        } else {
            Application.Quit();
        }
    }

    /// <summary>
    /// Restart is only carried out on Android. Elsewhere the call just logs.
    /// </summary>
    public void RestartGame() {
        TJLog("重启游戏");
        if (Application.platform == RuntimePlatform.Android) {
            BelviNia.TJAndroid.Tools.TJTools.Instance.RestartApp();
        }
    }
#endregion


    #region 对外


    #region 分享
    /// <summary>
    /// Precondition on Android: the share object from InitShare must exist, which hasShare reports.
    /// On iPhone the panel call takes content before title, and closeCallBack reports when the
    /// panel closes.
    /// </summary>
    protected void Share(string title, string content, string imagePath, string url, Action<bool> shareCallBack=null,Action closeCallBack=null) {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            Debug.Log(string.Format("TJSDK Share title : {0} , content : {1}, imagePath : {2}, url : {3}",title ,content,imagePath,url));
        } else if (Application.platform == RuntimePlatform.Android) {
            share.Share(title,content,imagePath,url,shareCallBack);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            TJUmengShare.Instance.ShowSharePanel(content, imagePath, title, url, shareCallBack, closeCallBack);
        }
    }

    /// <summary>
    /// isSame reaches only the Android share call. On iPhone it has no effect, and no close
    /// callback is passed.
    /// </summary>
    protected void Share(string title, string content, string imagePath, string url, bool isSame, Action<bool> act = null) {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            Debug.Log(string.Format("TJSDK Share title : {0} , content : {1}, imagePath : {2}, url : {3}", title, content, imagePath, url));
        } else if (Application.platform == RuntimePlatform.Android) {
            share.Share(title, content, imagePath, url, isSame, act);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            TJUmengShare.Instance.ShowSharePanel(content, imagePath, title, url, act, null);
        }
    }

    /// <summary>
    /// Targets a single platform. On iPhone this uses DirectShare instead of the share panel.
    /// </summary>
    protected void Share(Platform platform, string title, string content, string imagePath, string url, Action<bool> act = null) {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            Debug.Log(string.Format("TJSDK Share platform : {0}, title : {1} , content : {2}, imagePath : {3}, url : {4}", platform.ToString(), title, content, imagePath, url));
        } else if (Application.platform == RuntimePlatform.Android) {
            share.Share(platform,title,content,imagePath,url,act);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            TJUmengShare.Instance.DirectShare(platform,content,imagePath,title,url,act);
        }
    }

    /// <summary>
    /// Per-platform share content is stored only on Android. iPhone just logs.
    /// </summary>
    protected void SetShare(Platform platform, string title, string content, string imagePath, string url) {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
            Debug.Log(string.Format("TJSDK SetShare platform : {0}, title : {1} , content : {2}, imagePath : {3}, url : {4}", platform.ToString(), title, content, imagePath, url));
        } else if (Application.platform == RuntimePlatform.Android) {
            share.SetShare(platform,title,content,imagePath,url);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Debug.Log("iOS Fuction is null");
        }
    }


    #endregion
    #region Banner
    protected bool IsBannerReady() {
        return false;
    }

    protected void ShowBanner(Action<bool> act=null, BelviNia.Tools.CallbackInfo cb=null) {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
        }
    }

    protected void CloseBanner() {
        
    }

    #endregion

    #region 插屏
    protected bool IsInsertReady() {
        return false;
    }

    protected bool IsIncentInsertReady() {
        return false;
    }

    protected bool IsInsertReady(Type type) {
        return false;
    }

    protected void ShowInsert(Action<bool> act = null, BelviNia.Tools.CallbackInfo cb=null) {
        
    }

    protected void ShowIncentInsert(Action<bool> act = null, BelviNia.Tools.CallbackInfo cb = null) {
        
    }

    protected void ShowInsert(Type type, Action<bool> act = null, BelviNia.Tools.CallbackInfo cb=null) {
        
    }
    #endregion

    #region 激励视频
    protected bool IsIncentReady() {
        return false;
    }

    protected void ShowIncent(Action<bool> act=null, BelviNia.Tools.CallbackInfo cb=null) {
        
    }
    #endregion
    #region 开始界面广告

    protected bool IsSplashReady() {
        return false;
    }

    protected void ShowSplash(Action<bool> act = null, BelviNia.Tools.CallbackInfo cb=null) {
        
    }

    #endregion
    #region 支付
    /// <summary>
    /// Android uses the amount, name and description with payCallBack. iPhone uses only goodID with
    /// callBack, so callers targeting both must fill both sets. For example, Pay("6", "Gems", "100
    /// gems", cb) on iPhone passes a null goodID to ApplePay.
    /// </summary>
    protected void Pay(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack = null, string goodID = null, Action<string, bool> callBack = null) {
        if (Application.platform == RuntimePlatform.Android) {
            PayAndroid(moneyAmount,productName,productDesc,payCallBack);
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            PayIOS(goodID, callBack);
        }
    }

    /// <summary>
    /// Initialises the payment back end only on iPhone. This overload is separate from the
    /// parameterless InitPay run during Android startup.
    /// </summary>
    protected void InitPay(Action<string, bool> callBack) {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            BelviNia.TJIOS.ApplePay.Instance.Init(callBack);
        } 
    }
    #endregion
    #endregion

    /// <summary>
    /// Start positions of the five touches, captured whenever any of them begins.
    /// </summary>
    private Vector2[] oldPosition = new Vector2[5];
    void Update() {

        // When any of the five fingers is moving and every finger's y is below its recorded start,
        // the console opens. Screen y grows upward, so a drop means a downward swipe. For example,
        // starts at y=800 and current y=760 give deltas of -40 each and open it, while one finger
        // at 805 blocks it. The check repeats every frame while the condition holds.
        if (Input.touchCount == 5) {
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began || Input.GetTouch(2).phase == TouchPhase.Began || Input.GetTouch(3).phase == TouchPhase.Began || Input.GetTouch(4).phase == TouchPhase.Began) {
                for (int i = 0; i < oldPosition.Length; i++) {
                    oldPosition[i] = Input.GetTouch(i).position;
                }
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved || Input.GetTouch(2).phase == TouchPhase.Moved || Input.GetTouch(3).phase == TouchPhase.Moved || Input.GetTouch(4).phase == TouchPhase.Moved) {
                float[] fingerDeltaY = new float[5];
                for (int i = 0; i < oldPosition.Length; i++) {
                    fingerDeltaY[i] = Input.GetTouch(i).position.y - oldPosition[i].y;
                }
                if (fingerDeltaY[0] < 0 && fingerDeltaY[1] < 0 && fingerDeltaY[2] < 0 && fingerDeltaY[3] < 0 && fingerDeltaY[4] < 0) {
                    BelviNia.Tools.TJConsole.Instance.OpenConsole();
                }
            }

        }
    }
}
