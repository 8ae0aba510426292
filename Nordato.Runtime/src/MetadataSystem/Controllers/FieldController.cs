/*
 * Reads and writes a field's values in the container's current metadata, and builds the FieldValue
 * lists for the field from its schema node in the parent controller's target view. Add, set and
 * remove first check each candidate value against the field's allowed values, and add and set also
 * compare them with the current values. The resulting list is then written through
 * ParentController.StartSetValues, and each operation is committed inside a using block. Add, set
 * and remove all do nothing while field.Container.IsUpdating is true. The selection helpers decide
 * which FieldValues count as selected, including stored date values that no schema value matches.
 */
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Schemas.Extensions;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;
using Nordato.Domain.Types.Extensions;
using Nordato.Runtime.MetadataSystem.Data.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
    public class FieldController
    {
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(typeof(FieldController));


        public SchemaBasedMetadataController ParentController { get; set; }
        public FieldController(SchemaBasedMetadataController parentController, SchemaItem definition)
        {
            ParentController = parentController;

            this.Definition = definition;
        }

        public SchemaItem Definition { get; private set; }

        /// <summary>
        /// Copies each value that matches an allowed field value (field.ValuesMatch) or that the
        /// field accepts as unknown into adjustedValues. It returns false if any value is rejected,
        /// but still fills adjustedValues with the accepted ones. UserFieldValue entries never
        /// count as allowed. Conditionally disabled values count only when the flag is set. For
        /// example, with values {a, x} where only a matches and x is not accepted as unknown,
        /// adjustedValues gets {a} and the result is false. adjustedValues is appended to, not
        /// cleared, so callers pass a fresh list.
        /// </summary>
        internal bool AcceptsValues(
            Field field,
            IList<object> values,
            IList<object> adjustedValues,
            out bool isSameAsCurrent,
            bool includeConditionallyDisabledValues = false)
        {
            // null or emtpy list means reset, so always accept - and return no values
            if (values == null || values.Count == 0)
            {
                // return whether are already set to no attributes
                isSameAsCurrent = !field.Values.Any();
                // adjustedValues stays empty here, so a caller that writes it clears the field.
                return true;
            }

            // figure out allowed matches
            var allAllowedValues = field.FieldValues
                .Where(fv => (fv.IsEnabled || (includeConditionallyDisabledValues && fv.IsConditionallyDisabled)) && !(fv is UserFieldValue));

            bool accepted = true;
            foreach (var v in values)
            {
                // The lambda below captures this local for the current iteration.
                var valueToMatch = v;
                if (!allAllowedValues
                         .Where(n => field.ValuesMatch(n.Value, valueToMatch))
                         .Any()
                    && !field.AcceptsUnknownValue(v))
                {
                    accepted = false;
                }
                else
                {
                    adjustedValues.Add(v);
                }
            }

            // AreSame compares by position, so the same values in a different order count as a
            // change.
            isSameAsCurrent = AreSame(field.Definition.ItemType, field.Values, adjustedValues.ToArray());
            return accepted;
        }

        /// <summary>
        /// Merges the accepted values into the stored ones. Nothing is written if the container is
        /// updating, the field is read-only, or any value is rejected, even when some values were
        /// accepted.
        /// </summary>
        internal bool AddValuesAndProcessState(Field field, object[] valuesToAdd)
        {
            if (field.Container.IsUpdating)
            {
                return false;
            }

            var adjustedValues = new List<object>();
            if (field.IsReadOnly)
            {
                return false;
            }

            bool isSameAsLastValues;
            if (!AcceptsValues(field, valuesToAdd, adjustedValues, out isSameAsLastValues))
            {
                Log.DebugFormat(
                    "Ignored adding values to field ({0}), values weren't accepted.{1}",
                    field.Path,
                    (isSameAsLastValues ? ". Same as existing values, no change needed" : string.Empty));

                return false;
            }

            // Starts as "changed". Once a write happens it is replaced by the operation's success.
            bool result = !isSameAsLastValues;

            if (!isSameAsLastValues)
            {
                // load current values                
                var p = FindDataProperty(field.Container.CurrentMetadata, field.Path, true);

                // The stored values come first, followed by the new values that match none of
                // them.
                var newValuesToSet = GetNewValuesToSet(field, p.Values, adjustedValues);

                // Commit runs inside the using block, so the response is read before the operation
                // is disposed.
                using (var operation = ParentController.StartSetValues(
                    field.Container,
                    field.Path,
                    newValuesToSet.ToArray(),
                    true))
                {
                    operation.Commit();
                    result = operation.Response.Success;
                }
            }
            return result;
        }

        /// <summary>
        /// Replaces the stored values with exactly the accepted ones. An empty or null valuesToSet
        /// clears the field if it currently has values.
        /// </summary>
        internal bool SetValuesAndProcessState(Field field, object[] valuesToSet, bool allowCaptionMatching = false, bool forceUpdate = false)
        {
            if (field.Container.IsUpdating)
            {
                return false;
            }

            var adjustedValues = new List<object>();
            if (field.IsReadOnly)
            {
                return false;
            }

            bool isSameAsLastValues;
            if (!AcceptsValues(
                field,
                valuesToSet,
                adjustedValues,
                out isSameAsLastValues))
            {
                Log.DebugFormat(
                    "Ignored setting values to field ({0}), values weren't accepted.{1}",
                    field.Path,
                    (isSameAsLastValues ? ". Same as existing values, no change needed" : string.Empty));

                return false;
            }

            bool result = !isSameAsLastValues;
            // With forceUpdate the values are written even when they are unchanged, and the result
            // then reflects only the operation's success.
            if (!isSameAsLastValues || forceUpdate)
            {
                using (var operation = ParentController.StartSetValues(
                    field.Container,
                    field.Path,
                    adjustedValues.ToArray(),
                    true))
                {
                    operation.Commit();
                    result = operation.Response.Success;
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the stored values that match none of valuesToRemove and always writes them back,
        /// even when nothing matched. This path has no read-only or acceptance step. For example,
        /// stored {a,b,c} with remove {b,z} writes {a,c} and returns true. Remove {z} rewrites
        /// {a,b,c} and returns false.
        /// </summary>
        internal bool RemoveValuesAndProcessState(Field field, object[] valuesToRemove)
        {
            if (field.Container.IsUpdating)
            {
                return false;
            }

            // load current values                
            var p = FindDataProperty(field.Container.CurrentMetadata, field.Path, true);

            // only valid values to remove are current set values
            var valuesToSet = p.Values
                                    .ToEnumerable()
                                    .Where(n => !valuesToRemove.Any(n2 => field.ValuesMatch(n.Value, n2)))
                                    .Select(val => val.Value)
                                    .ToArray();
            // The result comes from the count drop only; the commit's success is not consulted.
            var result = valuesToSet.Length < p.Values.Count;
            using (var operation = ParentController.StartSetValues(
                field.Container,
                field.Path,
                valuesToSet,
                true))
            {
                operation.Commit();
            }

            return result;
        }


        /// <summary>
        /// Each new value is checked only against the stored set, not against new values added
        /// earlier in the same call, so two new values that match each other are both added. For
        /// example, stored {a} and new {a,b} give {a,b}.
        /// </summary>
        private IList<object> GetNewValuesToSet(Field field, IMetadataValueSet metadataValueSet, IList<object> valuesToSet)
        {
            var newValuesToSet = new List<object>(metadataValueSet.ToEnumerable().Select(val => val.Value));
            foreach (var val in valuesToSet)
            {
                if (!metadataValueSet.ToEnumerable().Any(n => field.ValuesMatch(n.Value, val)))
                {
                    newValuesToSet.Add(val);
                }
            }

            return newValuesToSet.ToArray();
        }

        /// <summary>
        /// Joins the parseable strings with ";" and adds no trailing separator. Three values give
        /// "x;y;z" and no values give an empty string.
        /// </summary>
        public virtual string GetValuesAsParseableString(Field field, IEnumerable<FieldValue> values)
        {
            var sb = new StringBuilder();
            bool isFirst = true;
            foreach (var v in values)
            {
                if (!isFirst)
                {
                    sb.Append(";");
                }
                sb.Append(field.GetValueAsParseableString(v));
                isFirst = false;
            }
            return sb.ToString();
        }


        internal string GetValueCaption(Field field, object value)
        {
			// Concatenating with "" turns null into an empty string instead of throwing.
			return "" + value;
        }

        /// <summary>
        /// If the lookup does not yield a SerializableMetadataProperty and creation is requested,
        /// it writes null values at the path and looks the property up again. Otherwise it returns
        /// null when the lookup fails.
        /// </summary>
        internal IMetadataProperty FindDataProperty(
            SerializableMetadata metadata,
            MetaPath path,
            bool createIfNotFound)
        {
            IMetadataProperty p;
            metadata.TryFindProperty(path, out p);
            var dataProperty = p as SerializableMetadataProperty;
            if (dataProperty == null && createIfNotFound)
            {
                metadata.SetValues(path, null);
                metadata.TryFindProperty(path, out p);
                dataProperty = p as SerializableMetadataProperty;
            }
            return dataProperty;
        }

        /// <summary>
        /// Two nulls are the same, a single null is not, and lists of different lengths are not.
        /// Otherwise the lists are compared position by position with itemType.AreValuesEqual. For
        /// example, {1,2} against {2,1} is not the same.
        /// </summary>
        public static bool AreSame(ItemType itemType, IList<object> lastValues, IList<object> valuesToSet)
        {
            if ((lastValues == null) ^ (valuesToSet == null))
            {
                return false;
            }

            if (lastValues != null)
            {
                if (lastValues.Count != valuesToSet.Count)
                {
                    return false;
                }

                // Despite its name, this flag turns true on the first mismatch, and the method
                // returns its negation.
                var allNewValuesMatchingExistingOnes = false;
                for (var i = 0; i < lastValues.Count; i++)
                {
                    allNewValuesMatchingExistingOnes |= !itemType.AreValuesEqual(lastValues[i], valuesToSet[i]);
                }

                return !allNewValuesMatchingExistingOnes;
            }

            return true;
        }

        internal FieldValue CreateValue(Field field, SchemaItem fieldDef, SchemaValue value)
        {
            return new FieldValue(field, value);
        }

        /// <summary>
        /// The list always starts with an InvalidFieldValue, followed by one FieldValue per schema
        /// value of the field's definition node.
        /// </summary>
        internal IEnumerable<FieldValue> GetValues(Field field)
        {
            var definition = GetDefinitionNode(field);
            var isRequired = field.IsRequired;
            var values = definition.SchemaItem.SchemaValueSet;

            var result = new List<FieldValue>();

            var invalidValue = new InvalidFieldValue(field, field.IsReadOnly);
            result.Add(invalidValue);

            if (values != null)
            {
                foreach (var v in values.SchemaValues)
                {
                    // A schema value is pre-selected only if the schema marks it selected, the
                    // field is not required, and the container allows setting defaults.
                    var record = new FieldValue(field, v, (v.IsSelected && !isRequired && field.Container.AllowSettingDefaults));
                    result.Add(record);
                }
            }
            return result;
        }


        internal bool HasValues(Field field)
        {
            var definition = GetDefinitionNode(field);
            var values = definition.SchemaItem.SchemaValueSet;

            // A missing value set and an empty one both count as having no values.
            return values != null && values.SchemaValues.Count > 0;
        }

        private SchemaViewNode GetDefinitionNode(MetaPath path)
        {
            return ParentController.TargetView.Find(path);
        }

        private SchemaViewNode GetDefinitionNode(Field field)
        {
            return GetDefinitionNode(field.Path);
        }

        /// <summary>
        /// A disabled field has no selected values.
        /// </summary>
        internal IEnumerable<FieldValue> GetSelectedFieldValues(Field field)
        {
            if (field.IsEnabled)
            {
                var result = field.FieldValues
                                    .Where(fv => fv.IsEnabled && fv.IsSelected)
                                    .ToList();

                // If nothing is selected on a required field that has values, the first FieldValue
                // is returned instead.
                if (result.Count == 0 && field.HasAvailableValues && field.IsRequired)
                {
                    // if there are available values and the field is required, we must select at least one
                    return new FieldValue[] { field.FieldValues[0] };
                }

                return result;
            }

            return new FieldValue[0];
        }


        /// <summary>
        /// Matches stored values against the field values while ignoring the date part. Stored
        /// values that no field value matches are turned into UserFieldValues. If the property is
        /// missing, an empty result is returned without the required-field fallback.
        /// </summary>
        internal IEnumerable<FieldValue> GetSelectedDateFieldValues(DateField field)
        {
            IMetadataProperty property;
            if (field.Container.CurrentMetadata.TryFindProperty(field.Path, out property))
            {
                var result = new List<FieldValue>();
                var lastSetValues = new List<object>(property.Values.ToEnumerable().Select(n => n.Value));
                if (lastSetValues.Count == 0)
                {
                    var firstFv = field.FieldValues[0];
                    // With nothing stored, the first entry counts only if it is a visible
                    // InvalidFieldValue that has a value.
                    if (firstFv is InvalidFieldValue && firstFv.IsVisible && firstFv.Value != null)
                    {
                        result.Add(field.FieldValues[0]);
                    }
                }
                else
                {
                    foreach (var fv in field.FieldValues)
                    {
                        var current = fv;
                        var matchingVal = lastSetValues
                            .Where(n => field.ValuesMatchWithoutDate(current.Value, n))
                            .FirstOrDefault();

                        if (matchingVal != null)
                        {
                            // Removing the matched value means one stored value can select at most
                            // one field value. A stored null never passes the null check, so it is
                            // never consumed.
                            lastSetValues.Remove(matchingVal);
                            result.Add(fv);
                                
                        }
                    }
                }


                IEnumerable<FieldValue> allResultingFvs = result;

                // if there are any values that we doesn't match my field values, create fieldvalues from them
                if (lastSetValues.Count > 0)
                {
                    // Unknown values are copied straight in when the field allows them. Otherwise
                    // the list starts empty and AcceptsValues fills it, and then leftovers are
                    // added only if every one of them is accepted.
                    IList<object> adjustedValues = field.AllowUnknownValues ? new List<object>(lastSetValues) : new List<object>();
                    bool isSameAsLastValues;
                    if (field.AllowUnknownValues || // if field accepts unknown values, no need to check accepted values
                        AcceptsValues(field, lastSetValues, adjustedValues, out isSameAsLastValues))
                    {

                        // Null leftovers are dropped, and Union removes duplicates using
                        // FieldValue equality.
                        allResultingFvs = allResultingFvs.Union(
                            adjustedValues.Where(n => n != null).Select(n => new UserFieldValue(field, n, true)));
                    }
                }

                // The required-field fallback applies only when no matched or user value was
                // produced.
                if (!allResultingFvs.Any() && field.IsRequired && field.FieldValues.Any())
                {
                    // return first if this is a required field and there were no others
                    return new List<FieldValue>() { field.FieldValues[0] };
                }

                return allResultingFvs;
            }

            return new FieldValue[0];
        }

        internal object GetValue(Field field)
        {
            IMetadataProperty p;
            if (field.Container.CurrentMetadata.TryFindProperty(field.Path, out p))
            {
                // The stored property wins over the default even when its value is null.
                return p.Value;
            }

            return field.DefaultValue;
        }

        /// <summary>
        /// Searches the whole target view tree for the schema item with this id. It returns null
        /// when no item matches, and an empty list when the item has no value set.
        /// </summary>
        internal List<SchemaValue> GetAllowedValues(Guid fieldDefinitionId)
        {
            var def = ParentController.TargetView.SchemaViewNodes
                .Recurse(n => n.Nodes)
                .FirstOrDefault(n => n.SchemaItem.SchemaItemId == fieldDefinitionId);

            if (def == null)
            {
                return null;
            }

            var values = def.SchemaItem.SchemaValueSet;
            var result = new List<SchemaValue>();
            if (values != null)
            {
                if (!def.SchemaItem.IsRequired)
                {
                    // For optional fields, a leading entry with Guid.Empty and a null value stands
                    // for "no value". On this empty list, inserting at 0 is the same as adding.
                    result.Insert(0, new SchemaValue() { SchemaValueId = Guid.Empty, Value = null });
                }

                // Only schema values that are both enabled and visible are offered.
                result.AddRange(values.SchemaValues.Where(n => n.IsEnabled && n.IsVisible));
            }
            return result;
        }
    }
}
