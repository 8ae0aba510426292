/*
 * Extends FeatureDefinitionBase with a group, a display order and setting definitions, all
 * serialized as data members.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Nordato.Domain.Types.Api.ProductFeatures;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [DataContract(Namespace = "http://vendor.example/ent/ws/1/d/data"), KnownType("GetKnownTypes")]
    public class FeatureDefinition : FeatureDefinitionBase
    {     
        [DataMember]
        public FeatureDefinitionGroup FeatureDefinitionGroup { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public IList<FeatureSettingDefinition> FeatureSettingDefinitions { get; set; }

        /// <summary>
        /// The KnownType attribute names this method; DataContractSerializer calls it to learn
        /// which types may appear where FeatureDefinition is declared, here the list
        /// KnownTypesProvider returns for this assembly and base type.
        /// </summary>
        internal static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesProvider.GetKnownTypesByInheritance(KnownTypeContext.Both, Assembly.GetExecutingAssembly(), typeof(FeatureDefinition));
        }
    }
}
