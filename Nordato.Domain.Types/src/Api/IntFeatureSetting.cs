/*
 * Feature setting whose value is a 32-bit signed integer, which is zero when unset.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class IntFeatureSetting : FeatureSetting
    {
        [DataMember]
        public Int32 Value { get; set; }
    }
}
