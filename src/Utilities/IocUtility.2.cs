using Adviser.NetStd.Library.Core.Attributes;
using Adviser.NetStd.Library.Ioc;
using System;
using System.Linq;
using System.Reflection;

namespace Adviser.NetStd.Library.Utilities
{
    public static class IocUtility
    {
        public static T ResolveDependence<T>()
        {
            return ContainerFactory.Resolve<T>();
        }

        public static void LoadDependencyAttributes(object obj)
        {
            Type type = obj.GetType();
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).ToList();
            foreach (PropertyInfo pInfo in properties)
            {
                var constructorAttribute = pInfo.GetCustomAttribute(typeof(DependencyAttribute)) as DependencyAttribute;
                if (constructorAttribute == null || pInfo.GetValue(obj) != null) continue;
                MethodInfo method = typeof(IocUtility).GetMethod("ResolveDependence");
                MethodInfo generic = method.MakeGenericMethod(pInfo.PropertyType);
                pInfo.SetValue(obj, generic.Invoke(null, null));
            }
        }
    }
}
