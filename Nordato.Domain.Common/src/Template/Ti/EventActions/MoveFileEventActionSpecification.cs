/*
 * Declares the MoveFile action, which moves the current file to a given location. It declares the
 * FileOperations feature and takes a destination, a location type and a force flag, in that order.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class MoveFileEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("1025DFDF-63F2-4242-8285-7FBF080C1DDB"); }
        }

        public override String Name
        {
            get { return "MoveFile"; }
        }

        public override String DisplayName
        {
            get { return "Move File"; }
        }

        public override String Description
        {
            get { return "Moves the current file to the specified location."; }
        }

        /// <summary>
        /// This is the same FileOperations declaration as copy, rename and delete, built as a new
        /// list on each read.
        /// </summary>
        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.FileOperations }; } }
 
        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // The first two parameter classes are the ones CopyFile uses. Only the force
                // parameter is specific to moving.
                return new List<ParameterSpecification>
                    {
                        new DestinationParameterSpecification(),
                        new LocationTypeParameterSpecification(),
                        new ForceMoveParameterSpecification()
                    };
            }
        }
    }
}
