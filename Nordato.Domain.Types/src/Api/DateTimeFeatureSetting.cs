/*
 * Holds a single DateTime value as a feature setting, serialized with object references preserved.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
   public class DateTimeFeatureSetting : FeatureSetting
   {
      [DataMember]
      public DateTime Value { get; set; }
   }
}
