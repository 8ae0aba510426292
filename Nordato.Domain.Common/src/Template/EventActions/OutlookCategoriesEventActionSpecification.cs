/*
 * Categories action with a fixed id and a single category tag parameter, tied to the categories
 * product feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class OutlookCategoriesEventActionSpecification : EventActionSpecification
	{
		public override Guid Id => Guid.Parse("45586ec9-1bb4-46cb-82dc-740b6c0ec1cf");
		public override string Name => "Outlook Categories";
		public override string DisplayName => "Outlook Categories";
		public override string Description => "Populates labels into Outlook categories";

		/// <summary>
		/// Both lists are rebuilt on each read, holding one element each, so repeated reads give
		/// equal contents but distinct objects.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new OutlookCategoryTagParameterSpecification()
		};

		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.OutlookCategories
		};
	}
}
