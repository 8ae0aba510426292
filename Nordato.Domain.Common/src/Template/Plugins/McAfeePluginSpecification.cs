/*
 * Declares a disabled metadata plugin tied to ProductFeature.MetadataPluginMcAfee. Its Priority of
 * 98 is second only to AdsPluginSpecification's 99.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class McAfeePluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("D7528860-EE78-4D03-A58C-29DF42ADF3A1"); }
		}

		public override int Priority
		{
			get { return 98; }
		}

		public override int WritePriority
		{
			// This is the highest write priority here. Ads has 1 and every other specification
			// inherits 0.
			get { return 2; }
		}

		public override bool Enabled
		{
			get { return false; }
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
			return new List<ProductFeature> {ProductFeature.MetadataPluginMcAfee};
		}
	}
}
