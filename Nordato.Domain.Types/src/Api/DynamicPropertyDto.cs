namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The dynamic property data transfer class.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class DynamicPropertyDto : DtoBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyDto"/> class.
        /// </summary>
        public DynamicPropertyDto()
        {
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        [DataMember]
        public Guid DynamicPropertyId { get; set; }

        /// <summary>
        /// Gets or sets the name of the dynamic property.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the dynamic property.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the dynamic function.
        /// </summary>
        [DataMember]
        public Guid DynamicFunctionId { get; set; }

        /// <summary>
        /// Gets or sets the name of the dynamic function.
        /// </summary>
        [DataMember]
        public string DynamicFunctionName { get; set; }

        /// <summary>
        /// Gets or sets the name of the dynamic function category.
        /// </summary>
        [DataMember]
        public string DynamicFunctionCategory { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        [DataMember]
        public IEnumerable<DynamicPropertyParameterDto> Parameters { get; set; }

        /// <summary>
        /// Gets or sets the subordinate dynamic properties.
        /// </summary>
        [DataMember]
        public IEnumerable<DynamicPropertyDto> SubProperties { get; set; }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        [DataMember]
        public int Index { get; set; }
    }
}
