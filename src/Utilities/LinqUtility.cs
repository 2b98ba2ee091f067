/*
 * Reflection and LINQ helpers: a key-based distinct, lookups of properties by attribute or name,
 * and searches for types by name or by attribute across loaded assemblies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Adviser.NetStd.Library.Utilities
{
    public static class LinqUtility
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // Keys seen so far; HashSet.Add returns false for a repeat, so only the first element
            // per key is yielded, e.g. keys 1,2,1 yield the first two elements.
            var seenKeys = new HashSet<TKey>();

            foreach (TSource element in source)
                if (seenKeys.Add(keySelector(element)))
                    yield return element;
        }

        /// <summary>
        /// Return list of property which contains the attribute T
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static List<PropertyInfo>? GetPropertiesByAttribute<T>(object? obj) where T : Attribute
        {
            // A null object gives null, while an object without matches gives an empty list.
            if (obj == null)
                return null;

            var col = new List<PropertyInfo>();
            // GetProperties() without flags returns only public properties.
            foreach (var prop in obj.GetType().GetProperties())
                if (prop.GetCustomAttribute<T>() != null)
                    col.Add(prop);

            return col;
        }

        /// <summary>
        /// Return propertyinfo by name 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static PropertyInfo? GetPropertyByName(string name, object? obj)
        {
            if (string.IsNullOrEmpty(name) || obj == null)
                return null;

            // Includes non-public instance properties; the name match is case-sensitive.
            return obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// Return type by name from the assembly of T
        /// </summary>
        /// <param name="name"></param>
        /// <returns>The matching type</returns>
        [Obsolete]
        public static Type? GetInstanceOfCoreByName<T>(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            try
            {
                // Matching ignores case, so "order" finds a type named Order; First throws when
                // nothing matches, and the catch turns that into null.
                return Assembly
                    .GetAssembly(typeof(T))!
                    .GetTypes()
                    .First(t => t.Name.ToLower() == name.ToLower());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Return list of object with attribute attr
        /// </summary>
        /// <param name="attr"></param>
        /// <returns></returns>
        public static List<Type> GetAllObjectExtendsAttribute(Type attr)
        {
            if (attr == null)
                return null;

            var collection = new List<Type>();

            // Scans every assembly loaded in the current domain.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch
                {
                    // An assembly whose types cannot be loaded is skipped instead of ending the
                    // scan.
                    continue;
                }

                foreach (Type type in types)
                {
                    // Passing true also counts attributes inherited from base types.
                    if (type.GetCustomAttributes(attr, true).Length > 0)
                    {
                        collection.Add(type);
                    }
                }
            }

            return collection;
        }
    }
}
