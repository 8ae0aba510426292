namespace Nordato.Domain.Types.Api
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The dynamic property assignment data transfer class.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class DynamicPropertyAssignmentDtoResult : DtoBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyAssignmentDtoResult"/> class.
        /// </summary>
        public DynamicPropertyAssignmentDtoResult()
        {
        }

        /// <summary>
        /// Gets or sets the dynamic property assignment data transfer class results.
        /// </summary>
        [DataMember]
        public DynamicPropertyAssignmentDto DynamicPropertyAssignment { get; set; }

        /// <summary>
        /// Gets or sets the a list of associated properties and rules.
        /// </summary>
        [DataMember]
        public DynamicPropertyContext Context { get; set; }
    }
}
