/*
 * Returns the largest defined value of an enum type; an enum with no members makes Max throw.
 */
using System;
using System.Linq;

namespace Nordato.Common
{
    public static class EnumHelper
    {
        public static TEnum GetHighestValue<TEnum>() where TEnum : struct, IConvertible
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().Max();
        }
    }
}
