/*
 * Extends Assembly with a type listing that does not throw. When some types fail to load it logs
 * the failure and still returns the types that did load, so callers scanning many assemblies can
 * keep going.
 */
using Adviser.NetStd.Library.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Adviser.NetStd.Library.Extensions
{
    public static class AssemblyExtension
    {
        public static Type[] TryGetTypes(this Assembly assembly)
        {
            // Starts as an empty array, so an exception other than ReflectionTypeLoadException
            // yields zero types rather than null.
            var result = new List<Type>().ToArray();
            try
            {
                result = assembly.GetTypes();
            }
            catch (Exception ex)
            {
                Logger.Log($"IOC ERROR on Assembly : {assembly?.GetName()?.FullName}!");
                Logger.Log(ex.Message);
                Logger.Log(ex.StackTrace);
                Logger.Log(ex.Source);
                Logger.Log(ex.InnerException);
                Logger.Log("---------------------");
                // Types that could not be loaded appear as null entries in the exception's array,
                // so they are filtered out and only the loaded types come back.
                if (ex is ReflectionTypeLoadException loadException)
                    result = loadException.Types.Where(t => t != null).ToArray();
            }
            return result;
        }
    }
}
