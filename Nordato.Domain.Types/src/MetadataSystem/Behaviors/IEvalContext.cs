using Nordato.Domain.Types.MetadataSystem.Policy;
using System;
using System.Collections.Generic;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
    /// <summary>
    /// Interface to an policy evaluation context.
    /// </summary>
    public interface IEvalContext
    {
        /// <summary>
        /// Gets the evaluation property for a property.
        /// </summary>
        /// <param name="path">Path to the property.</param>
        /// <param name="editable">Flag that specifies whether the property must be editable.</param>
        IEvalProperty GetProperty(MetaPath path, bool editable);

        /// <summary>
        /// Adds an obligation to the context.
        /// </summary>
        /// <param name="obligation">Obligation to add.</param>
        void AddObligation(PolicyObligation obligation);

        /// <summary>
        /// Removes the obligations.
        /// </summary>
        /// <param name="predicate">The predicate.</param>
        void RemoveObligations(Func<PolicyObligation, bool> predicate);

        /// <summary>
        /// Sets the runtime data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void SetRuntimeData(string key, object value);

        /// <summary>
        /// Gets the runtime data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        object GetRuntimeData(string key, object value);

        /// <summary>
        /// Gets a value indicating whether to apply defaults.
        /// </summary>
        bool ApplyDefaults { get; }          

        /// <summary>
        /// Gets the new obligations.
        /// </summary>
        IList<PolicyObligation> CollectedObligations { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has processed.
        /// </summary>
        bool HasProcessed { get; set; }

        /// <summary>
        /// Gets a value indicating if there are any outstanding errors
        /// </summary>
        bool? HasErrors { get; }

        /// <summary>
        /// Gets a value indicating if there are any outstanding warnings
        /// </summary>
        bool? HasWarnings { get; }

        /// <summary>
        /// True if runtime data has "TriggredByUser" key.
        /// </summary>
        bool IsTriggeredByUser { get; }

        /// <summary>
        /// Validates the metadata and collects all validation obligations into the context.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="obligations">The obligations.</param>
        void Validate(MetaPath path, IList<PolicyObligation> obligations);

        /// <summary>
        /// Gets the affected properties.
        /// </summary>
        IEnumerable<Tuple<MetaPath, IEvalProperty>> AffectedProperties { get; }

        /// <summary>
        /// Determines if a property is in a conflict state
        /// </summary>
        /// <param name="propertyDefinitionId">Property definition ID</param>
        /// <returns>True if the property is in conflict</returns>
        bool IsConflicted(Guid propertyDefinitionId);

        /// <summary>
        /// Flag indicating whether or not the date offsets on the remaining date property values in the evaluation context will be recalculated
        /// based on the assumption that the input values are in the past without beig dependent on their original date offset relationship.  This is
        /// useful for recent file selections where the metadata is being applied in a way to bring it current with a new date baseline.
        /// </summary>
        bool RecalculateDateOffsets { get; set; }

        /// <summary>
        /// IsLoadWithDefaults defines if the evaluation context is being used to generate a new default metadata object.  This will
        /// be used in the final call to Evaluate for post processing only.
        /// </summary>
        bool IsLoadWithDefaults { get; set; }
    }
}
