using System;

namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    /// <summary>
    /// Represents a taxomony value.
    /// </summary>
    public class TaxonomyVertex
    {
        /// <summary>
        /// The identity of the taxonomy value.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The parent of the taxonomy value.
        /// </summary>
        public Guid ParentId { get; set; }

        /// <summary>
        /// The value of the taxonomy node.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Frequency of how often this value was used.
        /// </summary>
        public int Frequency { get; set; }
    }
}
