/*
 * List subclass whose index access grows the list on write, reads default past the end, and can
 * wrap around.
 */
using System;
using System.Collections.Generic;

namespace Neon
{    //リストクラスの拡張
    [Serializable]
    public class ListE<T> : List<T>
    {
        public ListE()
        {
        }
        /// <summary>
        /// Pads with default(T) until index n exists. For example, Set(4, x) on a two-item list
        /// adds three defaults, then stores x at 4. A negative n skips the loop and the indexer
        /// throws.
        /// </summary>
        public void Set(int n, T data)
        {
            int p = 0;
            while (Count <= n)
            {
                Add(default(T));
                p++;
            }
            this[n] = data;
        }
        public T Get(int n)
        {
            if (n < Count)
                return this[n];
            return default(T);
        }
        public T Repeat(int n)
        {
            // The index is taken modulo Count, so Repeat(5) on three items gives item 2. An empty
            // list makes the modulo divide by zero.
            return this[n % Count];
        }
        public delegate void fuED(int n, ref T a);
        /// <summary>
        /// Each element is copied out, passed by ref to fn with its index, and written back, so fn
        /// can replace elements even when T is a value type.
        /// </summary>
        public void Edit(fuED fn)
        {
            for (int n = 0; n < Count; n++)
            {
                T t = this[n];
                fn(n, ref t);
                this[n] = t;
            }
        }
    }
}
