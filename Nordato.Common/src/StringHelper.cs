/*
 * Adds a Replace extension on string that takes a StringComparison, so matches can be found
 * ignoring case or culture. It finds each match with IndexOf from a moving start index and
 * rebuilds the result in a StringBuilder, copying the text between matches and inserting newValue.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Nordato.Common
{
    public static class StringHelper
    {
        [DebuggerStepThrough]
        public static string Replace(this string str, string oldValue, string newValue, StringComparison comparisonType)
        {
            // Check inputs.
            if (str == null)
            {
                // Same as original .NET C# string.Replace behavior.
                throw new ArgumentNullException("str");
            }
            if (str.Length == 0)
            {
                // Same as original .NET C# string.Replace behavior.
                return str;
            }
            if (oldValue == null)
            {
                // Same as original .NET C# string.Replace behavior.
                throw new ArgumentNullException("oldValue");
            }
            if (oldValue.Length == 0)
            {
                // Same as original .NET C# string.Replace behavior.
                throw new ArgumentException("String cannot be of zero length.");
            }

            StringBuilder resultStringBuilder = new StringBuilder(str.Length);

            // A null or empty newValue turns every match into a deletion, because nothing is
            // inserted in its place.
            bool isReplacementNullOrEmpty = string.IsNullOrEmpty(newValue);

            const int valueNotFound = -1;
            int foundAt;
            int startSearchFromIndex = 0;
            // Example: str "aXbx", oldValue "x", newValue "-", OrdinalIgnoreCase. The match at 1
            // appends "a" then "-", and the start moves to 2. The match at 3 appends "b" then "-",
            // and the start moves to 4, which equals the length, so "a-b-" is returned early.
            while ((foundAt = str.IndexOf(oldValue, startSearchFromIndex, comparisonType)) != valueNotFound)
            {
                int charsUntilReplacment = foundAt - startSearchFromIndex;
                bool isNothingToAppend = charsUntilReplacment == 0;
                if (!isNothingToAppend)
                {
                    resultStringBuilder.Append(str, startSearchFromIndex, charsUntilReplacment);
                }


                if (!isReplacementNullOrEmpty)
                {
                    resultStringBuilder.Append(newValue);
                }

                // The search resumes after the whole match, so matches never overlap and inserted
                // newValue text is never searched again. For example, "aaa" with oldValue "aa"
                // gives one replacement at 0, followed by the leftover "a".
                startSearchFromIndex = foundAt + oldValue.Length;
                if (startSearchFromIndex == str.Length)
                {
                    // It's on the end, so there's nothing more to append.
                    return resultStringBuilder.ToString();
                }
            }

            // Append the last part.
            int charsUntilStringEnd = str.Length - startSearchFromIndex;
            resultStringBuilder.Append(str, startSearchFromIndex, charsUntilStringEnd);

            return resultStringBuilder.ToString();
        }

    }
}
