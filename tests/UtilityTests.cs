/*
 * Tests of the static helpers: BinderUtility conversion and binding, CryptingUtility,
 * DateTimeUtility, EnumUtility, LinqUtility reflection lookups, MapperUtility copying and the
 * dictionary extensions. Item, Copy and Refusing are the binding and mapping targets. Color
 * carries both Description and Display attributes so the enum readers can be told apart. Culture
 * and time zone are changed only inside try/finally blocks that restore them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Adviser.NetStd.Library.Core.Attributes;
using Adviser.NetStd.Library.Extensions;
using Adviser.NetStd.Library.Utilities;
using Xunit;

namespace Adviser.NetStd.Library.Tests
{
    public class UtilityTests
    {
        class Item
        {
            public int Count { get; set; }
            public decimal Price { get; set; }
            [Description("shown")]
            public string Name { get; set; }
            [MapperIgnore]
            public string Secret { get; set; }
            public string Note { get; set; }
            /// <summary>
            /// Private, to show that GetPropertyByName also finds non-public properties.
            /// </summary>
            string Hidden { get; set; }
        }

        class Copy
        {
            /// <summary>
            /// Differs from Item.Count only by case, and the mapping test shows it is still filled.
            /// </summary>
            public int COUNT { get; set; }
            public string Name { get; set; }
            public string Secret { get; set; }
            public string Note { get; set; }
        }

        class Refusing
        {
            /// <summary>
            /// The setter throws, so mapping Count into this class surfaces as
            /// TargetInvocationException.
            /// </summary>
            public int Count { get => 0; set => throw new InvalidOperationException(); }
        }

        enum Color
        {
            [Description("Bright red")]
            [Display(Name = "Red colour")]
            Red,
            Green
        }

        static PropertyInfo Property(string name) => typeof(Item).GetProperty(name);

        [Fact]
        public void BindsStringsAndObjectsWithTheGivenOrCurrentCulture()
        {
            var item = new Item();
            BinderUtility.Bind(Property("Name"), item, "pen");
            // A boxed long bound to an int property is converted, not rejected.
            BinderUtility.Bind(Property("Count"), item, (object)7L);
            BinderUtility.Bind(Property("Price"), item, "1.5", CultureInfo.InvariantCulture);
            Assert.Equal(("pen", 7, 1.5m), (item.Name, item.Count, item.Price));

            var current = CultureInfo.CurrentCulture;
            // French culture uses a comma as decimal separator, so "2,5" binds as 2.5 when no
            // culture is passed, showing the current culture is the default.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                BinderUtility.Bind(Property("Price"), item, "2,5");
            }
            finally
            {
                CultureInfo.CurrentCulture = current;
            }
            Assert.Equal(2.5m, item.Price);
        }

        [Fact]
        public void ConvertsValuesByType()
        {
            Assert.Equal(5, BinderUtility.ConvertValue<int>("5"));
            Assert.Equal(6, BinderUtility.ConvertValueByType(typeof(int), "6"));
            // A null value converts to null, not to 0.
            Assert.Null(BinderUtility.ConvertValueByType(typeof(int), null));
            Assert.True(BinderUtility.IsBindable(Property("Count"), new Item(), "1"));
            Assert.True(BinderUtility.IsConvertable(typeof(DateTime), "2026-12-18"));
            Assert.True(BinderUtility.TestConvertValue<decimal>("1"));
            Assert.False(BinderUtility.IsBindable(Property("Count"), new Item(), "abc"));
            Assert.False(BinderUtility.IsConvertable(typeof(int), "abc"));
            // A null type or a null property is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => BinderUtility.ConvertValueByType(null, "1"));
            Assert.Throws<ArgumentException>(() => BinderUtility.Bind(null, new Item(), "1"));
        }

        [Fact]
        public void CryptsBackAndForthAndGivesEmptyForEmptyInput()
        {
            var cipher = CryptingUtility.Encrypt("Texte secret é", "key");
            Assert.NotEqual("Texte secret é", cipher);
            Assert.Equal("Texte secret é", CryptingUtility.Decrypt(cipher, "key"));
            // An empty key or empty input gives an empty string instead of throwing.
            Assert.Equal(string.Empty, CryptingUtility.Encrypt("text", ""));
            Assert.Equal(string.Empty, CryptingUtility.Decrypt("", "key"));
        }

        [Fact]
        public void ComputesDates()
        {
            var wednesday = new DateTime(2026, 12, 16);
            // 86400 seconds is exactly one day after the Unix epoch, and the result is UTC.
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), DateTimeUtility.FromUnixTime(86400));
            Assert.Equal(86400, DateTimeUtility.ToUnixTime(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc)));
            var zone = Environment.GetEnvironmentVariable("TZ");
            // Etc/GMT-2 means UTC+2, because these zone names invert the sign. Local midnight one
            // day after the epoch is therefore 86400 − 7200 = 79200 seconds. ClearCachedData makes
            // TimeZoneInfo read TZ again.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT-2");
            TimeZoneInfo.ClearCachedData();
            try
            {
                Assert.Equal(79200, DateTimeUtility.ToUnixTime(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Local)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
            // From a Wednesday, the previous Monday is two days back. The same weekday returns the
            // date itself. The previous Friday is five days back and the next Friday two days
            // ahead.
            Assert.Equal(new DateTime(2026, 12, 14), DateTimeUtility.GetPreviousMonday(wednesday));
            Assert.Equal(wednesday, DateTimeUtility.GetPreviousDayOfWeek(wednesday, DayOfWeek.Wednesday));
            Assert.Equal(new DateTime(2026, 12, 11), DateTimeUtility.GetPreviousDayOfWeek(wednesday, DayOfWeek.Friday));
            Assert.Equal(new DateTime(2026, 12, 18), DateTimeUtility.GetNextDayOfWeek(wednesday, DayOfWeek.Friday));
            Assert.Equal(new DateTime(2024, 2, 1), DateTimeUtility.FirstDayOfMonth(new DateTime(2024, 2, 17)));
            // February of a leap year ends on day 29.
            Assert.Equal(new DateTime(2024, 2, 29), DateTimeUtility.LastDayOfMonth(new DateTime(2024, 2, 17)));
            // Without a culture the French name is returned; the overload that takes a culture
            // follows that culture.
            Assert.Equal("lundi", DateTimeUtility.GetFriendlyDayOfWeekName(DayOfWeek.Monday));
            Assert.Equal("Monday", DateTimeUtility.GetFriendlyDayOfWeekName(new CultureInfo("en-US"), DayOfWeek.Monday));
        }

        [Fact]
        public void ReadsEnumDescriptionsAndDisplayNames()
        {
            Assert.Equal("Bright red", EnumUtility.DescriptionValueOf(Color.Red));
            Assert.Equal("Green", EnumUtility.StringValueOf(Color.Green));
            Assert.Equal(string.Empty, EnumUtility.StringValueOf(null));
            // StringValueOf gives the member name for Green, which has no Description, and
            // TryStringValueOf gives Red's Description.
            Assert.Equal("Bright red", EnumUtility.TryStringValueOf(Color.Red));
            Assert.Equal("Red colour", EnumUtility.DisplayNameValueOf(Color.Red));
            // Without a Display attribute the member name is returned.
            Assert.Equal("Green", EnumUtility.DisplayNameValueOf(Color.Green));
            Assert.Equal("Red colour", EnumUtility.GetCustomAttribute<DisplayAttribute>(Color.Red).Name);
            Assert.Null(EnumUtility.GetCustomAttribute<DisplayAttribute>(Color.Green));
            // Parsing matches the Description text, not the member name.
            Assert.Equal(Color.Red, EnumUtility.EnumValueOf("Bright red", typeof(Color)));
        }

        [Fact]
        public void AnUnknownEnumDescriptionThrowsOrGivesTheDefault()
        {
            Assert.Throws<ArgumentException>(() => EnumUtility.EnumValueOf("Blue", typeof(Color)));
            Assert.Equal(Color.Green, EnumUtility.TryEnumValueOf("Blue", typeof(Color), Color.Green));
        }

        [Fact]
        public void FindsPropertiesAndTypesByReflection()
        {
            var items = new[] { new Item { Count = 1, Name = "a" }, new Item { Count = 1, Name = "b" }, new Item { Count = 2 } };
            // DistinctBy keeps the first item for each key, so of the two items with Count 1 only
            // "a" remains.
            Assert.Equal(new[] { "a", null }, LinqUtility.DistinctBy(items, i => i.Count).Select(i => i.Name));
            Assert.Equal(new[] { "Name" }, LinqUtility.GetPropertiesByAttribute<DescriptionAttribute>(new Item()).Select(p => p.Name));
            // A null instance yields null, not an empty sequence.
            Assert.Null(LinqUtility.GetPropertiesByAttribute<DescriptionAttribute>(null));
            Assert.Equal("Hidden", LinqUtility.GetPropertyByName("Hidden", new Item()).Name);
            Assert.Null(LinqUtility.GetPropertyByName("Missing", new Item()));
            // The name is matched ignoring case and a Type is returned; an unknown name gives
            // null.
            Assert.Equal(typeof(UtilityTests), LinqUtility.GetInstanceOfCoreByName<Item>("utilitytests"));
            Assert.Null(LinqUtility.GetInstanceOfCoreByName<Item>("NoSuchType"));
            Assert.Contains(typeof(IClock), LinqUtility.GetAllObjectExtendsAttribute(typeof(InitDependencyAttribute)));
        }

        [Fact]
        public void MapsSameNamedPropertiesExceptIgnoredOnes()
        {
            var from = new Item { Count = 3, Name = "pen", Secret = "s", Note = "n" };
            var to = new Copy();
            // "NOTE" excludes Note regardless of case, and MapperIgnore excludes Secret, so both
            // stay null.
            MapperUtility<Item, Copy>.Map(from, to, new List<string> { "NOTE" });
            Assert.Equal((3, "pen", null, null), (to.COUNT, to.Name, to.Secret, to.Note));

            // The list overload makes one Copy per item in order, and without exclusions Note is
            // copied.
            var list = MapperUtility<Item, Copy>.Map(new List<Item> { from, new Item { Name = "cup" } });
            Assert.Equal(new[] { "pen", "cup" }, list.Select(c => c.Name));
            Assert.Equal("n", list[0].Note);
        }

        [Fact]
        public void MappingNullThrowsAndAFailedSetIsRethrown()
        {
            Assert.Throws<ArgumentNullException>(() => MapperUtility<Item, Copy>.Map(null, new Copy()));
            Assert.Throws<ArgumentNullException>(() => MapperUtility<Item, Copy>.Map(new Item(), null));
            // An exception from a setter reaches the caller wrapped by reflection.
            Assert.Throws<TargetInvocationException>(() => MapperUtility<Item, Refusing>.Map(new Item(), new Refusing()));
        }

        [Fact]
        public void UpdatesDictionaries()
        {
            var dictionary = new Dictionary<string, int>();
            dictionary.AddOrUpdate("a", 1);
            dictionary.AddOrUpdate("a", 2);
            // AddOrUpdate replaces an existing value, and TryGet gives the type's default (0 or
            // null) for a missing key.
            Assert.Equal(2, dictionary.TryGet("a"));
            Assert.Equal(0, dictionary.TryGet("missing"));
            Assert.Null(new Dictionary<string, string>().TryGet("missing"));
            dictionary.TryRemove("a");
            // Removing a missing key does not throw.
            dictionary.TryRemove("missing");
            Assert.Empty(dictionary);
        }
    }
}
