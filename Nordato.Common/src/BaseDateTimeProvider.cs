/*
 * Base class for time providers that report local time and convert it to UTC using UtcOffset,
 * which subclasses set through the protected setter.
 */
using System;

namespace Nordato.Common
{
    public abstract class BaseDateTimeProvider : IDateTimeProvider
    {
        public TimeSpan UtcOffset { get; protected set; }

        public abstract DateTime GetCurrentDateTime();
        public abstract DateTime GetCurrentDateTimeUtc();

        /// <summary>
        /// Subtracts the offset, so 10:00 with a +02:00 offset gives 08:00, while a negative offset
        /// moves the time forward. The Kind of the input is kept.
        /// </summary>
        public static DateTime ToUtc(DateTime dateTime, TimeSpan utcOffset)
        {
            return dateTime.AddMinutes(-utcOffset.TotalMinutes);
        }
    }
}
