/*
 * Describes the Set Document Server Properties action, with a name parameter and a value
 * parameter, tied to the SetDocumentServerProperties product feature. Like the other actions, it
 * returns fixed strings and GUID and builds new lists on each read.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Tco.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.Tco.EventActions
{
    public class SetDocumentServerPropertiesEventActionSpecification : EventActionSpecification
    {
        public override Guid Id { get { return Guid.Parse("8400C9AF-A78E-4EF9-A0FC-B589D61310A8");} }
        public override string Name { get { return "Set Document Server Properties"; } }
        public override string DisplayName { get { return "Set Document Server Properties"; } }
        public override string Description { get { return "Sets the document server properties"; } }

        public override IEnumerable<ProductFeature> ProductFeatures
        {
            get { return new List<ProductFeature>{ProductFeature.SetDocumentServerProperties}; }
        }

        /// <summary>
        /// The two parameters are created fresh on each read, name first and value second, matching
        /// the custom properties action's layout.
        /// </summary>
        public override IList<ParameterSpecification> Parameters { get { return new List<ParameterSpecification>
        {
            new SetDocumentServerPropertiesNameParameterSpecification(),
            new SetDocumentServerPropertiesValueParameterSpecification()
        }; } }
    }
}
