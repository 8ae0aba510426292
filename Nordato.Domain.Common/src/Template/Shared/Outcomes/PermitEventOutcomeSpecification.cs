/*
 * Defines the Permit event outcome. Its outcome code, "Permit", doubles as its description.
 */
using System;

namespace Nordato.Domain.Common.Template.Shared.Outcomes
{
    public class PermitEventOutcomeSpecification : EventOutcomeSpecification
    {
        public override Guid Id
        {
            // The lowercase Guid string parses to the same value as its uppercase form, because
            // Guid.Parse ignores case.
            get { return Guid.Parse("c89963eb-0b4e-46aa-b84c-71a9213eb353"); }
        }

        public override string OutcomeCode
        {
            get { return "Permit"; }
        }

        public override string Description
        {
            get { return "Permit"; }
        }
    }
}
