namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The action reference.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class ExtendedActionReference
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
        /// Gets or sets the name of the event action.
        /// </summary>
        [DataMember]
        public string EventActionName { get; set; }

        /// <summary>
        /// Gets or sets the display name of the event action.
        /// </summary>
        [DataMember]
        public string EventActionDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the description of the parent rule.
        /// </summary>
        [DataMember]
        public string ParentRuleDescription { get; set; }

        /// <summary>
        /// Gets or sets the validation errors.
        /// </summary>
        [DataMember]
        public ValidationResultDto ValidationErrors { get; set; }
    }
}
