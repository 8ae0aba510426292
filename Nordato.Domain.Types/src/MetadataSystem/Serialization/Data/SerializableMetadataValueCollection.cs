/*
 * Keeps a list of SerializableMetadataValue items distinct under Matches, so string values are
 * compared case-insensitively. Add, SetTo and Remove accept a flat array and unwrap a single
 * nested object[], so both Add(new object[] { 1, 2 }) and SetTo(new object[] { 1, 2 }) work. SetTo
 * runs IsDifferent before it clears the list and refills it through Add, so callers learn whether
 * the content changed. All lookups are linear scans using Matches.
 */
namespace Nordato.Domain.Types.MetadataSystem.Serialization.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable]
    [CollectionDataContract(Name = "vals", Namespace = "http://nordato.com/ent/ws/1/d/metadata")]
    [XmlRoot(ElementName="vals", Namespace="http://nordato.com/ent/x/1/Metadata")]
    public sealed class SerializableMetadataValueCollection : Collection<SerializableMetadataValue>, IMetadataValueSet
    {
        public SerializableMetadataValueCollection()  {  }

        /// <summary>
        /// Each item is cloned so the copy doesn't share value objects with the source; a null
        /// source gives an empty collection.
        /// </summary>
        public SerializableMetadataValueCollection(SerializableMetadataValueCollection other) : this()
        {
            if (other != null)
            {
                foreach (var item in other)
                {
                    var clone = (SerializableMetadataValue)item.Clone();
                    if (clone != null)
                    {
                        base.Add(clone);
                    }
                }
            }
        }

         public bool IsEmpty
         {
             get
             {
                 return this.Count == 0;
             }
         }

        IMetadataValue IMetadataValueSet.this[int index]
        {
            get { return this[index]; }
        }

        /// <summary>
        /// Returns true when at least one new value was stored. Nulls and values matching an
        /// existing entry are skipped: with "abc" present, Add(new object[] { "ABC", 5, null })
        /// stores only 5 and returns true. An unsupported type throws, keeping any values added
        /// before it.
        /// </summary>
        public bool Add(object[] values)
        {
            if (values == null)
            {
                return false;
            }
            
            // Only one level of nesting is unwrapped, and only when the nested array is the sole
            // element.
            if ((values.Length == 1) && (values[0] is object[]))
            {
                values = (object[])values[0];
            }

            var successfullyAdded = false;
            if (values != null)
            {
                foreach (var value in values)
                {
                    // Each new value is added before the next is checked, so repeats within one
                    // call are skipped too.
                    if ((value == null) || this.Any(n => n.Matches(value)))
                    {
                        continue;
                    }

                    var newValue = new SerializableMetadataValue(value);
                    base.Add(newValue);

                    successfullyAdded = true;
                }
            }
            return successfullyAdded;
        }

        /// <summary>
        /// A null argument becomes an empty array, so SetTo(null) clears the collection. The return
        /// value says whether the old content differed from the new.
        /// </summary>
        public bool SetTo(params object[] values)
        {
            if (values == null)
            {
                values = new object[0];
            }

            if ((values.Length == 1) && (values[0] is object[]))
            {
                values = (object[])values[0];
            }

            // Must run before Clear, since it compares against the current content.
            var isDifferent = this.IsDifferent(values);
            this.Clear();
        
            if (values != null)
            {
                this.Add(values);
            }

            return isDifferent;
        }

        /// <summary>
        /// For each argument the first matching entry is removed; nulls and unmatched values are
        /// skipped, and the result is true if anything was removed.
        /// </summary>
        public bool Remove(params object[] values)
        {
            if (values == null) 
            { 
                return false; 
            }

            if ((values.Length == 1) && (values[0] is object[]))
            {
                values = (object[])values[0];
            }

            bool removed = false;
            foreach (var value in values)
            {
                var I = this.Find(value);
                if (I != null)
                {
                    removed |= base.Remove(I);
                }
            }
            return removed;
        }

        public SerializableMetadataValue Find(SerializableMetadataValue matchValue)
        {
            return (matchValue == null) 
                ? null 
                : this.Where(n => n.Matches(matchValue)).FirstOrDefault();
        }

        public SerializableMetadataValue Find(object matchValue)
        {
            return matchValue == null
                ? null
                : this.Where(n => n.Matches(matchValue)).FirstOrDefault();
        }

        /// <summary>
        /// A null array counts as having no values.
        /// </summary>
        public bool IsDifferent(object[] values)
        {
            return IsDifferent(values, values == null ? 0 : values.Length);
        }

        public bool IsDifferent(SerializableMetadataValueCollection values)
        {
            return IsDifferent(values.Select(n => n.Value).ToArray(), values.Count);
        }

        private bool IsDifferent(IEnumerable<object> otherValues, int otherValueCount)
        {
            // Against no values, the result is different exactly when this collection holds
            // something.
            if ((otherValues == null) || (otherValueCount == 0))
            {
                return !this.IsEmpty;
            }

            var result = false;
            if (this.Count != otherValueCount)
            {
                // Differing counts mean different unless every other value is null. For example,
                // an empty collection compared with {null, null} is not different.
                if (otherValues.All(n => n == null))
                {
                    return !this.IsEmpty;
                }
                result = true;
            }
            else
            {
                // With equal counts, order and string case are ignored: {"a", "b"} against {"B",
                // "A"} gives false.
                result = otherValues.Any(n => this.Find(n) == null);
            }

            return result;
        }

        IMetadataValue IMetadataValueSet.Find(object value)
        {
            return this.Find(value);
        }

        IEnumerable<IMetadataValue> IMetadataValueSet.ToEnumerable()
        {
            return this.Cast<IMetadataValue>();
        }
    }
}
