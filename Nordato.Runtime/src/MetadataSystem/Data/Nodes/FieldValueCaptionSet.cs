/*
 * Looks up a schema value's caption in one named label set of the schema. It finds the first label
 * set whose name matches ignoring case and surrounding whitespace, then the first label carrying
 * the value's SchemaValueId. The result is null when either the label set or the label is missing.
 */
using System;
using System.Linq;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    public class FieldValueCaptionSet : ICaptionSet
    {
        private readonly Schema schema;
        private readonly SchemaValue def;

        public FieldValueCaptionSet(Schema schema, SchemaValue valueDefinition)
        {
            schema.CheckNotNull(nameof(schema));
            valueDefinition.CheckNotNull(nameof(valueDefinition));
            this.schema = schema;
            this.def = valueDefinition;
        }

        public Multilingual this[string labelSetName]
        {
            get
            {
                // Prefixing with string.Empty turns a null name into "" before Trim, so a null
                // name matches only an empty set name.
                LabelSet labelset = this.schema.LabelSets.Where(n => String.Equals(n.Name, (string.Empty + labelSetName).Trim(), StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                return labelset == null ? null : labelset.SchemaValueLabels.Where(n => n.SchemaValueId == this.def.SchemaValueId).Select(n => n.LabelMultilingual).FirstOrDefault();
            }
        }
    }
}
