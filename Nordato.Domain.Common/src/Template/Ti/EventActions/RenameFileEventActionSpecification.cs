/*
 * Declares the RenameFile action, which gives the current file a new name. It declares the
 * FileOperations feature and takes two parameters: the new file name and a force flag.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class RenameFileEventActionSpecification : EventActionSpecification
    {
        public override Guid Id { get { return Guid.Parse("CEAF6992-383C-4A4E-B903-1396427DB238"); } }
        public override String Name { get { return "RenameFile"; } }
        public override String DisplayName { get { return "Rename File"; } }
        public override String Description { get { return "Renames the current file."; } }
        public override IEnumerable<ProductFeature> ProductFeatures { get { return new List<ProductFeature> { ProductFeature.FileOperations }; } }
 
        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // No destination is listed because renaming keeps the file where it is. The list
                // is rebuilt on every read, with the new name first and the force flag second.
                return new List<ParameterSpecification>
                    {
                        new NewFileNameParameterSpecification(),
                        new ForceRenameParameterSpecification()
                    };
            }
        }
    }
}
