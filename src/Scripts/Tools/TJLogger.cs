// Tagged log lines for the SDK classes, and the debug console that a five-finger swipe opens.
using UnityEngine;

namespace BelviNia.Tools
{
    /// <summary>
    /// Each line is tagged with the runtime type name, so a subclass gets its own tag, as in
    /// "[TJSDK] Toast: hi".
    /// </summary>
    public class TJLogger
    {
        protected void TJLog(string msg)
        {
            Debug.Log("[" + GetType().Name + "] " + msg);
        }

        protected void TJLogError(string msg)
        {
            Debug.LogError("[" + GetType().Name + "] " + msg);
        }
    }

    /// <summary>
    /// The same helpers for MonoBehaviour subclasses, since a class can derive from only one of the
    /// two.
    /// </summary>
    public class TJMonoLogger : MonoBehaviour
    {
        protected void TJLog(string msg)
        {
            Debug.Log("[" + GetType().Name + "] " + msg);
        }

        protected void TJLogError(string msg)
        {
            Debug.LogError("[" + GetType().Name + "] " + msg);
        }
    }

    public class TJConsole : BelviNia.TJIOS.MonoSingleton<TJConsole>
    {
        private const string PrefKey = "TJConsoleOpen";

        /// <summary>
        /// isOpen lives only in this instance while the pref persists, so after a restart CheckOpen
        /// reports true even though isOpen starts false.
        /// </summary>
        private bool isOpen;

        public static bool CheckOpen()
        {
            // A missing key reads 0, so the console counts as closed until OpenConsole has stored
            // 1.
            return PlayerPrefs.GetInt(PrefKey) == 1;
        }

        public void OpenConsole()
        {
            if (isOpen)
            {
                return;
            }
            isOpen = true;
            PlayerPrefs.SetInt(PrefKey, 1);
            // The flag is written to storage at once rather than when the app quits.
            PlayerPrefs.Save();
            Debug.Log("[TJConsole] 调试台已打开");
        }
    }
}
