/*
 * Copies property values from a From object to a To object by matching property names without
 * regard to case. The list overload creates a new To for each item and fills it through the
 * single-object Map. Properties marked MapperIgnore or named in ignoredProperties are skipped, and
 * values are assigned as they are, with no type conversion.
 */
using Adviser.NetStd.Library.Core;
using Adviser.NetStd.Library.Core.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Adviser.NetStd.Library.Utilities
{
    /// <summary>
    /// Map two objects
    /// </summary>
    public static class MapperUtility<From, To>
    {
        /// <summary>
        /// Map from one list model to another list model
        /// </summary>
        /// <typeparam name="From"></typeparam>
        /// <typeparam name="To"></typeparam>
        /// <param name="fromList"></param>
        /// <returns></returns>
        public static List<To> Map(List<From>? fromList)
        {
            var to = new List<To>();

            // A null or empty list yields an empty list, never null.
            if (fromList == null || !fromList.Any())
                return to;

            foreach (From from in fromList)
            {
                // To must have a public parameterless constructor, or CreateInstance throws.
                To newInstance = Activator.CreateInstance<To>();
                Map(from, newInstance);
                to.Add(newInstance);
            }

            return to;
        }

        /// <summary>
        /// Map from one model to another model
        /// </summary>
        /// <param name="from">From</param>
        /// <param name="to">To</param>
        /// <param name="ignoredProperties">List of property to ignore for the mapping</param>
        public static void Map(From from, To to, List<string>? ignoredProperties = null)
        {
            // Both objects are required; the exception names whichever is null.
            if (from == null || to == null)
                throw new ArgumentNullException(from == null ? nameof(from) : nameof(to), "Please fill all parameters");

            List<PropertyInfo> fromMembers = typeof(From).GetProperties().ToList();
            List<PropertyInfo> toMembers = typeof(To).GetProperties().ToList();

            foreach (var modelProperty in fromMembers)
            {
                if (modelProperty.GetCustomAttribute(typeof(MapperIgnoreAttribute)) != null)
                    continue;

                // Ignored names also match without regard to case.
                if (ignoredProperties != null && ignoredProperties.FirstOrDefault(p => p.ToLower() == modelProperty.Name.ToLower()) != null)
                    continue;

                // A From property "Name" fills a To property "name"; source properties with no
                // match are skipped.
                var property = toMembers.FirstOrDefault(c => c.Name.ToLower().Equals(modelProperty.Name.ToLower()));
                // Read-only target properties are left untouched.
                if (property != null && property.CanWrite)
                {
                    try
                    {
                        // The value is assigned without conversion, so a type mismatch throws
                        // here.
                        property?.SetValue(to, modelProperty.GetValue(from));
                    }
                    catch (Exception ex)
                    {
                        // The error is logged, then rethrown so the caller still sees the failure.
                        Logger.Log(ex);
                        throw;
                    }
                }
            }
        }
    }
}
