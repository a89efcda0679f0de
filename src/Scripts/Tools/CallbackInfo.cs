/*
 * Keeps named groups of callbacks in two tables, one for parameterless actions and one for actions
 * taking a single argument, keyed by any object with null mapped to the empty string. Add combines
 * a new delegate with whatever is stored under the key, while Set replaces it. Run invokes each
 * delegate in a group separately, so a throwing callback is logged and the rest still run.
 * Enumerating the object walks only the parameterless table.
 */
using System.Collections;
using UnityEngine;

namespace BelviNia.Tools
{
    /// <summary>
    /// 回调管理，可以有多个回调事件。可以在回调时统一删除
    /// </summary>
    public class CallbackInfo : IEnumerable
    {
        private Hashtable callbacks = new Hashtable();//没有参数回调
        private Hashtable paramCallbacks = new Hashtable();//带参数回调

        public IEnumerator GetEnumerator() => callbacks.GetEnumerator();

        public System.Action Get(object key)
        {
            if (key == null)
            {
                key = string.Empty;
            }

            return callbacks[key] as System.Action;
        }

        public void Set(object key, System.Action value)
        {
            callbacks[key ?? string.Empty] = value;
        }

        public void Add(object key, System.Action value)
        {
            // Adding a delegate to a null stored value yields just the new delegate, so the first
            // Add for a key behaves like Set.
            Set(key, Get(key) + value);
        }

        public void Run(object key)
        {
            var act = Get(key);
            if (act != null)
            {
                foreach (var callback in act.GetInvocationList())
                {
                    try
                    {
                        (callback as System.Action)();
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Get with <see cref="T"/>
        /// </summary>
        public System.Action<T> Get<T>(object key)
        {
            if (key == null)
            {
                key = string.Empty;
            }

            // All T share the one paramCallbacks table. A delegate stored under the same key for a
            // different T fails the cast and reads as null here, and a later Set or Add for this T
            // replaces it.
            return paramCallbacks[key] as System.Action<T>;
        }

        public void Set<T>(object key, System.Action<T> value)
        {
            paramCallbacks[key ?? string.Empty] = value;
        }

        public void Add<T>(object key, System.Action<T> value)
        {
            Set(key, Get<T>(key) + value);
        }

        public void Run<T>(object key, T t)
        {
            var act = Get<T>(key);
            if (act != null)
            {
                foreach (var callback in act.GetInvocationList())
                {
                    try
                    {
                        (callback as System.Action<T>)(t);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }
            }
        }
    }
}
