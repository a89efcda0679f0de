// Named key-value store kept in PlayerPrefs (keys prefixed by the store name).
using UnityEngine;

namespace HyperCasual.Storages
{
    /// <summary>
    /// A store only prefixes keys with its name and a dot: store "save" with key "coins" uses the
    /// PlayerPrefs key "save.coins", and two stores with the same name share their keys.
    /// </summary>
    public class KeyValueStore
    {
        private string name;

        public static KeyValueStore Get(string name)
        {
            return new KeyValueStore { name = name };
        }

        public T Get<T>(string key)
        {
            key = name + "." + key;
            // T must be int or string, because every other type is read as a string and then cast;
            // a missing int key reads 0.
            return (T)(typeof(T) == typeof(int) ? (object)PlayerPrefs.GetInt(key) : PlayerPrefs.GetString(key, null));
        }

        public void Set<T>(string key, T value)
        {
            key = name + "." + key;
            if (value is int i)
            {
                PlayerPrefs.SetInt(key, i);
            }
            else
            {
                PlayerPrefs.SetString(key, value as string);
            }
        }
    }
}
