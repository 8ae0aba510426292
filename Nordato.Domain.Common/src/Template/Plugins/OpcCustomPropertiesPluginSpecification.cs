/*
 * Declares an enabled metadata plugin tied to ProductFeature.MetadataPluginOpcProperties. Its
 * Priority of 1 is the lowest overridden value among these specifications, just above the base
 * default of 0.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class OpcCustomPropertiesPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("26A713B3-2654-4B82-9816-5762A4F9EA57"); }
		}

		public override int Priority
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

		public override bool AlwaysWrite
		{
			get { return false; }
		}

		public override IEnumerable<ProductFeature> ProductFeatures()
		{
			return new List<ProductFeature> {ProductFeature.MetadataPluginOpcProperties};
		}
	}
}
