/*
 * Fills properties marked with DependencyAttribute by resolving their types from ContainerFactory.
 * LoadDependencyAttributes reaches ResolveDependence through reflection because the property type
 * is known only at runtime.
 */
using System.Linq;
using System.Reflection;
using Adviser.NetStd.Library.Ioc;
using Adviser.NetStd.Library.Core.Attributes;

namespace Adviser.NetStd.Library.Utilities
{
    /// <summary>
    /// IOC helpers
    /// </summary>
    public static class IocUtility
    {
        /// <summary>
        /// Recupere la class de l'interface T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>An instance of T</returns>
        public static T ResolveDependence<T>()
        {
            return ContainerFactory.Resolve<T>();
        }

        /// <summary>
        /// Load Dependency Attribute
        /// </summary>
        /// <param name="obj"></param>
        public static void LoadDependencyAttributes(object obj)
        {
            // Non-public instance properties are scanned too, so private injected members get
            // filled.
            foreach (PropertyInfo prop in obj.GetType().GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).ToList())
            {
                if (prop.GetCustomAttribute(typeof(DependencyAttribute)) is DependencyAttribute dependencyAttribute)
                {
                    // Only null properties are resolved, so a value set earlier is kept.
                    if (prop.GetValue(obj) == null)
                    {
                        // ResolveDependence is closed over the property type at runtime, since a
                        // generic argument cannot come from a PropertyInfo directly.
                        var method = typeof(IocUtility).GetMethod(nameof(ResolveDependence))!.MakeGenericMethod(prop.PropertyType);
                        prop.SetValue(obj, method.Invoke(null, null));
                    }
                }
            }
        }
    }
}
