/*
 * Defines the Deny event outcome. Its fixed Id and outcome code, "Deny", are also reused as its
 * description.
 */
using System;

namespace Nordato.Domain.Common.Template.Shared.Outcomes
{
    public class DenyEventOutcomeSpecification : EventOutcomeSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("D76A92D5-4CF8-4CD5-9F53-9C7B14908247"); }
        }

        public override string OutcomeCode
        {
            get { return "Deny"; }
        }

        public override string Description
        {
            get { return "Deny"; }
        }
    }
}
