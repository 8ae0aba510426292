/*
 * Declares an enabled plugin tied to ProductFeature.MultimediaEmbeddedMetadataPlugin with Priority
 * 7. WritePriority stays at the base value 0, and neither AlwaysRead nor AlwaysWrite is set.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class XmpPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("8A16F31E-C6FB-4E08-A1E5-621166BFC4E0"); }
		}

		public override int Priority
		{
			get { return 7; }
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
			return new List<ProductFeature> {ProductFeature.MultimediaEmbeddedMetadataPlugin};
		}
	}
}
