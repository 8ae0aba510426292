/*
 * A feature setting whose payload is a DateTime Value; because it is not nullable, an unset value
 * is DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Domain.Types.Api
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class DateFeatureSetting : FeatureSetting
    {
        [DataMember]
        public DateTime Value { get; set; }
    }

}
