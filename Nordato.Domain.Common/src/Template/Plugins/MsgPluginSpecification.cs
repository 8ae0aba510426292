/*
 * Declares an enabled metadata plugin tied to ProductFeature.MetadataPluginMsg with Priority 9.
 * WritePriority is not overridden, so it stays at the base value 0, and neither AlwaysRead nor
 * AlwaysWrite is set.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class MsgPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("49B4A44B-E66F-497B-BB3F-E6DA3D45AD93"); }
		}

		public override int Priority
		{
			get { return 9; }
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
			return new List<ProductFeature> {ProductFeature.MetadataPluginMsg};
		}
	}
}
