/*
 * One branch of a rule, used as RuleDto.TrueBranch or FalseBranch. RuleDtos can hold full child
 * rules that have branches of their own, so rules form a tree. IsReference lets the serializer
 * walk that tree without duplicating shared nodes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/policy", IsReference = true)]
    public class RuleBranchDto : DtoBase
    {
        public RuleBranchDto()
        {
        }

        [DataMember]
        public Guid RuleBranchId { get; set; }

        [DataMember]
        public ContinueBehavior ContinueBehavior { get; set; }

        [DataMember]
        public IEnumerable<PolicyActionReference> Actions { get; set; }

        [DataMember]
        public IEnumerable<RuleReference> Rules { get; set; }

        [DataMember]
        public IEnumerable<RuleDto> RuleDtos { get; set; }

        [DataMember]
        public IEnumerable<DynamicPropertyAssignmentDto> DynamicPropertyAssignments { get; set; }

        /// <summary>
        /// This is not nullable, so an unset outcome is sent as Guid.Empty rather than left out.
        /// </summary>
        [DataMember]
        public Guid EventOutcomeId { get; set; }
    }
}
