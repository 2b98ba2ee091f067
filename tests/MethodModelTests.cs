/*
 * Tests of AdviserMethodModelFactory, which reads the Method, Param and Response attributes of a
 * type's methods into MethodModel entries. Api has one described method and one undescribed
 * method, and BrokenApi's Param names a parameter that does not exist.
 */
using System;
using Adviser.NetStd.Library.Core;
using Adviser.NetStd.Library.Factory;
using Xunit;

namespace Adviser.NetStd.Library.Tests
{
    public class MethodModelTests
    {
        class Api
        {
            [Method("Adds two numbers")]
            [Param("left", "First number")]
            [Param("RIGHT", "Second number")]
            [Response("The sum", typeof(DayOfWeek))]
            public int Add(int left, long right) => left + (int)right;

            public void Undescribed() { }
        }

        class BrokenApi
        {
            [Method("Names no parameter")]
            [Param("missing", "Not a parameter")]
            public void Call(int value) { }
        }

        [Fact]
        public void DescribesTheMethodsCarryingMethodAttribute()
        {
            var factory = new AdviserMethodModelFactory<Api>();

            var method = Assert.Single(factory.Find()).Value;
            Assert.Same(method, factory.Get("Add"));
            // A method without MethodAttribute is left out, so Get returns null.
            Assert.Null(factory.Get("Undescribed"));
            Assert.Equal("Adds two numbers", method.Description);
            Assert.Equal("The sum", method.ResponseDescription);
            Assert.Equal(new[] { typeof(DayOfWeek) }, method.EnumTypes);
            Assert.Equal(("left", "First number", typeof(int)), (method.Parameters[0].Name, method.Parameters[0].Description, method.Parameters[0].Type));
            Assert.Equal(("RIGHT", typeof(long), "right"), (method.Parameters[1].Name, method.Parameters[1].Type, method.Parameters[1].ParameterInfo.Name));
        }

        [Fact]
        public void ThrowsWhenAParamNamesNoParameter()
        {
            // The check runs in the constructor, so building the factory is enough to throw.
            Assert.Throws<ArgumentException>(() => new AdviserMethodModelFactory<BrokenApi>());
        }
    }
}
