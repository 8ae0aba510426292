/*
 * Declares an enabled metadata plugin tied to ProductFeature.MetadataPluginOpc with Priority 3.
 * WritePriority stays at 0, and neither AlwaysRead nor AlwaysWrite is set.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class OpcPluginSpecfication : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("D0D47BCF-B81C-4D5A-9C63-91A0E7DB4B25"); }
		}

		public override int Priority
		{
			get { return 3; }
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
			return new List<ProductFeature> { ProductFeature.MetadataPluginOpc };
		}
	}
}
