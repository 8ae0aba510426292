/*
 * Serializable base for the feature groups in FeatureGroups.cs, carrying an id, an internal name,
 * a multilingual display name and a display order as plain settable data.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    [KnownType( "GetKnownTypes")]
    public class FeatureDefinitionGroup : DtoBase
    {
        [PrimaryKeyProperty]
        [DataMember]
        public Guid FeatureDefinitionGroupId { get; set; }

        [DataMember]
        public string InternalName { get; set; }

        [DataMember]
        public Multilingual DisplayNameMultilingual { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Named by the KnownType attribute, so DataContractSerializer calls this static method to
        /// learn which extra types it may meet. It hands KnownTypesProvider this assembly and
        /// FeatureDefinitionGroup as the base type.
        /// </summary>
        internal static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesProvider.GetKnownTypesByInheritance(
                KnownTypeContext.Both,
                Assembly.GetExecutingAssembly(),
                new[]
                {
                    typeof(FeatureDefinitionGroup)
                }
            );
        }
    }
}
