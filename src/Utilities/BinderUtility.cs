/*
 * Converts values to a target type through the type's TypeConverter and writes them into
 * properties by reflection. The public methods never call the generic ConvertValue and
 * TestConvertValue directly: they close them over a runtime Type with MakeGenericMethod and invoke
 * them, so a caller holding only a Type or PropertyInfo still gets typed conversion. Bind converts
 * value-type properties and assigns other properties as given, while IsBindable and IsConvertable
 * only test whether a string would parse.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Adviser.NetStd.Library.Utilities
{
    public static class BinderUtility
    {
        /// <summary>
        /// Found by name and parameter list because ConvertValue has two overloads; this is the
        /// open generic one taking a culture, closed per call.
        /// </summary>
        private static readonly MethodInfo ConvertMethodWithCulture =
            typeof(BinderUtility).GetMethod("ConvertValue", new Type[] { typeof(object), typeof(CultureInfo) });

        private static readonly MethodInfo ConvertMethod =
            typeof(BinderUtility).GetMethod("ConvertValue", new Type[] { typeof(object) });

        /// <summary>
        /// A single TestConvertValue exists, so looking it up by name and flags alone is enough.
        /// </summary>
        private static readonly MethodInfo ConvertMethodTest =
            typeof(BinderUtility).GetMethod("TestConvertValue", BindingFlags.Static | BindingFlags.Public);

        /// <summary>
        /// convert a type
        /// </summary>
        public static object ConvertValueByType(Type type, object value)
        {
            // check parameters
            if (type == null)
            {
                throw new ArgumentException("Type NULL !");
            }
            // A null value is returned as null before any converter runs.
            if (value == null)
            {
                return null;
            }

            // convert value
            MethodInfo method = ConvertMethod.MakeGenericMethod(new Type[] { type });
            // Invokes ConvertValue<T>(object) closed over the requested type, so the value's
            // ToString() is parsed by that type's converter.
            return method.Invoke(null, new object[] { value });
        }
        /// <summary>
        /// bind one property
        /// </summary>
        /// <param name="info">property</param>
        /// <param name="obj">object</param>
        /// <param name="value">value</param>
        public static void Bind(PropertyInfo info, object obj, string value)
        {
            // The cast to object picks the object overload; without it this method would call
            // itself.
            Bind(info, obj, (object)value);
        }
        /// <summary>
        /// bind one property
        /// </summary>
        /// <param name="info">property</param>
        /// <param name="obj">object</param>
        /// <param name="value">value</param>
        public static void Bind(PropertyInfo info, object obj, string value, CultureInfo cultureInfo)
        {
            Bind(info, obj, (object)value, cultureInfo);
        }
        /// <summary>
        /// bind one property
        /// </summary>
        /// <param name="info">property</param>
        /// <param name="obj">object</param>
        /// <param name="value">value</param>
        public static void Bind(PropertyInfo info, object obj, object value)
        {
            // With no culture given, parsing follows the current thread culture, so "1,5" reads as
            // 1.5 under a French culture but not under an English one.
            Bind(info, obj, value, CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// bind one property
        /// </summary>
        /// <param name="info">property</param>
        /// <param name="obj">object</param>
        /// <param name="value">value</param>
        public static void Bind(PropertyInfo info, object obj, object value, CultureInfo cultureInfo)
        {
            // check parameters
            if (info == null)
            {
                throw new ArgumentException("PropertyInfo NULL !");
            }

            // Case of a specific type
            if (!info.PropertyType.IsValueType)
            {
                // Reference types, including string, are assigned unchanged, so the value must
                // already fit the property or SetValue throws.
                info.SetValue(obj, value);
                // Value types continue below, where the value's text is parsed with the given
                // culture, e.g. "42" becomes an int 42.
                return;
            }

            // Case of a value type
            info.SetValue(obj, ConvertMethodWithCulture.MakeGenericMethod(new Type[] { info.PropertyType })
                .Invoke(null, new object[] { value, cultureInfo }));
        }

        public static bool IsBindable(PropertyInfo info, object obj, string value)
        {
            // check parameters
            if (info == null)
            {
                throw new ArgumentException("PropertyInfo NULL !");
            }
            // Reports whether the string parses to the property's type, going through
            // TestConvertValue.
            return (bool)ConvertMethodTest.MakeGenericMethod(new Type[] { info.PropertyType }).Invoke(null, new object[] { value });
        }

        public static bool IsConvertable(Type type, string value)
        {
            // Same test as IsBindable, but for a Type rather than a property.
            return (bool)ConvertMethodTest.MakeGenericMethod(new Type[] { type }).Invoke(null, new object[] { value });
        }


        public static T ConvertValue<T>(object value)
        {
            System.ComponentModel.TypeConverter typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
            if (typeConverter != null)
            {
                // Conversion always goes through the value's text, so a non-string value must have
                // a ToString() the converter can read back.
                return (T)typeConverter.ConvertFromString(value != null ? value.ToString() : null);
            }
            return default(T);
        }

        public static T ConvertValue<T>(object value, CultureInfo cultureInfo)
        {
            System.ComponentModel.TypeConverter typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
            if (typeConverter != null)
            {
                // The culture decides number and date formats during parsing.
                return (T)typeConverter.ConvertFromString(null, cultureInfo, value != null ? value.ToString() : null);
            }
            return default(T);
        }

        public static bool TestConvertValue<T>(string value)
        {
            System.ComponentModel.TypeConverter typeConverter = null;

            try
            {
                typeConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
                if (typeConverter == null)
                {
                    return false;
                }

                // The converted result is discarded; only whether parsing throws matters.
                typeConverter.ConvertFromString(value);
                return true;
            }
            catch
            {
                // Any exception, including a format error, becomes false instead of reaching the
                // caller.
                return false;
            }
        }

    }
}
