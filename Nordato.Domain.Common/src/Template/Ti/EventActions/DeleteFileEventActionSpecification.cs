/*
 * Declares the DeleteFile action, which removes the current file. It declares the FileOperations
 * feature and takes a single force-delete parameter.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class DeleteFileEventActionSpecification : EventActionSpecification
    {
        public override Guid Id { get { return Guid.Parse("4ef46bbd-0f3d-4e69-846d-164344629dc4"); } }
        public override String Name { get { return "DeleteFile"; } }
        public override String DisplayName { get { return "Delete File"; } }
        public override String Description { get { return "Deletes the current file from the location specified."; } }

        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.FileOperations }; } }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Only the force flag is listed. There is no destination or location-type
                // parameter as in the copy and move actions.
                return new List<ParameterSpecification>
                {
                    new ForceDeleteParameterSpecification()
                };
            }
        }

    }
}
