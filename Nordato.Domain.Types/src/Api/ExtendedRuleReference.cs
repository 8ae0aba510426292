namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The rule reference.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class ExtendedRuleReference
    {
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the parent rule.
        /// </summary>
        [DataMember]
        public Guid ParentRuleId { get; set; }

        /// <summary>
        /// Gets or sets the parent description.
        /// </summary>
        [DataMember]
        public string ParentDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ExtendedRuleReference"/> is enabled.
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the validation errors.
        /// </summary>
        [DataMember]
        public ValidationResultDto ValidationErrors { get; set; }
    }
}
