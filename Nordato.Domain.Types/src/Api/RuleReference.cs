/*
 * A light pointer to a rule by name, id and index. It serves as a parent rule, as an entry in a
 * branch's child list and as a step in a rule's location path. ParentBranch is a plain bool.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives

    #endregion

    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class RuleReference : DtoBase
    {

        public RuleReference()
        {
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public System.Guid RuleId { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public bool ParentBranch { get; set; }

    }
}
