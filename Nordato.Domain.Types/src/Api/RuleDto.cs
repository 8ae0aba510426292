/*
 * The full serializable form of a rule: its name, order, enable flags, an Expression string with
 * context filters, and a true and a false branch. Branches can nest further RuleDtos, so one
 * RuleDto can be the root of a whole rule tree.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives

    #endregion

    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class RuleDto : DtoBase, IEcaDto
    {
        public RuleDto()
        {
        }

        [DataMember]
        public System.Guid RuleId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Enabled and EffectiveEnabled are separate members. Nothing here derives one from the
        /// other, so whoever fills the object must set both.
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public bool TemplateRule { get; set; }

        [DataMember]
        public bool EffectiveEnabled { get; set; }

        [DataMember]
        public string Expression { get; set; }

        [DataMember]
        public ContextFilterMatchMode ContextFilterMatchMode { get; set; }

        [DataMember]
        public IEnumerable<string> ContextFilters { get; set; }

        [DataMember]
        public RuleBranchDto TrueBranch { get; set; }

        [DataMember]
        public RuleBranchDto FalseBranch { get; set; }

        /// <summary>
        /// IsRequired = false lets a payload omit this member, in which case the property stays
        /// null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public EventPropertyReference TargetProperty { get; set; }

        [DataMember]
        public IEnumerable<CustomSettingsDto> CustomSettings { get; set; }

        [DataMember]
        public RuleContext RuleContext { get; set; }
    }
}
