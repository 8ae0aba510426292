/*
 * Feature setting whose value is a DateTime, the same shape as the date-time setting.
 */
namespace Nordato.Domain.Types.Api
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
   public class TimeFeatureSetting : FeatureSetting
   {
      [DataMember]
      public DateTime Value { get; set; }
   }
}
