using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Adviser.NetStd.Library.Utilities
{
    public class EnumUtility
    {
        /// <summary>
        /// Return value of Enum Member from Description attribute
        /// </summary>
        public static string StringValueOf(System.Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());
            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
                return attributes[0].Description;
            return value.ToString();
        }

        /// <summary>
        /// Return value of Enum Member from Description attribute
        /// </summary>
        public static string DescriptionValueOf(System.Enum value)
        {
            return StringValueOf(value);
        }

        /// <summary>
        /// Return value of Enum Member from display name attribute
        /// </summary>
        public static string DisplayNameValueOf(System.Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());
            var attributes = (DisplayAttribute[])fi.GetCustomAttributes(typeof(DisplayAttribute), 
                false);

            if (attributes.Length > 0)
                return attributes[0].Name;
            return value.ToString();
        }

        public static object EnumValueOf(string value, Type enumType) 
        { 
            var names = System.Enum.GetNames(enumType); 
            foreach (var name in names)
            {
                if (StringValueOf((System.Enum)System.Enum.Parse(enumType, name)).Equals(value))
                {
                    return System.Enum.Parse(enumType, name); 
                }
            }
            throw new ArgumentException("Pas de description pour cette énumération.");
        }

        public static object TryEnumValueOf(string value, Type enumType, object defaultValue = null)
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
        /// Try to return value of Enum Member from Description attribute
        /// </summary>
        public static string TryStringValueOf(System.Enum value)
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
