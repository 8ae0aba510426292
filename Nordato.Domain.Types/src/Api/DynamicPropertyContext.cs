namespace Nordato.Domain.Types.Api
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The dynamic property context class.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class DynamicPropertyContext : DtoBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyContext"/> class.
        /// </summary>
        public DynamicPropertyContext()
        {
        }

        /// <summary>
        /// Gets or sets the rule's parent rule info.
        /// </summary>
        [DataMember]
        public RuleReference ParentRule { get; set; }

        /// <summary>
        /// Gets or sets a list of event properties.
        /// </summary>
        [DataMember]
        public IEnumerable<EventPropertyReference> EventProperties { get; set; }
        
        /// <summary>
        /// Gets or sets a list of dynamic properties.
        /// </summary>
        /// <remarks>
        /// Dynamic properties asignments can contain references to other dynamic properties
        /// effectively forming a "cyclable" graph.  Care should be taken when asigning
        /// this in cases where further access to the properties of the dependent object
        /// will occur.
        /// </remarks>
        [DataMember]
        public IEnumerable<DynamicPropertyReference> DynamicProperties { get; set; }
    }
}
