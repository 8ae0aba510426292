using System;
#nullable enable

namespace Nordato.TMS.PlugIn.McAfee
{
    /// <summary>
    /// Converts strings to bool value
    /// </summary>
    public static class TrueFalseConverter
    {
        /// <summary>
        /// Converts the specified string value to a bool.
        /// </summary>
        /// <param name="val">The string to convert.</param>
        /// <returns>
        /// True,False,1,0,Y,Yes,N,No -> true / false
        /// </returns>
        public static bool? ToBool(Object val)
        {
            // Any exception from the checks below is swallowed, so the method reports an
            // unrecognised value as null and never throws.
            try
            {
                // A boxed bool is returned as is, before any text matching.
                if (val is Boolean)
                    return (Boolean)val;

                // Matching ignores case because the text is upper-cased first. A non-string value
                // becomes null here, matches no case and falls through to the Int32 check.
                switch ((val as String)?.ToUpperInvariant())
                {
                    case "1":
                    case "T":
                    case "TRUE":
                    case "Y":
                    case "YES":
                        return true;
                    case "0":
                    case "F":
                    case "FALSE":
                    case "N":
                    case "NO":
                        return false;
                }

                // Only Int32 is handled. Other numeric types such as long or short return null.
                if (val is Int32)
                {
                    // Only positive values count as true, so -1 gives false.
                    return (Int32)val > 0;
                }
            }
            catch
            {
                // Ignore exception                
            }

            // Reached for null, for unrecognised text such as "maybe", and for non-string,
            // non-bool, non-Int32 values.
            return null;
        }
    }

}
