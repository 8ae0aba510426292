namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The dynamic function reference.
    /// </summary>
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy", IsReference = true)]
    public class DynamicFunctionReference
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [DataMember]
        public Guid FunctionId { get; set; }

        /// <summary>
        /// Gets or sets the function category.
        /// </summary>
        [DataMember]
        public string FunctionCategory { get; set; }

        /// <summary>
        /// Gets or sets the name of the function.
        /// </summary>
        [DataMember]
        public string FunctionName { get; set; }

        /// <summary>
        /// Gets or sets the parameters.
        /// </summary>
        [DataMember]
        public IEnumerable<DynamicPropertyParameterDto> Parameters { get; set; }
    }
}
