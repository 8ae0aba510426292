/*
 * Declares an enabled metadata plugin tied to ProductFeature.MetadataPluginOffice2003 with
 * Priority 4 and the base WritePriority of 0. Its members are listed in a different order from its
 * siblings, which changes nothing.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class Office2003PluginSpecification : PluginSpecification
	{
		public override bool AlwaysRead
		{
			get { return false; }
		}

		public override bool AlwaysWrite
		{
			get { return false; }
		}

		public override bool Enabled
		{
			get { return true; }
		}

		public override Guid Id
		{
			get { return new Guid("C5FFF58B-4149-4C60-8334-DBFA1DA4767A"); }
		}

		public override int Priority
		{
			get { return 4; }
		}

		public override IEnumerable<ProductFeature> ProductFeatures()
		{
			return new List<ProductFeature> {ProductFeature.MetadataPluginOffice2003};
		}
	}
}
