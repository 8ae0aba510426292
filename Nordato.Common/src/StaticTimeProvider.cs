using System;

namespace Nordato.Common
{
    /// <summary>
    /// A DateTime provider which always returns a fixed DateTime
    /// as appropriate. This is handy for setting the DateTime in
    /// sample output, or for testing.
    /// </summary>
    public class StaticTimeProvider : BaseDateTimeProvider
    {
        private readonly DateTime dateTime;

        /// <summary>
        /// Creates an instance of the StaticTimeProvider
        /// </summary>
        /// <param name="fixedDateTime">The date and time that this provider will always return</param>
        public StaticTimeProvider(DateTime fixedDateTime)
            : this(fixedDateTime, new TimeSpan())
        { }

        /// <summary>
        /// Creates an instance of the StaticTimeProvider
        /// </summary>
        /// <param name="fixedDateTime">The date and time that this provider will always return</param>
        /// <param name="timeZone">The time zone that the fixed date and time is specified in</param>
        public StaticTimeProvider(DateTime fixedDateTime, TimeZoneInfo timeZone)
        {
            this.dateTime = fixedDateTime;
            this.UtcOffset = timeZone.BaseUtcOffset;
        }

        /// <summary>
        /// Creates an instance of the StaticTimeProvider
        /// </summary>
        /// <param name="fixedDateTime">The date and time that this provider will always return</param>
        /// <param name="utcOffset">The offsetfrom UTC</param>
        public StaticTimeProvider(DateTime fixedDateTime, TimeSpan utcOffset)
        {
            this.dateTime = fixedDateTime;
            this.UtcOffset = utcOffset;
        }

        /// <summary>
        /// The time never advances; every call returns the same value.
        /// </summary>
        public override DateTime GetCurrentDateTime()
        {
            return this.dateTime;
        }

        public override DateTime GetCurrentDateTimeUtc()
        {
            return ToUtc(this.dateTime, this.UtcOffset);
        }
    }
}
