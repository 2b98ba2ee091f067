using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Adviser.NetStd.Library.Utilities
{
    /// <summary>
    /// Manage Enum
    /// </summary>
    public class EnumUtility
    {
        /// <summary>
        /// Return DescriptionAttribute as String or value to string of the enum 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string StringValueOf(System.Enum? value)
        {
            if (value == null)
                return string.Empty;
            
            var attributes = (DescriptionAttribute[])value?.GetType().GetField(value.ToString()!)?.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;

            return value.ToString();
        }

        /// <summary>
        /// Return custom attribute of the enumeration
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T? GetCustomAttribute<T>(System.Enum value) where T : Attribute
        {
            return ((T[])value.GetType().GetField(value.ToString()!)!.GetCustomAttributes(typeof(T), false)).ToList().FirstOrDefault();
        }


        /// <summary>
        /// Return DescriptionAttribute as String or value to string of the enum 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string DescriptionValueOf(System.Enum value)
        {
            return StringValueOf(value);
        }

        /// <summary>
        /// Return DisplayAttribute as String or value to string of the enum 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string DisplayNameValueOf(System.Enum value)
        {
            var attributes = (DisplayAttribute[])value.GetType().GetField(value.ToString())!.GetCustomAttributes(typeof(DisplayAttribute), false);

            if (attributes.Length > 0)
                return attributes[0].Name!;

            return value.ToString();
        }

        /// <summary>
        /// Return Enum from description
        /// </summary>
        /// <param name="value"></param>
        /// <param name="enumType"></param>
        /// <returns></returns>
        public static object EnumValueOf(string value, Type enumType)
        {
            foreach (var enumValue in System.Enum.GetNames(enumType))
            {
                var description = StringValueOf((System.Enum)System.Enum.Parse(enumType, enumValue));

                if (description.Equals(value))
                    return System.Enum.Parse(enumType, enumValue);
            }
            
            throw new ArgumentException("Pas de description pour cette énumération.");
        }

        /// <summary>
        /// Return Enum from description
        /// </summary>
        /// <param name="value"></param>
        /// <param name="enumType"></param>
        /// <param name="defaultValue"></param>
        public static object? TryEnumValueOf(string value, Type enumType, object? defaultValue = null)
        {
            try
            {
                return EnumValueOf(value, enumType);
            }
            catch
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Return DescriptionAttribute as String or value to string of the enum without exception
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string TryStringValueOf(System.Enum? value)
        {
            try
            {
                return StringValueOf(value);
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
