/*
 * Dictionary helpers that replace exceptions on missing or duplicate keys with silent defaults: an
 * add that overwrites, a lookup that makes up a value, and a remove that ignores absent keys.
 */
using System;
using System.Collections.Generic;

namespace Adviser.NetStd.Library.Extensions
{
    public static class DictionaryExtension
    {
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
                return;
            }
            dictionary[key] = value;
        }

        /// <summary>
        /// A miss does not store anything; it builds a throwaway value. For example, with TValue
        /// List&lt;int&gt; a missing key returns a new empty list, with int it returns 0, and with
        /// string, which has no public parameterless constructor, it returns null.
        /// </summary>
        public static TValue TryGet<TKey, TValue>(this Dictionary<TKey, TValue> dictionnary, TKey key)
        {
            if(dictionnary.ContainsKey(key))
            {
                return dictionnary[key];
            }
            return typeof(TValue).IsValueType || typeof(TValue).GetConstructor(Type.EmptyTypes) != null
                ? (TValue)Activator.CreateInstance(typeof(TValue)) : default(TValue);
        }

        public static void TryRemove<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary.Remove(key);
            }
        }
    }
}
