namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The dynamic property parameter.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class DynamicPropertyParameterDto : DtoBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyParameterDto"/> class.
        /// </summary>
        public DynamicPropertyParameterDto()
        {
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [DataMember]
        public Guid DynamicPropertyParameterId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [DataMember]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the parameter is required.
        /// </summary>
        [DataMember]
        public bool Required { get; set; }

        /// <summary>
        /// Gets or sets the value restriction.
        /// </summary>
        [DataMember]
        public ParameterValueRestriction ValueMode { get; set; }

        /// <summary>
        /// Gets or sets the predefined values.
        /// </summary>
        [DataMember]
        public IEnumerable<string> PredefinedValues { get; set; }

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
