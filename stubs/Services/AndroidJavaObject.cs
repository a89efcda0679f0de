// Stand-in for UnityEngine.AndroidJavaObject and the Android device's com.tjutil.Tools (not the real JNI bridge).
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            if (Application.platform != RuntimePlatform.Android || className != "com.tjutil.Tools")
            {
                throw new Exception("AndroidJavaObject: no Java class " + className + " here");
            }
        }

        public void Call(string method, params object[] args)
        {
            Answer(method, args);
        }

        public T Call<T>(string method, params object[] args)
        {
            return (T)Answer(method, args);
        }

        /// <summary>
        /// This stub answers a fixed set of method names itself and throws on any other name, while
        /// Unity's AndroidJavaObject calls the named Java method through JNI on any class.
        /// </summary>
        private object Answer(string method, object[] args)
        {
            switch (method)
            {
                case "getLanguage":
                    return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                case "showToast":
                    Debug.Log("[Toast] " + args[0]);
                    return null;
                case "quitGame":
                    Debug.Log("[Android] quitGame");
                    Application.Quit();
                    return null;
                case "restartApp":
                case "openApp":
                case "openUrl":
                case "copyString":
                    Debug.Log(("[Android] " + method + " " + string.Join(" ", args)).TrimEnd());
                    return null;
                default:
                    throw new Exception("AndroidJavaObject: no method " + method);
            }
        }
    }
}
