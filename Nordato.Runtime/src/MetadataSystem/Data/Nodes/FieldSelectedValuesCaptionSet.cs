/*
 * Collects, for one label set name, the captions of every selected value of a field in the field's
 * value order, skipping values that have no caption in that set. Each read of the indexer builds a
 * new list from the current selections.
 */
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    public class FieldSelectedValuesCaptionSet
    {
        private readonly Field field;

        public FieldSelectedValuesCaptionSet(Field field)
        {
            // A null field is rejected at construction, so the indexer never checks it.
            field.CheckNotNull(nameof(field));
            this.field = field;
        }

        public List<Multilingual> this[string labelSetName]
        {
            get
            {
                var captions = new List<Multilingual>();
                foreach (var fieldValue in this.field.FieldValues.Where(n => n.IsSelected))
                {
                    Multilingual caption = fieldValue.Captions[labelSetName];
                    if (caption != null)
                    {
                        captions.Add(caption);
                    }
                }
                return captions;
            }
        }
    }
}
