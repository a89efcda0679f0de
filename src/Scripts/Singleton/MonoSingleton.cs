/*
 * Keeps one static instance per component type T, found in the scene or created on a persistent
 * GameObject when first requested. In Awake the newest object wins: if a different GameObject
 * already holds the instance, that older GameObject is destroyed and this one's T takes over.
 * OnDestroy clears the reference only when the destroyed object is the current holder, so
 * destroying a replaced copy does not unset the new one.
 */
using UnityEngine;
namespace BelviNia.TJIOS
{
    public class MonoSingleton<T> : MonoBehaviour where T : Component
    {

        private static T instance;

        protected void Awake()
        {
            if (instance != null && instance.gameObject != this.gameObject)
            {
                Destroy(instance.gameObject);
                instance = this.GetComponent<T>();
            }
            else if (instance == null)
            {
                instance = this.GetComponent<T>();
            }
        }

        /// <summary>
        /// Destroys the holder's whole GameObject, not just the component, and clears the reference
        /// even when none was set.
        /// </summary>
        public static void DestroyInstance()
        {
            if (instance != null)
            {
                Destroy(instance.gameObject);
            }
            instance = null;
        }

        /// <summary>
        /// 当前单例对象
        /// </summary>
        /// <value>The instance.</value>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(T)) as T;
                    if (instance == null)
                    {
                        GameObject obj = new GameObject(typeof(T).Name);
                        instance = obj.AddComponent<T>();
                        DontDestroyOnLoad(obj);
                    }
                }
                return instance;
            }
        }

        public void Setup()
        {

        }

        public static bool IsValidate
        {
            get { return instance != null; }
        }

        protected void OnDestroy()
        {
            if (instance != null && instance.gameObject == this.gameObject)
            {
                instance = null;
            }
        }
    }
}
