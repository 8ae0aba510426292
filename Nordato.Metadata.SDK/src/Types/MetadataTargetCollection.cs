/*
 * Wraps a settable list of metadata targets; Any and First need Targets assigned, and First throws
 * when it is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Nordato.Plugin.Interface;

namespace Nordato.Metadata.SDK.Types
{
    public class MetadataTargetCollection
    {
        public List<IMetadataTarget> Targets { get; set; }

        public bool Any()
        {
            return Targets.Count > 0;
        }

        public IMetadataTarget First()
        {
            return Targets.First();
        }
    }
}
