/*
 * Declares an enabled metadata plugin tied to ProductFeature.MetadataPluginPdf with Priority 5.
 * WritePriority stays at 0, and neither AlwaysRead nor AlwaysWrite is set.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class PdfPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("5F4A08B7-1212-4A7D-86AB-E52D21B35FBA"); }
		}

		public override int Priority
		{
			get { return 5; }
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
			return new List<ProductFeature> {ProductFeature.MetadataPluginPdf};
		}
	}
}
