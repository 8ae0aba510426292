/*
 * Decides which audit events to drop and blanks out the values of audit parameters whose names
 * appear on an exclusion list. The constructor normalises both lists once. IsEventFilteredOut then
 * binary-searches the sorted event ids. RedactFilteredProperties matches parameter names against
 * the name list and hands the Attachments and Recipients collections to two RedactParameters
 * overloads, which descend into their nested items. Redaction changes the passed AuditParameter
 * objects in place and returns how many values were blanked.
 */
using Nordato.Domain.Types.Auditing;

namespace Nordato.Domain.Common.Audit
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using log4net;

    public class AuditLogFilter
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(AuditLogFilter));

        /// <summary>
        /// Gets the ids of events filtered out.
        /// These shouldn't be saved, read or persisted.
        /// </summary>
        /// <remarks>
        /// This list must be sorted in ascending order.
        /// </remarks>
        private readonly List<int> excludeEventIds;

        /// <summary>
        /// Gets the name of properties filtered out.
        /// These shouldn't be saved, read or persisted.
        /// </summary>
        /// <remarks>
        /// These is sorted in ascending order.
        /// </remarks>
        private readonly List<string> excludePropertyNames;

        /// <summary>
        /// Chains to the private constructor first, so both lists start empty. A null or empty
        /// argument leaves its list empty rather than null.
        /// </summary>
        public AuditLogFilter(
            List<int> filteredEventIds, 
            List<string> filteredPropertyNames)
            : this()
        {
            if (filteredEventIds != null && filteredEventIds.Count > 0)
            {
                // Duplicates are removed and the list is sorted ascending because
                // IsEventFilteredOut relies on BinarySearch, which only gives correct answers on a
                // sorted list.
                this.excludeEventIds = filteredEventIds.Distinct().ToList();
                this.excludeEventIds.Sort();

                // Logging is guarded so the string.Join of the ids only runs when debug output is
                // enabled.
                if (Logger.IsDebugEnabled)
                {
                    if (this.excludeEventIds.Any())
                    {
                        Logger.DebugFormat("There are {0} Filter Event Ids and they are {1}", excludeEventIds.Count, string.Join(", ", excludeEventIds));
                    }
                    else
                    {
                        Logger.Debug("No Filter Event Ids");
                    }
                }
            }
            else
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Filter event ids came in empty or null");
                }
            }

            if (filteredPropertyNames != null && filteredPropertyNames.Count > 0)
            {
                // Null and empty names are dropped and the rest are trimmed. If every name was
                // null or empty, the list ends up empty, and RedactFilteredProperties then redacts
                // nothing.
                this.excludePropertyNames = filteredPropertyNames.Where(x => !string.IsNullOrEmpty(x)).Distinct().Select(x => x.Trim()).ToList();
                this.excludePropertyNames.Sort();

                if (Logger.IsDebugEnabled)
                {
                    if (this.excludePropertyNames.Any())
                    {
                        Logger.DebugFormat("There are {0} Filter Property Names to redact, and they are {1}", excludePropertyNames.Count, string.Join(", ", excludePropertyNames));
                    }
                    else
                    {
                        Logger.Debug("No Filter Property Names");
                    }
                }
            }
            else
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("Parameter names came in empty or null");
                }
            }
        }

        /// <summary>
        /// Only reachable through the public constructor's this() call. It sets both lists so
        /// neither starts out null.
        /// </summary>
        private AuditLogFilter()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Setting up new AuditLogFilter");
            }

            this.excludeEventIds = new List<int>();
            this.excludePropertyNames = new List<string>();
        }

        /// <summary>
        /// Example: with excluded ids [3, 7, 12], entryId 7 is found at index 1 and returns true,
        /// while 5 gives a negative index and returns false. An empty list short-circuits to false
        /// without searching.
        /// </summary>
        public bool IsEventFilteredOut(int entryId)
        {
            return this.excludeEventIds != null && this.excludeEventIds.Count > 0 && this.excludeEventIds.BinarySearch(entryId) >= 0;
        }

        public int RedactFilteredProperties(List<AuditParameter> entryProperties)
        {
            int propertiesRedacted = 0;

            // Maps each collection parameter name to the prefix its item fields use in the
            // exclusion list. For example, "Attachment.FileName" targets the FileName field of
            // each item under "Attachments".
            var realParameters = new Dictionary<string, string>
            {
                { "Attachments", "Attachment" },
                { "Recipients", "Recipient" }
            };

            // The names to process are the trimmed entry names that appear in the exclusion list,
            // plus any entry named exactly Attachments or Recipients, whether excluded or not.
            // Example: exclusions ["Attachment.FileName", "Subject"] and entries "Subject",
            // "Attachments", "To" give ["Subject", "Attachments"].
            var propertyNamesToRedact = entryProperties.Select(x => x.Name.Trim()).Where(x => !string.IsNullOrEmpty(x))
                .Distinct().ToList().Intersect(this.excludePropertyNames)
                .Union(entryProperties.Select(x => x.Name).Distinct().Intersect(realParameters.Keys)).ToList();
            if (Logger.IsDebugEnabled)
            {
                if (propertyNamesToRedact != null && propertyNamesToRedact.Any())
                {
                    Logger.DebugFormat("Actual number of properties names to redact = {0}", propertyNamesToRedact.Count);
                    Logger.DebugFormat("Actual property names to redact = {0}", string.Join(", ", propertyNamesToRedact));
                }
                else
                {
                    Logger.Debug("No property names to redact.");
                }
            }

            if (propertyNamesToRedact != null && propertyNamesToRedact.Any())
            {
                // Nothing is redacted when the exclusion list is empty, even if collection names
                // were collected above.
                if (this.excludePropertyNames != null && this.excludePropertyNames.Any())
                {
                    foreach (string filterPropertyName in propertyNamesToRedact)
                    {
                        // Collection names go to the nested redaction. Any other name blanks every
                        // top-level entry with exactly that name, counting each one even if its
                        // value was already empty.
                        if (realParameters.Keys.Contains(filterPropertyName))
                        {
                            this.RedactParameters(entryProperties, filterPropertyName, realParameters[filterPropertyName], ref propertiesRedacted);
                        }
                        else
                        {
                            foreach (AuditParameter output in entryProperties.Where(x => x.Name == filterPropertyName))
                            {
                                output.Value = string.Empty;
                                propertiesRedacted++;
                            }
                        }
                    }
                }
            }

            return propertiesRedacted;
        }

        /// <summary>
        /// Collects the top-level entries named parametersName (e.g. "Attachments") and strips the
        /// item prefix plus dot from matching exclusions, so "Attachment.FileName" becomes
        /// "FileName". For each item under each such entry, it then redacts the child fields whose
        /// names match what remains. With no matching exclusions, nothing is touched.
        /// </summary>
        private void RedactParameters(IEnumerable<AuditParameter> entryProperties, string parametersName, string parameterName, ref int propertiesRedacted)
        {
            var integrationEventParts = entryProperties.Where(x => x.Name == parametersName).ToList();

            var propertyNameParts = this.excludePropertyNames.Where(x => x.StartsWith(parameterName))
                .Select(x => x.Replace(parameterName + ".", string.Empty)).Distinct().ToList();

            if (propertyNameParts != null && propertyNameParts.Count > 0)
            {
                foreach (AuditParameter parts in integrationEventParts.ToList())
                {
                    foreach (AuditParameter output in parts.Parameters)
                    {
                        // Names are matched against the item's direct children only; deeper levels
                        // are searched by the other overload.
                        var toRedact = output.Parameters.Select(x => x.Name).Intersect(propertyNameParts).ToList();

                        foreach (string parameter in toRedact)
                        {
                            this.RedactParameters(output, parameter, ref propertiesRedacted);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blanks each child of parameters named propertyNameToRedact. A leaf (null Parameters) is
        /// emptied and counted only if it held a value. A child with its own Parameters is searched
        /// instead: the method recurses into each of its children that have children, looking for
        /// the same name there. The count accumulates through the ref argument shared with
        /// RedactFilteredProperties.
        /// </summary>
        private void RedactParameters(AuditParameter parameters, string propertyNameToRedact, ref int propertiesRedacted)
        {
            foreach (AuditParameter output in parameters.Parameters.Where(x => x.Name == propertyNameToRedact))
            {
                if (output.Parameters == null)
                {
                    if (!string.IsNullOrEmpty(output.Value))
                    {
                        output.Value = string.Empty;
                        propertiesRedacted++;
                    }
                }
                else
                {
                    foreach (AuditParameter param in output.Parameters.Where(x => x.Parameters != null))
                    {
                        this.RedactParameters(param, propertyNameToRedact, ref propertiesRedacted);
                    }
                }
            }
        }
    }
}
