/*
 * Declares the CopyFile action, which copies the current file to a destination. It is tied to the
 * FileOperations feature, like the move, rename and delete actions. Its three parameters say where
 * to copy the file, what kind of location that is, and whether to force the copy.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class CopyFileEventActionSpecification : EventActionSpecification
    {
        public override Guid Id { get { return Guid.Parse("fd4583c2-6514-40ae-907f-be2aaf0cdf50"); } }
        public override String Name { get { return "CopyFile"; } }
        public override String DisplayName { get { return "Copy File"; } }
        public override String Description { get { return "Copies the current file to the destination specified."; } }

        /// <summary>
        /// A new one-item list is returned on each read. FileOperations is the only feature this
        /// action declares.
        /// </summary>
        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.FileOperations }; } }

        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Destination and location type are shared with MoveFile. The third parameter is
                // the copy-specific force flag.
                return new List<ParameterSpecification>
                    {
                        new DestinationParameterSpecification(),
                        new LocationTypeParameterSpecification(),
                        new ForceCopyParameterSpecification()
                    };
            }
        }
    }
}
