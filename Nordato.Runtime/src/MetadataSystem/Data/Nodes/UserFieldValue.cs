/*
 * Entry for a value the user supplied that is not defined in the schema, built on a shared
 * definition. IsUndefinedEntry is true, the description is null, and every label set returns the
 * caption the controller made from the value.
 */
using System;
using Nordato.Domain.Types.MetadataSystem.Schemas;
using Nordato.Domain.Types.MetadataSystem.Serialization.Data;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    public class UserFieldValue : FieldValue
    {
        internal static readonly SchemaValue UnknownValueDefinition = new SchemaValue
        {
            SchemaValueId = Guid.Parse("10000000-0000-0000-0000-000000000000"),
            ValueType = null,
            IsEnabled = true,
            IsVisible = true,
            Rank = -1
        };

        private readonly UnknownValueCaptionSet captionSet;

        public UserFieldValue(Field field, object value, bool isSelected = true) : base(field, UnknownValueDefinition, value)
        {
            // Replaces the base caption with the controller's caption for the stored value. The
            // same text then serves every label set.
            this.Caption = this.Field.Controller.GetValueCaption(field, this.Value);
            this.captionSet = new UnknownValueCaptionSet(this.Caption);
            // The entry starts selected.
            this.isSelected = true;
        }

        public override bool IsUndefinedEntry { get { return true; } }

        public override ICaptionSet Captions
        {
            get { return this.captionSet; }
        }

        public override string Description { get { return null; } }
    }
}
