/*
 * Exposes one lazily created C# wrapper and, on first use, a Java object of class
 * com.tjutil.Tools. Each request is logged through the inherited TJLog and then forwarded to a
 * Java method by name. If constructing the Java object fails, the field stays null, and the next
 * access tries again.
 */
using UnityEngine;
using BelviNia.Tools;

namespace BelviNia.TJAndroid.Tools {
    public class TJTools : TJLogger {

        private static TJTools instance;

        public static TJTools Instance {
            get {
                if ( instance == null ) {
                    instance = new TJTools ();
                }
                return instance;
            }
        }
    
    	private AndroidJavaObject _jo;
    
    	/// <summary>
    	/// The lookup retries construction on every access while the Java object is null, because a
    	/// failed attempt stores null rather than a marker.
    	/// </summary>
    	AndroidJavaObject jo {
    		get{ 
    			if ( _jo == null ) {
    				try{
    					_jo = new AndroidJavaObject("com.tjutil.Tools");
    				}catch{
    					_jo = null;
    				}
    			}
    			return _jo; 
    		}
    	}

    	/// <summary>
    	/// 获取手机使用的语言
    	/// zh代表中文
    	/// en为英文等
    	/// </summary>
    	/// <returns>The language.</returns>
    	public string GetLanguage() {
    		string language = jo.Call<string>("getLanguage");
    		TJLog("获取语言：" + language);
    		return language;
    	}

    	/// <summary>
    	/// 退出当前应用
    	/// </summary>
    	public void QuitGame() {
    		TJLog("退出游戏");
    		// Falls back to Unity's own quit when the Java helper could not be created.
    		if (jo != null) {
    			jo.Call("quitGame");
    		} else {
    			Application.Quit();
    		}
    	}

    	/// <summary>
    	/// 打开其他应用
    	/// </summary>
    	/// <param name="packageName">Package name.</param>
    	public void OpenApp(string packageName){
    		TJLog("打开应用");
    		jo.Call("openApp",packageName);
    	}

    	/// <summary>
    	/// Passes the activity name as a second argument, so the Java openApp overload is chosen
    	/// from the two-string signature instead of the one-string one.
    	/// </summary>
    	public void OpenApp(string packageName,string activityName){
    		TJLog("打开应用");
    		jo.Call("openApp",packageName,activityName);
    	}

    	/// <summary>
    	/// 重启游戏
    	/// </summary>
    	public void RestartApp() {
    		TJLog("重启应用");
    		jo.Call("restartApp");
    	}

    	/// <summary>
    	/// 复制文字
    	/// </summary>
    	public void CopyString(string copy) {
    		TJLog("拷贝文字");
            jo.Call("copyString", copy);
    	}

    	/// <summary>
    	/// 打开一个链接
    	/// </summary>
    	/// <param name="url">URL.</param>
    	public void OpenUrl(string url) {
    		TJLog("打开链接");
    		jo.Call("openUrl",url);
    	}

    	/// <summary>
    	/// 提示消息
    	/// </summary>
    	public void ShowToast(string msg) {
    		TJLog("提示消息");
    		jo.Call("showToast",msg);
    	}

    }
}
