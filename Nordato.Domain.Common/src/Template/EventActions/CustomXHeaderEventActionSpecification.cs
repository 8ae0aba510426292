/*
 * Custom X-Header action with a fixed id: its three parameters give the header name, the tag value
 * and an encryption key, and it is tied to the custom X-Header product feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class CustomXHeaderEventActionSpecification : EventActionSpecification
	{
		public override Guid Id => Guid.Parse("407557ed-7e6e-4357-adfe-4f3237d20b9f");
		public override string Name => "Custom X-Header";
		public override string DisplayName => "Custom X-Header";
		public override string Description => "Applies a custom X-Header to the outgoing message";

		/// <summary>
		/// Rebuilt on every read; the order name, tag, key is the order consumers see.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new XHeaderNameParameterSpecification(),
			new XHeaderTagParameterSpecification(),
			new XHeaderEncryptionKeyParameterSpecification()
		};

		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.CustomXHeader
		};
	}
}
