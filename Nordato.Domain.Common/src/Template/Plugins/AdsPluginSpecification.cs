/*
 * Declares an enabled metadata plugin tied to ProductFeature.MetadataPluginAds. Its Priority of 99
 * is the highest among the plugin specifications here, and its WritePriority is 1.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class AdsPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("9DF94522-C4F0-4260-8FA1-9EDC73C21B45"); }
		}

		public override int Priority
		{
			get { return 99; }
		}

		public override int WritePriority
		{
			get { return 1; }
		}

		public override bool Enabled
		{
			get { return true; }
		}

		public override bool AlwaysRead
		{
			get { return false; }
		}

		/// <summary>
		/// This is the only specification here with AlwaysWrite set to true; AlwaysRead stays
		/// false.
		/// </summary>
		public override bool AlwaysWrite
		{
			get { return true; }
		}

		public override IEnumerable<ProductFeature> ProductFeatures()
		{
			return new List<ProductFeature>
			{
				ProductFeature.MetadataPluginAds,
			};
		}
	}
}
