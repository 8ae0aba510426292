/*
 * Feature setting whose value is a collection of child features. AddFeature builds a new child
 * from the definition's child feature definition and fills it with one new setting for each
 * setting definition. It then appends the child to Value and returns it.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
   public class FeatureListFeatureSetting : FeatureSetting
   {
      [DataMember]
      public Collection<Feature> Value { get; set; }

      public Feature AddFeature()
      {
         var aFeature = new Feature()
         {
            FeatureSettings = new List<FeatureSetting>(),
            FeatureDefinition = FeatureSettingDefinition.ChildFeatureDefinition
         };

         foreach (var fsdef in aFeature.FeatureDefinition.FeatureSettingDefinitions)
         {
            // Each new setting is linked to the definition that produced it before it is added to
            // the child feature.
            var fs = fsdef.NewFeatureSetting();
            fs.FeatureSettingDefinition = fsdef;
            aFeature.FeatureSettings.Add(fs);
         }

         // Value must already hold a collection before AddFeature is called, because this method
         // never creates one.
         this.Value.Add(aFeature);

         return aFeature;
      }
   }
}
