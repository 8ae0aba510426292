/*
 * Declares a metadata plugin tied to ProductFeature.MetadataPluginFCI with Priority 10, but it is
 * switched off: Enabled is false and neither AlwaysRead nor AlwaysWrite is set.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class FciPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("ACAD8B5A-3FA3-4ADB-A209-8791F1DB07E4"); }
		}

		public override int Priority
		{
			get { return 10; }
		}

		/// <summary>
		/// This is the same value the base class would give without the override.
		/// </summary>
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
			return new List<ProductFeature>
			{
				ProductFeature.MetadataPluginFCI,
			};
		}
	}
}
