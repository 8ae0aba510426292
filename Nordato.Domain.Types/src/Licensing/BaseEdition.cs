/*
 * Describes the Base edition: it points at Edition.Base, takes its description from the reflected
 * field name "Base", is marked obsolete with rank 5, and grants no product features.
 */
using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
    public class BaseEdition : EditionBase
    {
        #region Public Properties

        public override Edition Edition
        {
            get { return Edition.Base; }
        }

        public override string Description
        {
            get { return Edition.Name(Edition.Base); }
        }

        public override bool IsObsolete
        {
            get { return true; }
        }

        public override int Rank
        {
            get { return 5; }
        }

        public override IList<ProductFeature> ProductFeatures
        {
            get
            {
                // Returns a fresh empty list on every call, so anything a caller adds stays out of
                // this descriptor.
                return new List<ProductFeature>
                       {
                       };
            }
        }

        #endregion
    }
}
