/*
 * Dictionary subclass whose Set adds or overwrites, and whose Get and Extract return the default
 * value instead of throwing when the key is missing.
 */
using System;
using System.Collections.Generic;

namespace Neon
{    //辞書クラスの拡張
    [Serializable]
    public class Dict<K, T> : Dictionary<K, T>
    {
        public Dict()
        {
        }
        public new void Set(K key, T value)
        {
            if (this.ContainsKey(key))
            {
                this[key] = value;
            }
            else
            {
                base.Add(key, value);
            }
        }
        /// <summary>
        /// A missing key returns default(T), such as 0 or null, so a stored default looks the same
        /// as an absent key. Extract tells the two apart.
        /// </summary>
        public new T Get(K key)
        {
            if (this.ContainsKey(key))
            {
                return this[key];
            }
            return default(T);
        }
        public bool Extract(K key, out T val)
        {
            if (this.ContainsKey(key))
            {
                val = this[key];
                return true;
            }
            val = default(T);
            return false;
        }
    }
};
