using System;

namespace Nordato.Common
{
    /// <summary>
    /// System-wide access to the time.
    /// </summary>
    /// <remarks>
    /// By installing a different <see cref="IDateTimeProvider"/> or
    /// a <see cref="DateTime" />, all time requests
    /// to <see cref="CurrentDateTime"/> are returned in that time,
    /// until the provider is removed again.
    /// </remarks>
    public static class DateTimeSystem
    {
        /// <summary>
        /// Gets the current the date and time.
        /// </summary>
        /// <value>
        /// The current date and time, or <see cref="DateTime.Now"/> if no provider is set.
        /// </value>
        public static DateTime CurrentDateTime
        {
            get
            {
                // While a provider is set, every read goes to it. Otherwise the result is the
                // local system clock.
                if (CurrentTimeProvider != null)
                {
                    return CurrentTimeProvider.GetCurrentDateTime();
                }
                return DateTime.Now;
            }
        }

        /// <summary>
		/// Gets the current Coordinated Universal Time (UTC).
		/// </summary>
		/// <value>
        /// The current UTC date and time, or <see cref="DateTime.UtcNow"/> if no provider is set.
		/// </value>
		public static DateTime CurrentDateTimeUtc
        {
            get
            {
                if (CurrentTimeProvider != null)
                {
                    return CurrentTimeProvider.GetCurrentDateTimeUtc();
                }
                return DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Gets or sets the current <see cref="IDateTimeProvider" />.
        /// </summary>
        /// <value>
        /// The current date/time provider.
        /// </value> 
        private static IDateTimeProvider CurrentTimeProvider { get; set; }

        /// <summary>
        /// Removes the provider.
        /// </summary>
        /// <param name="dateTimeProvider">The provider.</param>
        /// <returns>
        /// <b>True</b> if the current
        /// <see cref="DateTimeSystem.CurrentTimeProvider" />
        /// was removed; otherwise <b>false</b>.
        /// </returns>
        public static bool RemoveProvider(IDateTimeProvider dateTimeProvider)
        {
            // The equality check means a stale handle cannot clear a provider installed after it.
            // Disposing the same handle twice returns false the second time and changes nothing.
            if (CurrentTimeProvider != null && CurrentTimeProvider.Equals(dateTimeProvider))
            {
                CurrentTimeProvider = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets an <see cref="IDateTimeProvider"/>.
        /// </summary>
        /// <param name="dateTimeProvider">The new date time provider.</param>
        /// <returns>An <see cref="IDisposable"/> that can be used to reset the provider.</returns>
        public static IDisposable SetProvider(IDateTimeProvider dateTimeProvider)
        {
            // Only one provider can be set at a time. The earlier handle must be disposed before
            // another is set, so nesting overrides throws.
            if (CurrentTimeProvider != null)
                throw new InvalidOperationException("A date/time provider is already set.");

            // This is a single static shared by all threads, so it affects every caller in the
            // process. Passing null leaves no provider set, and a later call still succeeds.
            CurrentTimeProvider = dateTimeProvider;
            return new ClearOnDispose(dateTimeProvider);
        }

        /// <summary>
        /// Sets a <see cref="DateTime"/>.
        /// </summary>
        /// <param name="fixedDate">The fixed <see cref="DateTime"/> that will be returned whenever <see cref="CurrentDateTime"/> is accessed.</param>
        /// <returns>An <see cref="IDisposable"/> that can be used to remove the fixed provider.</returns>
        public static IDisposable SetProvider(DateTime fixedDate)
        {
            var provider = new StaticTimeProvider(fixedDate);
            // The handle returned here is dropped. The one created below wraps the same instance
            // and removes it just as well.
            SetProvider(provider);
            return new ClearOnDispose(provider);
        }

        /// <summary>
        /// Sets a delegated provider using the specified <see cref="Func{TResult}" />.
        /// </summary>
        /// <param name="dateTimeProvider">The <see cref="Func{TResult}" /> that will be to retrieve the date and time when <see cref="CurrentDateTime" /> is accessed. The func must return a <see cref="DateTime" /> instance.</param>
        /// <returns>An <see cref="IDisposable" /> that can be used to remove the delegated provider.</returns>
        public static IDisposable SetProvider(System.Func<DateTime> dateTimeProvider)
        {
            var provider = new DelegatedTimeProvider(dateTimeProvider);
            SetProvider(provider);
            return new ClearOnDispose(provider);
        }

        /// <summary>
        /// Handle returned by every SetProvider overload. It remembers the provider it was made
        /// for, so disposing it clears that provider only while it is still the current one.
        /// </summary>
        private sealed class ClearOnDispose : IDisposable
        {
            private readonly IDateTimeProvider provider;

            public ClearOnDispose(IDateTimeProvider provider)
            {
                this.provider = provider;
            }

            public void Dispose()
            {
                DateTimeSystem.RemoveProvider(provider);
            }
        }

    }
}
