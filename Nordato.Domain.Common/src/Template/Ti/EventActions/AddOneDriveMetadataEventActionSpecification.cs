/*
 * Declares an action that sets OneDrive metadata through the same single
 * SetMetadataParameterSpecification that the SharePoint action uses. Its Name and DisplayName are
 * the same spaced text. It declares no ProductFeatures of its own, so the base value applies.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class AddOneDriveMetadataEventActionSpecification : EventActionSpecification
    {
        public override Guid Id { get { return Guid.Parse("DA85AAF2-4F68-43B3-B858-331554C7195C"); } }
        public override String Name { get { return "Add OneDrive metadata"; } }
        public override String DisplayName { get { return "Add OneDrive metadata"; } }
        public override String Description { get { return "Sets OneDrive metadata to the specified value"; } }

        public override IList<ParameterSpecification> Parameters
        {
            get { return new List<ParameterSpecification> { new SetMetadataParameterSpecification() }; }
        }
    }
}
