/*
 * Placeholder entry meaning "no valid value" in a field. It is built from a shared definition with
 * a null value and rank -1. Its caption set returns null for every label set, ToString is empty
 * and Description is null. It equals any FieldValue whose Value is null and hashes to 0, as
 * FieldValue does for a null value.
 */
using Nordato.Domain.Types.MetadataSystem.Schemas;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    public class InvalidFieldValue : FieldValue
    {
        internal static readonly SchemaValue InvalidValueDefinition = new SchemaValue
        {
            SchemaValueId = System.Guid.Empty,
            ValueType = null,
            IsEnabled = true,
            IsVisible = true,
            Value = null,
            Rank = -1,
        };

        private readonly Field field;
        private readonly UnknownValueCaptionSet captionSet;

        public InvalidFieldValue(Field field, bool isSelected) : base(field, InvalidValueDefinition, null, string.Empty, isSelected)
        {
            this.field = field;
            this.Rank = -1;
            this.Caption = MetadataSystemConfiguration.RequiredFieldCaptions;
            this.captionSet = new UnknownValueCaptionSet(null);
        }

        /// <summary>
        /// A placeholder created without a flag starts selected.
        /// </summary>
        public InvalidFieldValue(Field field) : this(field, true)
        {
        }

        public override string ToString()
        {
            return string.Empty;
        }

        public override string Caption
        {
            // Empty when the field accepts unknown values, except on a DateField, which always
            // shows the configured required-field caption.
            get { return this.field != null && this.field.AllowUnknownValues && this.field.GetType() != typeof(DateField) ? string.Empty : MetadataSystemConfiguration.RequiredFieldCaptions; }
            // Writes are discarded, so the caption always comes from the getter.
            internal set { }
        }

        public override ICaptionSet Captions
        {
            get { return this.captionSet; }
        }

        public override string Description { get { return null; } }

        public override bool Equals(object obj)
        {
            return obj is FieldValue && ((FieldValue)obj).Value == null;
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
