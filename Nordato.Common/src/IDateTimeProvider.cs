using System;

namespace Nordato.Common
{
    /// <summary>
    /// Supplies the date and time that <see cref="DateTimeSystem"/> hands out.
    /// </summary>
    public interface IDateTimeProvider
    {
        DateTime GetCurrentDateTime();

        DateTime GetCurrentDateTimeUtc();
    }
}
