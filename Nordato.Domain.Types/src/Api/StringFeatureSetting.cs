/*
 * Feature setting holding one string value; the HTML text setting derives from it.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class StringFeatureSetting : FeatureSetting
    {
        [DataMember]
        public string Value { get; set; }
    }
}
