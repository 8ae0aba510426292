/*
 * Declares the AddSharePointMetadata action, which sets SharePoint metadata through a single
 * SetMetadataParameterSpecification. The OneDrive action uses the same parameter.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class AddSharePointMetadataEventActionSpecification : EventActionSpecification
    {
        public override Guid Id { get { return Guid.Parse("87DAB2AB-D6B8-4854-9EA1-F0368B63D69B"); } }
        public override String Name { get { return "AddSharePointMetadata"; } }
        public override String DisplayName { get { return "Add SharePoint metadata"; } }
        public override String Description { get { return "Sets SharePoint metadata to the specified value"; } }

        public override IList<ParameterSpecification> Parameters
        {
            // A fresh single-parameter list is built on each read. There is no ProductFeatures
            // override, so the base value applies.
            get { return new List<ParameterSpecification> { new SetMetadataParameterSpecification() }; }
        }
    }
}
