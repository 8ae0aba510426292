namespace Nordato.Domain.Types.Api
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The dynamic property data transfer class.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class DynamicPropertyDtoResult : DtoBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyDtoResult"/> class.
        /// </summary>
        public DynamicPropertyDtoResult()
        {
        }

        /// <summary>
        /// Gets or sets the dynamic property.
        /// </summary>
        [DataMember]
        public DynamicPropertyDto DynamicProperty { get; set; }

        /// <summary>
        /// Gets or sets the associated properties and extended details for the dynamic property being added.
        /// </summary>
        [DataMember]
        public DynamicPropertyContext Context { get; set; }
    }
}
