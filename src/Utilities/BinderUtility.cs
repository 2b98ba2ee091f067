using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Adviser.NetStd.Library.Utilities
{
    public static class BinderUtility
    {
        private static readonly MethodInfo ConvertMethodWithCulture = typeof(BinderUtility).GetMethod("ConvertValue", new[] { typeof(object), typeof(CultureInfo) });
        private static readonly MethodInfo ConvertMethod = typeof(BinderUtility).GetMethod("ConvertValue", new[] { typeof(object) });
        private static readonly MethodInfo ConvertMethodTest = typeof(BinderUtility).GetMethod("TestConvertValue", BindingFlags.Public | BindingFlags.Static);

        public static object ConvertValueByType(Type type, object value)
        {
            if (type == null)
                throw new ArgumentException("Type NULL !");

            if (value == null)
                return null;

            MethodInfo method = ConvertMethod.MakeGenericMethod(type);
            return (object?)method.Invoke(null, new[] { value });
        }

        public static void Bind(PropertyInfo info, object obj, string value)
        {
            Bind(info, obj, (object)value);
        }

        public static void Bind(PropertyInfo info, object obj, string value, CultureInfo cultureInfo)
        {
            Bind(info, obj, (object)value, cultureInfo);
        }

        public static void Bind(PropertyInfo info, object obj, object value)
        {
            Bind(info, obj, value, CultureInfo.CurrentCulture);
        }

        public static void Bind(PropertyInfo info, object obj, object value, CultureInfo cultureInfo)
        {
            if (info == null)
                throw new ArgumentException("PropertyInfo NULL !");

            if (info.PropertyType.IsValueType == false)
                info.SetValue(obj, value);
            else
            {
                MethodInfo method = ConvertMethodWithCulture.MakeGenericMethod(info.PropertyType);
                info.SetValue(obj, method.Invoke(null, new[] { value, cultureInfo }));
            }
        }

        public static bool IsBindable(PropertyInfo info, object obj, string value)
        {
            if (info == null)
                throw new ArgumentException("PropertyInfo NULL !");

            MethodInfo method = ConvertMethodTest.MakeGenericMethod(info.PropertyType);
            return (bool)(method.Invoke(null, new[] { value }) ?? false);
        }

        public static bool IsConvertable(Type type, string value)
        {
            MethodInfo method = ConvertMethodTest.MakeGenericMethod(type);
            return (bool)(method.Invoke(null, new[] { value }) ?? false);
        }

        public static T ConvertValue<T>(object value)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

            if (converter != null)
                return (T)converter.ConvertFromString(value?.ToString());

            return default(T);
        }

        public static T ConvertValue<T>(object value, CultureInfo cultureInfo)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));

            if (converter != null)
                return (T)converter.ConvertFromString(null, cultureInfo, value?.ToString());

            return default(T);
        }

        public static bool TestConvertValue<T>(string value)
        {
            try
            {
                return TypeDescriptor.GetConverter(typeof(T)) != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
