/*
 * Holds one static Microsoft DI service collection and the provider built from it.
 * RegisterAllTypes scans the loaded assemblies, minus ignored ones, and for each type marked with
 * InitDependencyAttribute registers the first concrete implementation it finds as a singleton.
 * Resolve asks the provider, or falls back to plain construction. The provider is built once on
 * first access and cached, so ignore lists and registration must be done before anything reads
 * Provider or calls Resolve.
 */
using Adviser.NetStd.Library.Core.Attributes;
using Adviser.NetStd.Library.Extensions;
using Adviser.NetStd.Library.Utilities;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Adviser.NetStd.Library.Ioc
{
    public class ContainerFactory
    {
        public const string DllExtension = "*.dll";
        private static ServiceCollection container = null;
        private static ServiceProvider provider = null;

        internal static List<string> IgnoredAssemblies { get; set; } = new List<string>();
        internal static List<string> IgnoredTypes { get; set; } = new List<string>();

        /// <summary>
        /// Created lazily, and again after SetCollection receives something that is not a
        /// ServiceCollection, since the cast then stores null.
        /// </summary>
        private static ServiceCollection Container
        {
            get
            {
                if (container == null)
                {
                    container = new ServiceCollection();
                }
                return container;
            }
        }
        public static ServiceProvider Provider
        {
            get
            {
                if (provider == null)
                {
                    // Built once from the registrations present at that moment; later additions to
                    // the collection are not seen by this cached provider.
                    provider = Container.BuildServiceProvider();
                }
                return provider;
            }
        }

        private static void RegisterType(Type type)
        {
            // The attribute is searched with inheritance.
            var attributes = type.GetCustomAttributes(typeof(InitDependencyAttribute), true);
            if (attributes.Length > 0)
            {
                // Takes the first non-interface type assignable to the marked type across all
                // non-ignored loaded assemblies, so the result depends on assembly and type order.
                // A marked class can match itself, since a type is assignable from itself.
                var impl = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a=> !IsIgnoredAssembly(a))
                    .SelectMany(s => s.TryGetTypes())
                    .FirstOrDefault(p => type.IsAssignableFrom(p) && !p.IsInterface);
                if(impl == null)
                {
                    throw new ArgumentException($"{type.Name} not find it's implementation");
                }
                Container.AddSingleton(type, impl);

            }
        }

        public static void SetCollection(IServiceCollection collection)
        {
            container = collection as ServiceCollection;
        }

        public static void SetProvider(IServiceProvider serviceProvider)
        {
            provider = serviceProvider as ServiceProvider;
        }

        public static T Resolve<T>()
        {
            var result = Provider.GetService<T>();
            if (result == null)
            {
                // Unregistered types are created with their parameterless constructor and do not
                // go through IocUtility.LoadDependencyAttributes.
                return System.Activator.CreateInstance<T>();
            }
            IocUtility.LoadDependencyAttributes(result);
            return result;
        }

        public static object Resolve(Type type)
        {
            // An empty type array selects the parameterless generic Resolve<T>, so this overload
            // simply forwards to it with the runtime type.
            MethodInfo method = typeof(ContainerFactory).GetMethod("Resolve", new Type[] { });
            MethodInfo generic = method.MakeGenericMethod(type);
            return generic.Invoke(null, null);
        }

        public static void RegisterAllTypes()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                if (IsIgnoredAssembly(assembly)) continue;
                var types = assembly.TryGetTypes();
                foreach (var type in types)
                {
                    if (IsIgnoredType(type)) continue;
                    RegisterType(type);
                }
            }
        }

        public static void SetIgnoredAssemblies(params string[] ignoredAssemblies)
        {
            // Names are stored in lower case and compared with lower-cased short names, so
            // matching ignores case. Passing null resets the list to empty.
            IgnoredAssemblies = ignoredAssemblies?.Select(i => i.ToLower()).ToList();
            if (IgnoredAssemblies == null)
            {
                IgnoredAssemblies = new List<string>();
            }
        }

        public static void SetIgnoredTypes(params string[] ignoredTypes)
        {
            IgnoredTypes = ignoredTypes?.Select(i => i.ToLower()).ToList();
            if (IgnoredTypes == null)
            {
                IgnoredTypes = new List<string>();
            }
        }

        private static bool IsIgnoredAssembly(Assembly assembly)
        {
            if (assembly == null) return true;
            var name = assembly.GetName().Name?.ToLower() ?? string.Empty;
            return IgnoredAssemblies.Contains(name);
        }

        private static bool IsIgnoredType(Type type)
        {
            if (type == null) return true;
            // Matches on the simple type name without namespace, so ignoring "Logger" skips every
            // type called Logger in any namespace.
            var name = type.Name.ToLower() ?? string.Empty;
            return IgnoredTypes.Contains(name);
        }
    }
}
