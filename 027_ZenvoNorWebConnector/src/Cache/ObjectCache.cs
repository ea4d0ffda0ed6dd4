using System;
using System.Collections.Generic;

namespace ZenvoNor.WebConnector
{
    /// <summary>
    /// Values by key, each loaded once by the loader given on first Get.
    /// </summary>
    internal class ObjectCache<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

        public TValue Get(TKey key, Func<TKey, TValue> loader)
        {
            TValue value;
            if (!values.TryGetValue(key, out value))
            {
                value = loader(key);
                values[key] = value;
            }
            return value;
        }

        public void Clear()
        {
            values.Clear();
        }
    }
}
