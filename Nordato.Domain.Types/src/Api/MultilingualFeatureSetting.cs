/*
 * Feature setting whose value is a single string, the same shape as the plain string setting.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class MultilingualFeatureSetting : FeatureSetting
    {
        [DataMember]
        public String Value { get; set; }
    }
}
