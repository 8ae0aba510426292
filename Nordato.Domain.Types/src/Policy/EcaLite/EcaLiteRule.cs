/*
 * Data-contract node of a policy tree that carries both rule members and policy members. It holds
 * a condition, nested Rules and FalseRules, and separate outcome codes, actions, assignments and
 * continue values for the true and false sides. Every serialized member sets EmitDefaultValue to
 * false, so null strings and lists are left out, and so are zero values of Continue and
 * FalseContinue.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Policy.EcaLite
{
    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/policy")]
    public class EcaLiteRule
    {
        // Primary Rule Information
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ForEach { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string DefaultOutcome { get; set; }

        /// <summary>
        /// IgnoreDataMember keeps this out of serialized output, so a deserialized rule starts with
        /// it null.
        /// </summary>
        [IgnoreDataMember]
        public IList<EcaLiteEventProperty> CachedProperties { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteDynamic> Dynamics { get; set; }

        // Rule specific

        [DataMember(EmitDefaultValue = false)]
        public string Condition { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteRule> Rules { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteRule> FalseRules { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ContextFilter { get; set; }

        // Policy specific

        [DataMember(EmitDefaultValue = false)]
        public string OutcomeCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string FalseOutcomeCode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteAction> Actions { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteAction> FalseActions { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteAssign> Assignments { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteAssign> FalseAssignments { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IList<EcaLiteEventProperty> Properties { get; set; }

        /// <summary>
        /// After a serialize and deserialize round trip, a value of 0 cannot be told apart from a
        /// missing member.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Continue { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int FalseContinue { get; set; }
    }
}
