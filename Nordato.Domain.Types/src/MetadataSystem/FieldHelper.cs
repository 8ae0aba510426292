/*
 * Compares an original and a current list of ranked values and classifies the difference, treating
 * rank -1 as a value that doesn't count. Single-value lists are compared by rank first and then by
 * value; any other shape is compared as sets, in both directions, through
 * CheckIfAllValuesAreInList. Strings match case-insensitively, and null reads as empty text when
 * the other side is a string.
 */
using System;
using System.Collections.Generic;

namespace Nordato.Domain.Types.MetadataSystem
{
    public static class FieldHelper
    {
        /// <summary>
        /// Both lists must be non-null. Only the one-to-one case can give Upgrade or Downgrade:
        /// original [{5, rank 1}] and current [{5, rank 2}] give Upgrade, while [{"a", 1}] and
        /// [{"A", 1}] give NoChange.
        /// </summary>
        public static ValueChangeType DetectValueChangeType(IList<RankedValue> original,
            IList<RankedValue> current)
        {
            if (original.Count == 1 && current.Count == 1)
            {
                var origin = original[0];
                var target = current[0];
                
                // A rank of -1 on either side suppresses every comparison, even when the values
                // differ.
                if (origin.Rank == -1 || target.Rank == -1)
                {
                    return ValueChangeType.NoChange;
                }
               
                if (target.Rank > origin.Rank)
                {
                    return ValueChangeType.Upgrade;
                }
                if (target.Rank < origin.Rank)
                {
                    return ValueChangeType.Downgrade;
                }
                // If either side is a string, both are concatenated to text, so null becomes empty
                // and 5 against "5" counts as equal.
                if (origin.Value is string || target.Value is string)
                {
                    var originStr = string.Empty + origin.Value;
                    var targetStr = string.Empty + target.Value;
                    if (!originStr.Equals(targetStr, StringComparison.OrdinalIgnoreCase))
                    {
                        return ValueChangeType.Change;
                    }
                }
                else
                {
                    // Equals is checked from both sides so that a null on only one side still
                    // counts as a change; two nulls are equal.
                    if ((target.Value != null && !target.Value.Equals(origin.Value)) ||
                        (origin.Value != null && !origin.Value.Equals(target.Value)))
                    {
                        return ValueChangeType.Change;
                    }
                }
            }
            else
            {
                // Reached for any counts other than one and one, including one value against none.
                if (original.Count == 0 && current.Count == 0)
                {
                    return ValueChangeType.NoChange;
                }
                // First looks for current values missing from original, then for original values
                // missing from current; only presence matters, so [a, a] against [a] is NoChange.
                ValueChangeType detectValueChangeType = CheckIfAllValuesAreInList(original, current);
                if (detectValueChangeType == ValueChangeType.Change)
                {
                    return detectValueChangeType;
                }
                detectValueChangeType = CheckIfAllValuesAreInList(current, original);
                if (detectValueChangeType == ValueChangeType.Change)
                {
                    return detectValueChangeType;
                }
            }
            return ValueChangeType.NoChange;
        }

        /// <summary>
        /// Unlike DetectValueChangeType this uses invariant-culture, case-insensitive comparison,
        /// and two nulls count as different: AreSameValues(null, null) is false, while
        /// AreSameValues("", null) is true because Convert.ToString(null) gives an empty string.
        /// </summary>
        public static bool AreSameValues(object value1, object value2)
        {
            var isSame = false;
            if (value1 is string || value2 is string)
            {
                string val1 = Convert.ToString(value1);
                string val2 = Convert.ToString(value2);
                if (String.Compare(val1, val2, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    isSame = true;
                }
            }
            else if (value1 != null && value2 != null && value1.Equals(value2))
            {
                isSame = true;
            }

            return isSame;
        }

        /// <summary>
        /// Returns Change when some item of list2 has no match in list1 and its rank isn't -1; the
        /// ranks of list1 are never checked.
        /// </summary>
        private static ValueChangeType CheckIfAllValuesAreInList(IList<RankedValue> list1, IList<RankedValue> list2)
        {
            var valueChangeType = ValueChangeType.NoChange;
            foreach (var rankedValue in list2)
            {
                bool found = false;
                foreach (var otherRankedValue in list1)
                {
                    if (otherRankedValue.Value is string || rankedValue.Value is string) 
                    {
                        var firstVal = string.Empty + otherRankedValue.Value;
                        var secondVal = string.Empty + rankedValue.Value;

                        if (firstVal.Equals(secondVal, StringComparison.OrdinalIgnoreCase))
                        {
                            found = true;
                        }
                    }
                    else if (object.Equals(otherRankedValue.Value, rankedValue.Value))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found && rankedValue.Rank != -1)
                {
                    valueChangeType = ValueChangeType.Change;
                }
            }
            return valueChangeType;
        }

    }

}
