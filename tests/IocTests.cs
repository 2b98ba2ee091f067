/*
 * Tests of ContainerFactory, which registers InitDependency interfaces with an implementation,
 * resolves them as singletons and fills Dependency properties. The factory's state is static, and
 * xUnit builds a new instance for each test. The constructor therefore resets the collection, the
 * provider and both ignore lists before every test. IUnimplemented is ignored by default, and only
 * the throwing test clears that.
 */
using System;
using System.IO;
using System.Reflection;
using Adviser.NetStd.Library.Core.Attributes;
using Adviser.NetStd.Library.Extensions;
using Adviser.NetStd.Library.Ioc;
using Adviser.NetStd.Library.Utilities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Adviser.NetStd.Library.Tests
{
    [InitDependency]
    public interface IClock { }

    public class FixedClock : IClock { }

    [InitDependency]
    public interface IReport
    {
        IClock Clock { get; }
    }

    public class Report : IReport
    {
        [Dependency]
        public IClock Clock { get; set; }
    }

    /// <summary>
    /// No class implements it, so registering without ignoring it makes RegisterAllTypes throw
    /// ArgumentException.
    /// </summary>
    [InitDependency]
    public interface IUnimplemented { }

    public class Plain { }

    [Collection("Static state")]
    public class IocTests
    {
        public IocTests()
        {
            ContainerFactory.SetCollection(new ServiceCollection());
            ContainerFactory.SetProvider(null);
            ContainerFactory.SetIgnoredAssemblies();
            ContainerFactory.SetIgnoredTypes(nameof(IUnimplemented));
        }

        [Fact]
        public void RegistersAndResolvesSingletonsWithTheirDependencies()
        {
            ContainerFactory.RegisterAllTypes();

            var report = ContainerFactory.Resolve<IReport>();
            Assert.IsType<Report>(report);
            Assert.IsType<FixedClock>(report.Clock);
            // The generic, Type-based and IocUtility paths all return the same instance, which
            // shows the registration is a singleton.
            Assert.Same(report, ContainerFactory.Resolve(typeof(IReport)));
            Assert.Same(report, IocUtility.ResolveDependence<IReport>());
        }

        [Fact]
        public void ThrowsWhenAnInitDependencyHasNoImplementation()
        {
            ContainerFactory.SetIgnoredTypes();
            Assert.Throws<ArgumentException>(() => ContainerFactory.RegisterAllTypes());
        }

        [Fact]
        public void SkipsIgnoredAssembliesAndCreatesWhatIsNotRegistered()
        {
            ContainerFactory.SetIgnoredTypes();
            // Ignoring this test assembly leaves IReport unregistered, yet Resolve still builds
            // Plain, which was never registered.
            ContainerFactory.SetIgnoredAssemblies(typeof(IocTests).Assembly.GetName().Name);
            ContainerFactory.RegisterAllTypes();

            Assert.NotNull(ContainerFactory.Resolve<Plain>());
            Assert.Null(ContainerFactory.Provider.GetService<IReport>());
        }

        [Fact]
        public void ResolvesFromTheCallersContainer()
        {
            var services = new ServiceCollection();
            var clock = new FixedClock();
            services.AddSingleton<IClock>(clock);
            ContainerFactory.SetCollection(services);
            // With a collection and provider supplied by the caller, Resolve returns the instance
            // the caller registered.
            ContainerFactory.SetProvider(services.BuildServiceProvider());

            Assert.Same(clock, ContainerFactory.Resolve<IClock>());
        }

        [Fact]
        public void TryGetTypesLogsABrokenAssemblyAndGivesNone()
        {
            var previous = Console.Out;
            var output = new StringWriter();
            // The logger writes to the console, so output is captured here and the original writer
            // is restored in finally.
            Console.SetOut(output);
            try
            {
                Assert.Empty(new BrokenAssembly().TryGetTypes());
            }
            finally
            {
                Console.SetOut(previous);
            }
            Assert.Contains("IOC ERROR on Assembly : Broken", output.ToString());
            Assert.Contains("inner cause", output.ToString());
        }

        /// <summary>
        /// GetTypes throws with an inner exception, so the test can check that TryGetTypes logs the
        /// assembly name and the inner message and returns no types.
        /// </summary>
        class BrokenAssembly : Assembly
        {
            public override AssemblyName GetName() => new AssemblyName("Broken");

            public override Type[] GetTypes() => throw new InvalidOperationException("outer", new Exception("inner cause"));
        }
    }
}
