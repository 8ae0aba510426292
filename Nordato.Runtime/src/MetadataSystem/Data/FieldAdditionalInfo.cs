/*
 * Captures a field's starting value and the change rules read from a SimpleFieldChangedActivity,
 * then later classifies how the field has changed to decide whether a justification is required or
 * the change is blocked. The constructor takes a snapshot of the text and rank through
 * GetFieldCurrentValues and turns the activity's literal arguments into fixed flags, and
 * SetFieldOriginalValuesFrom can take the snapshot again from another container.
 * RequiresJustificationFromSchema, RequiresJustificationFromPolicy and PreventsJustification each
 * find the field again by its stored path and skip missing or hidden fields. They then compare its
 * current value with the snapshot through GetFieldChangeType.
 */
using System;

using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Runtime.MetadataSystem.Data.Nodes;

namespace Nordato.Runtime.MetadataSystem.Data
{
    /// <summary>
    /// Grabs required data from SimpleFieldChangedActivity.
    /// Moved to runtime since it has a dependency on the domains Field class (runtime knows about domain, but domain doesn't know about runtime).
    /// </summary>
    public class FieldAdditionalInfo
    {
        /// <summary>
        /// Direction of a change: Upgrade and Downgrade come from comparing ranks on single-select
        /// fields, while any text change on other fields counts as Upgrade.
        /// </summary>
        private enum ChangeType
        {
            None = 0,
            Upgrade = 1,
            Downgrade = -1
        }

        /// <summary>
        /// True only when the field allows neither multiple selection nor typed-in values; such
        /// fields are compared by rank and all others by text.
        /// </summary>
        private readonly bool isSingleSelect;

        private string originalText;

        /// <summary>
        /// Starts at -1, so a field with no usable rank during construction records -1;
        /// GetFieldCurrentValues falls back to this value, so a later snapshot without a usable
        /// rank keeps the previous rank.
        /// </summary>
        private int originalRank = -1;

        private readonly bool requiresJustificationOnChange;

        private readonly bool requiresJustificationOnUpgrade;

        private readonly bool requiresJustificationOnDowngrade;

        private readonly bool preventsOnChange;

        private readonly bool preventsOnUpgrade;

        private readonly bool preventsOnDowngrade;

        /// <summary>
        /// Used to look the field up again in whichever container a check receives, since the Field
        /// instance itself is not kept.
        /// </summary>
        private readonly MetaPath fieldPath;

        public FieldAdditionalInfo(Field field, SimpleFieldChangedActivity simpleFieldChangedActivity)
        {
            fieldPath = field.Path;
            // Must be set before GetFieldCurrentValues is called below, because that method reads
            // isSingleSelect to decide whether to read the rank.
            isSingleSelect = !field.IsMultiSelect && !field.AllowTypeIn;

            var currentValues = GetFieldCurrentValues(field);
            originalText = currentValues.Item1;
            originalRank = currentValues.Item2;

            // Arguments that are not plain literals read as false, so an argument bound to an
            // expression never turns these requirements on.
            requiresJustificationOnChange = GetLiteralValue(simpleFieldChangedActivity.OnChangeEnableJustification);
            requiresJustificationOnUpgrade = GetLiteralValue(simpleFieldChangedActivity.OnUpgradeEnableJustification);
            requiresJustificationOnDowngrade = GetLiteralValue(simpleFieldChangedActivity.OnDowngradeEnableJustification);

            // Each prevention flag is set only when the literal argument is exactly DoNotAllow.
            preventsOnChange = GetLiteralValue(simpleFieldChangedActivity.OnChange) == SimpleFieldChangedActivity.AllowLevel.DoNotAllow;
            preventsOnUpgrade = GetLiteralValue(simpleFieldChangedActivity.OnUpgrade) == SimpleFieldChangedActivity.AllowLevel.DoNotAllow;
            preventsOnDowngrade = GetLiteralValue(simpleFieldChangedActivity.OnDowngrade) == SimpleFieldChangedActivity.AllowLevel.DoNotAllow;
        }

        /// <summary>
        /// Set from outside; RequiresJustificationFromPolicy returns false until this is true.
        /// </summary>
        public bool IsIncludedInPolicy { get; set; }

        /// <summary>
        /// Takes the original text and rank again from the field at the same path in the given
        /// container; if the path is not found, the earlier snapshot is kept.
        /// </summary>
        public void SetFieldOriginalValuesFrom(MetadataContainer currentContainer)
        {
            Field field;
            if (!currentContainer.TryFindField(fieldPath, out field))
            {
                return;
            }
            var currentValues = GetFieldCurrentValues(field);
            originalText = currentValues.Item1;
            originalRank = currentValues.Item2;
        }

        /// <summary>
        /// Text is null when the field, its value or its text is missing or empty. The rank is read
        /// from FieldValue only for single-select fields that have a value; otherwise the stored
        /// originalRank is returned, so those cases never look like a rank change.
        /// </summary>
        private Tuple<string, int> GetFieldCurrentValues(Field field)
        {
            var text = field == null || field.Value == null || string.IsNullOrEmpty(field.ValueAsText) ? null : field.ValueAsText;

            int rank = !isSingleSelect || field == null || field.Value == null ? originalRank : field.FieldValue == null ? originalRank : field.FieldValue.Rank;

            return Tuple.Create(text, rank);
        }

        /// <summary>
        /// Example for a single-select field with original rank 2: a current rank of 5 gives
        /// Upgrade, 1 gives Downgrade and 2 gives None. For other fields, original text "a" and
        /// current text "b" give Upgrade, as does any change to or from null.
        /// </summary>
        private ChangeType GetFieldChangeType(Field field)
        {
            var fieldCurrentValues = GetFieldCurrentValues(field);

            var text = fieldCurrentValues.Item1;
            var rank = fieldCurrentValues.Item2;

            if (isSingleSelect)
            {
                if (!Equals(originalRank, rank))
                {
                    // The ranks are already known to differ here, so this comparison only picks
                    // the direction.
                    return originalRank <= rank ? ChangeType.Upgrade : ChangeType.Downgrade;
                }
            }
            else
            {
                if (!Equals(originalText, text))
                {
                    return ChangeType.Upgrade;
                }
            }

            return ChangeType.None;
        }

        /// <summary>
        /// True when the field is found, visible and changed in a way that one of the schema flags
        /// covers; the change flag covers both directions.
        /// </summary>
        internal bool RequiresJustificationFromSchema(MetadataContainer currentContainer)
        {
            Field field;
            if (!currentContainer.TryFindField(fieldPath, out field))
            {
                return false;
            }
            if (!field.IsVisible)
            {
                return false;
            }

            var changeType = GetFieldChangeType(field);

            if (requiresJustificationOnChange && changeType != ChangeType.None)
            {
                return true;
            }
            if (requiresJustificationOnUpgrade && changeType == ChangeType.Upgrade)
            {
                return true;
            }
            if (requiresJustificationOnDowngrade && changeType == ChangeType.Downgrade)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any detected change to a visible field that is marked as included in the policy needs a
        /// justification, whatever the schema flags say.
        /// </summary>
        internal bool RequiresJustificationFromPolicy(MetadataContainer currentContainer)
        {
            Field field;
            if (!currentContainer.TryFindField(fieldPath, out field))
            {
                return false;
            }
            if (!field.IsVisible)
            {
                return false;
            }
            if (!IsIncludedInPolicy)
            {
                return false;
            }

            var changeType = GetFieldChangeType(field);

            return changeType != ChangeType.None;
        }

        /// <summary>
        /// Uses the same lookup and visibility checks as RequiresJustificationFromSchema but tests
        /// the DoNotAllow flags; a missing or hidden field never blocks a change.
        /// </summary>
        internal bool PreventsJustification(MetadataContainer currentContainer)
        {
            Field field;
            if (!currentContainer.TryFindField(fieldPath, out field))
            {
                return false;
            }
            if (!field.IsVisible)
            {
                return false;
            }

            var changeType = GetFieldChangeType(field);

            if (preventsOnChange && changeType != ChangeType.None)
            {
                return true;
            }
            if (preventsOnUpgrade && changeType == ChangeType.Upgrade)
            {
                return true;
            }
            if (preventsOnDowngrade && changeType == ChangeType.Downgrade)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Reads the constant inside an InArgument; a null argument or an expression other than
        /// Literal&lt;T&gt; yields default(T).
        /// </summary>
        internal static T GetLiteralValue<T>(System.Activities.InArgument<T> inArgument)
        {
            var literal = inArgument?.Expression as System.Activities.Expressions.Literal<T>;
            return literal == null ? default(T) : literal.Value;
        }
    }
}
