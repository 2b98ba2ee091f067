using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Adviser.NetStd.Library.Core.Attributes;

namespace Adviser.NetStd.Library.Utilities
{
    /// <summary>
    /// Map two objects
    /// </summary>
    public static class MapperUtility<From, To>
    {
        public static List<To> Map(List<From> fromList)
        {
            var listTo=new List<To>();

            if (fromList == null || !fromList.Any())
                return listTo;

            foreach (var f in fromList)
            {
                var to = Activator.CreateInstance<To>();
                Map(f, to);
                listTo.Add(to);
            }
            return listTo;
        }

        /// <summary>
        /// Map properties between objects
        /// </summary>
        public static void Map(From from, To to, List<string> ignoredProperties=null)
        {
            if (from == null || to == null)
                throw new ArgumentNullException("Please fill all parameters");

            List<PropertyInfo> fromProperties = typeof(From).GetProperties().ToList();
            List<PropertyInfo> toProperties = typeof(To).GetProperties().ToList();

            foreach (PropertyInfo modelProperty in fromProperties)
            {
                if (modelProperty.GetCustomAttribute(typeof(MapperIgnoreAttribute)) != null)
                    continue;

                if (ignoredProperties != null)
                    if (ignoredProperties.FirstOrDefault(p => p.ToLower() == modelProperty.Name.ToLower()) != null)
                        continue;

                PropertyInfo propertyInfo = toProperties.FirstOrDefault(c => c.Name.ToLower().Equals(modelProperty.Name.ToLower()));
                if (propertyInfo != null && propertyInfo.CanWrite)
                {
                    try
                    {
                        propertyInfo?.SetValue(to, modelProperty.GetValue(from));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

    }
}
