/*
 * One value offered by a value-set provider, carried as text with an optional caption, index and
 * rank, and serialized under one-letter member names. Equality and hashing look only at
 * ValueAsText, compared ordinally, so entries that differ only in caption, index or rank are
 * equal, while "a" and "A" are not.
 */
namespace Nordato.Domain.Types.MetadataSystem.ValueSetProvider
{
    using System.Runtime.Serialization;

    [DataContract(Name = "PV", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    public class ProviderValue
    {
        public ProviderValue(){}

        public ProviderValue(string value, string caption = null, int index = 0, int rank = 0)
        {
            ValueAsText = value;
            Caption = caption;
            Index = index;
            Rank = rank;
        }

        [DataMember(Name = "V", IsRequired = true)]
        public string ValueAsText { get; set; }

        /// <summary>
        /// With EmitDefaultValue off, a null caption and a zero index or rank are left out of the
        /// payload and read back as their defaults.
        /// </summary>
        [DataMember(Name = "C", EmitDefaultValue = false, IsRequired = false)]
        public string Caption { get; set; }

        [DataMember(Name = "I", EmitDefaultValue = false, IsRequired = false)]
        public int Index { get; set; }

        [DataMember(Name = "R", EmitDefaultValue = false, IsRequired = false)]
        public int Rank { get; set; }

        /// <summary>
        /// Lets plain strings be used wherever a ProviderValue is expected, with no caption and
        /// zero index and rank.
        /// </summary>
        public static implicit operator ProviderValue(string value)
        {
            return new ProviderValue(value);
        }

        public override bool Equals(object obj)
        {
            var pv = obj as ProviderValue;
            if (pv != null)
            {
                return string.Equals(pv.ValueAsText, this.ValueAsText, System.StringComparison.Ordinal);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return this.ValueAsText.GetHashCode();
        }
    }
}
