using System;
using Xunit;

namespace Nordato.Common.Tests
{
    public class TimeProviderTests
    {
        [Fact]
        public void DateTimeSystemServesTheInstalledProviderUntilDisposed()
        {
            var fixedDate = new DateTime(2020, 2, 29, 12, 0, 0);

            // Disposing the returned object removes the provider. Installing a second one while
            // one is set throws.
            using (DateTimeSystem.SetProvider(fixedDate))
            {
                Assert.Equal(fixedDate, DateTimeSystem.CurrentDateTime);
                // With no zone given, the UTC value equals the fixed value.
                Assert.Equal(fixedDate, DateTimeSystem.CurrentDateTimeUtc);
                Assert.Throws<InvalidOperationException>(() => DateTimeSystem.SetProvider(DateTime.MinValue));
            }
            Assert.True(Math.Abs((DateTimeSystem.CurrentDateTime - DateTime.Now).TotalMinutes) < 1);

            var ticks = 0;
            // The delegate runs on every read, so each read moves one day on.
            using (DateTimeSystem.SetProvider(() => fixedDate.AddDays(++ticks)))
            {
                Assert.Equal(fixedDate.AddDays(1), DateTimeSystem.CurrentDateTime);
                Assert.Equal(fixedDate.AddDays(2), DateTimeSystem.CurrentDateTime);
            }
            // Removing a provider that is not installed reports false.
            Assert.False(DateTimeSystem.RemoveProvider(new StaticTimeProvider(fixedDate)));
        }

        [Fact]
        public void UtcIsLocalTimeLessTheOffset()
        {
            var local = new DateTime(2020, 6, 1, 12, 0, 0);
            var zone = TimeZoneInfo.CreateCustomTimeZone("UTC+2", TimeSpan.FromHours(2), "UTC+2", "UTC+2");

            // Zone +2: 12:00 local is 10:00 UTC. A -5 offset turns 12:00 into 17:00 UTC.
            Assert.Equal(local.AddHours(-2), new StaticTimeProvider(local, zone).GetCurrentDateTimeUtc());
            Assert.Equal(local.AddHours(5), new DelegatedTimeProvider(() => local, TimeSpan.FromHours(-5)).GetCurrentDateTimeUtc());
        }
    }
}
