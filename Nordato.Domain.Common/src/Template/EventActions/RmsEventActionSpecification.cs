/*
 * Rights-protection action with a fixed id whose only parameter selects the RMS template to apply,
 * tied to the RMS integration feature.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class RmsEventActionSpecification : EventActionSpecification
	{
		public override Guid Id => Guid.Parse("cc381432-1bfb-47a1-b8d5-ce4151307e4f");
		public override string Name => "Apply RMS to Messages";
		public override string DisplayName => "Apply RMS to Messages";
		public override string Description => "Applies RMS permissions";

		/// <summary>
		/// Parameters and ProductFeatures each return a fresh one-element list per read.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new RmsTemplateParameterSpecification()
		};

		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.RmsIntegration
		};
	}
}
