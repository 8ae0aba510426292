/*
 * Serves as the base for plugin descriptors. A subclass must supply Id, AlwaysRead, AlwaysWrite
 * and ProductFeatures, while Enabled, Priority and WritePriority default to false, 0 and 0 unless
 * overridden.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public abstract class PluginSpecification
	{
		public abstract Guid Id { get; }

		public virtual bool Enabled
		{
			get { return false; }
		}

		public virtual int Priority
		{
			get { return 0; }
		}

		public virtual int WritePriority
		{
			get { return 0; }
		}

		public abstract bool AlwaysRead { get; }
		public abstract bool AlwaysWrite { get; }

		public abstract IEnumerable<ProductFeature> ProductFeatures();
	}
}
