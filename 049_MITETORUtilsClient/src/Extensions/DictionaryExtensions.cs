/*
 * Dictionary lookup that returns a fallback instead of throwing when the key is missing, with the
 * result typed as object.
 */
using System.Collections.Generic;

namespace MITETOR.Utils.Client.Extensions
{
    public static class DictionaryExtensions
    {
        public static object SafeValueForKey<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key, object fallback)
        {
            return (!dic.ContainsKey(key) ? fallback : dic[key]);
        }
    }
}
