using System;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

namespace Nordato.Bus.Messages.Tests
{
    public class ObjectDumperTests
    {
        public class Sample
        {
            public int Count = 3;
            public string Name { get; set; } = "a\"b";
            public string Missing { get; set; }
            public DateTime When { get; set; } = new DateTime(2024, 1, 2, 3, 4, 5);
            public List<int> Items { get; set; } = new List<int> { 1 };
            public Sample Child { get; set; }
        }

        [Fact]
        public void ObjectToStringWritesTypeThenEachPublicMember()
        {
            // Fields and properties both appear. Strings and dates are quoted with no escaping, so
            // the inner quote of a"b stays bare. A null string reads null, a list reads ..., and a
            // null nested object reads { }.
            string text = ObjectDumper.ObjectToString(new Sample(), "|");
            Assert.StartsWith(typeof(Sample).ToString() + "|", text);
            Assert.Contains("|Count=3", text);
            Assert.Contains("|Name=\"a\"b\"", text);
            Assert.Contains("|Missing=null", text);
            Assert.Contains("|When=\"" + new DateTime(2024, 1, 2, 3, 4, 5).ToString("G", CultureInfo.CurrentCulture) + "\"", text);
            Assert.Contains("|Items=...", text);
            Assert.Contains("|Child={ }", text);
        }

        [Fact]
        public void DumpExceptionAppendsEachInnerException()
        {
            var error = new InvalidOperationException("outer", new ArgumentException("middle", new FormatException("inner")));
            string text = ObjectDumper.DumpException(error);
            Assert.StartsWith(error.ToString(), text);
            // Splitting on the marker gives one more piece than there are markers. Three
            // exceptions mean two inner ones, so two markers.
            Assert.Equal(2, text.Split(new[] { "Inner Exception:" }, StringSplitOptions.None).Length - 1);
            Assert.EndsWith("Inner Exception:" + Environment.NewLine + new FormatException("inner"), text);
        }
    }
}
