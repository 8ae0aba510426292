/*
 * Declares the AddFlag event action, which per its description creates a flag record for the
 * current file in an inventory database. It lists the three parameters it takes: title,
 * description and severity. There is no ProductFeatures override, so any feature value comes from
 * the base class.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Ti.Parameters;

namespace Nordato.Domain.Common.Template.Ti.EventActions
{
    public class AddFlagEventActionSpecification : EventActionSpecification
    {
        public override Guid Id
        {
            get { return Guid.Parse("4D23D978-A183-483B-AA68-3CC6714E153B"); }
        }

        public override String Name
        {
            get { return "AddFlag"; }
        }

        public override String DisplayName
        {
            get { return "Flag a File in Inventory"; }
        }

        public override String Description
        {
            get { return "Creates a flag record in the Illuminate inventory database for the current file."; }
        }
        public override IList<ParameterSpecification> Parameters
        {
            get
            {
                // Parameter order here is the order exposed to callers. A new list and new
                // parameter objects are made on every read.
                return new List<ParameterSpecification>
                    {
                        new FlagTitleParameterSpecification(),
                        new FlagDescriptionParameterSpecification(),
                        new FlagSeverityParameterSpecification()
                    };
            }
        }
    }
}
