using System;

namespace Nordato.Common
{
    /// <summary>
    /// Provides a means to use a delegated method as a time provider.
    /// </summary>
    public class DelegatedTimeProvider : BaseDateTimeProvider
    {
        private readonly Func<DateTime> dateTimeProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegatedTimeProvider"/> class.
        /// </summary>
        public DelegatedTimeProvider(Func<DateTime> dateTimeProvider)
            : this(dateTimeProvider, new TimeSpan())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegatedTimeProvider"/> class, allowing a different UTC offset to be applied
        /// </summary>
        public DelegatedTimeProvider(Func<DateTime> dateTimeProvider, TimeSpan utcOffset)
        {
            // Stored without a null check; a null delegate fails only when a time is first
            // requested.
            this.dateTimeProvider = dateTimeProvider;
            UtcOffset = utcOffset;
        }

        #region ITimeProvider implementation

        /// <summary>
        /// Gets the current time.
        /// </summary>
        /// <returns>The current time.</returns>
        public override DateTime GetCurrentDateTime()
        {
            // The delegate is invoked on every call, so each call reflects its current value.
            return dateTimeProvider.Invoke();
        }

        public override DateTime GetCurrentDateTimeUtc()
        {
            DateTime dateTimeNow = dateTimeProvider.Invoke();
            return ToUtc(dateTimeNow, UtcOffset);
        }

        #endregion ITimeProvider implementation
    }
}
