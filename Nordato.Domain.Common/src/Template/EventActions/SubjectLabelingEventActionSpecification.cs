/*
 * Declares the Subject Labeling event action as fixed data. It has a fixed id, the same text for
 * Name and DisplayName, three labeling parameters, and the SubjectLineMarking product feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class SubjectLabelingEventActionSpecification : EventActionSpecification
	{
        public override Guid Id
        {
            get { return Guid.Parse("8746a08e-3bb1-4b73-b016-5b262da9659f"); }
        }

        public override string Name
        {
            get { return "Subject Labeling"; }
        }

        public override string DisplayName
        {
            get { return "Subject Labeling"; }
        }

        public override string Description
        {
            get { return "Defines a Subject Label for email messages"; }
        }

        public override IList<ParameterSpecification> Parameters
        {
            // The parameters come in a fixed order: tag location, bracket, then tag. A new list of
            // new instances is built on each get, so edits to the returned list do not persist.
            get { return new List<ParameterSpecification>
	        {
	            new SubjectLabelingTagLocationParameterSpecification(),
                new SubjectLabelingBracketParameterSpecification(),
                new SubjectLabelingTagParameterSpecification()
	        };}
        }

	    public override IEnumerable<ProductFeature> ProductFeatures
	    {
            get { return new List<ProductFeature> { ProductFeature.SubjectLineMarking }; }
	    }
	}
}
