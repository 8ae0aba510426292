/*
 * Declares an enabled metadata plugin tied to ProductFeature.MetadataPluginOffice2003Properties
 * with Priority 2. Only OpcCustomPropertiesPluginSpecification has a lower overridden Priority,
 * and WritePriority stays at the base value 0.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class Office2003CustomPropertiesPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("ABFD9C90-FD83-43BF-AC9F-5822041699F2"); }
		}

		public override int Priority
		{
			get { return 2; }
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
			return new List<ProductFeature> { ProductFeature.MetadataPluginOffice2003Properties };
		}
	}
}
