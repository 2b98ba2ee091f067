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
             HashSet<TKey> seenKeys = new HashSet<TKey>();

            foreach (TSource element in source)
                if (seenKeys.Add(keySelector(element)))
                          yield return element;
        }
   
        public static List<PropertyInfo> GetPropertiesByAttribute<T>(object obj) where T : Attribute
        {
            if (obj == null)
                return null;

            var properties = new List<PropertyInfo>();
            foreach (var pInfo in obj.GetType().GetProperties())
            {
                var attr = pInfo.GetCustomAttribute<T>();
                if (attr == null)
                    continue;

                properties.Add(pInfo);
            }
            return properties;
        }

        public static PropertyInfo GetPropertyByName(string name, object obj)
        {
            if (string.IsNullOrEmpty(name) || obj == null)
                return null;

            var properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            var prop=properties.FirstOrDefault(p => p.Name == name);
            return prop;
        }

        /// <summary>
        /// Return type of object by name (class name)
        /// </summary>
        [Obsolete]
        public static Type GetInstanceOfCoreByName<T>(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            try
            {
                var assembly = Assembly.GetAssembly(typeof(T));
                var type = assembly.GetTypes().First(t => t.Name.ToLower() == name.ToLower());
                return type;
            }
            catch { }

            return null;
        }

        public static List<Type> GetAllObjectExtendsAttribute(Type attr)
        {
            if (attr == null)
                return null;

            var objectList = new List<Type>();

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asmbl in assemblies)
            {
                Type[] types;
                try
                {
                    types = asmbl.GetTypes();
                }
                catch
                {
                    continue;
                }
                foreach (Type type in types)
                {
                    bool hasRightTypeAttribute = type.GetCustomAttributes(attr, true).Length > 0;
                    if (hasRightTypeAttribute)
                        objectList.Add(type);
                }
            }
            return objectList;
        }

    }
}
