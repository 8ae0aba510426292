/*
 * Describes a daily time window, given as a start time of day plus a length in minutes, and picks
 * random start times inside it. Equality and hashing use only the start hour, start minute and
 * length, so windows built on different dates compare equal.
 */
namespace Nordato.Domain.Common.Global
{
    using System;

    public class RecipientCacheRefreshWindow
    {
        public static RecipientCacheRefreshWindow DefaultValue
        {
            get
            {
                // Built fresh on each read, with today's date at 03:00 and a 180-minute window.
                return new RecipientCacheRefreshWindow
                {
                    IntervalStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 3, 0, 0),
                    IntervalWindowLengthInMinutes = 3 * 60
                };
            }
        }

        public DateTime IntervalStartTime { get; set; }

        public int IntervalWindowLengthInMinutes { get; set; }

        public override int GetHashCode()
        {
            // Uses the same three parts as Equals: minutes since midnight, multiplied by 397,
            // XORed with the window length.
            return ((IntervalStartTime.Hour * 60 + IntervalStartTime.Minute) * 397) ^ IntervalWindowLengthInMinutes;
        }

        public override string ToString()
        {
            return string.Format("{0} minutes starting at {1}", IntervalWindowLengthInMinutes, IntervalStartTime.ToString("HH:mm"));
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so an instance of a derived type never equals a
            // base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((RecipientCacheRefreshWindow)obj);
        }

        /// <summary>
        /// Example: a window starting at 03:00 for 180 minutes, called at 04:00. Today's 03:00 has
        /// passed, so the base becomes 03:00 tomorrow, and a random 0 to 180 minutes is added. Next
        /// excludes its upper bound, hence the + 1.
        /// </summary>
        public DateTime CreateNewRandomStartTime()
        {
            var proposedStartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, IntervalStartTime.Hour, IntervalStartTime.Minute, 0);

            if (proposedStartTime < DateTime.Now)
            {
                proposedStartTime = proposedStartTime.AddDays(1d);
            }

            var random = new Random();
            int offsetInMinutes = random.Next(0, IntervalWindowLengthInMinutes + 1);
            proposedStartTime = proposedStartTime.AddMinutes(offsetInMinutes);

            return proposedStartTime;
        }

        protected bool Equals(RecipientCacheRefreshWindow other)
        {
            return this.IntervalStartTime.Hour.Equals(other.IntervalStartTime.Hour)
                   && this.IntervalStartTime.Minute.Equals(other.IntervalStartTime.Minute)
                   && this.IntervalWindowLengthInMinutes == other.IntervalWindowLengthInMinutes;
        }
    }
}
