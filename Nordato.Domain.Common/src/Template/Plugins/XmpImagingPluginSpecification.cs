/*
 * Declares an enabled plugin tied to ProductFeature.ImagingEmbeddedMetadataPlugin with Priority 8.
 * WritePriority stays at the base value 0, and neither AlwaysRead nor AlwaysWrite is set.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class XmpImagingPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("BAEC65F6-37E9-4F60-B8BB-B1F6019187D3"); }
		}

		public override int Priority
		{
			get { return 8; }
		}

		public override bool Enabled
		{
			get { return true; }
		}

		public override bool AlwaysRead
		{
			get { return false; }
		}

		public override bool AlwaysWrite
		{
			get { return false; }
		}

		public override IEnumerable<ProductFeature> ProductFeatures()
		{
			return new List<ProductFeature> {ProductFeature.ImagingEmbeddedMetadataPlugin};
		}
	}
}
