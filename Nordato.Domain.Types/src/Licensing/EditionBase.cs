/*
 * Abstract shape of a licensed edition: its Edition key, description, granted features, rank and
 * obsolete flag.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
	public abstract class EditionBase
	{
		#region Public Properties and Fields

		public abstract Edition Edition { get; }

		public abstract string Description { get; } 

         public abstract IList<ProductFeature> ProductFeatures { get; }

        public abstract int Rank { get; }

		public abstract bool IsObsolete { get; }

		#endregion
	}
}
