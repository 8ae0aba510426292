/*
 * Changes only the Id of the Environment property. The name "Environment" and the flexible flag
 * are inherited.
 */
using System;

namespace Nordato.Domain.Common.Template.Shared.Properties
{
    public class TiEnvironmentEventPropertySpecification : EnvironmentEventPropertySpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("2648BCF7-E41B-4598-A85A-69B9026D2A12"); }
        }
    }
}
