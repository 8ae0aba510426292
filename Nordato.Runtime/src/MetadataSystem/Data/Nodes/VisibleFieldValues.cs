/*
 * Live view over a ValueSet that shows only entries that are enabled, visible and not
 * user-entered. Enumeration filters the set afresh each time, while Count and the
 * CollectionChanged events change only when Update runs. Update compares current visibility
 * against the previously visible entries the caller passes in, so that list has to reflect the
 * state before the change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
    /// <summary>
    /// Represents a collection with only the current visible fields.
    /// </summary>
    public class VisibleFieldValues : INotifyCollectionChanged, IEnumerable<FieldValue>
    {
        private readonly ValueSet valueSet;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisibleFieldValues"/> class.
        /// </summary>
        /// <param name="valueSet">The value set.</param>
        public VisibleFieldValues(ValueSet valueSet)
        {
            this.valueSet = valueSet;
        }

        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #region Method - OnCollectionChanged

        protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            this.CollectionChanged?.Invoke(sender, args);
        }

        #endregion

        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <param name="previouslyVisibleValues">The previously visible values.</param>
        public void Update(IList<FieldValue> previouslyVisibleValues)
        {
            // Count is rebuilt from zero on every update.
            this.Count = 0;
            int index = 0;
            foreach (FieldValue fieldValue in this.valueSet.Where(fv => !(fv is UserFieldValue)))
            {
                // Contains relies on FieldValue.Equals, which compares values, so an entry counts
                // as previously visible if an entry with an equal value was.
                bool previousVisibilityState = previouslyVisibleValues.Contains(fieldValue);

                if (fieldValue.IsVisible && fieldValue.IsEnabled)
                {
                    this.Count++;
                    // Add events fire only for newly visible entries. The index is the entry's
                    // position among the currently visible ones, so the third visible entry gets
                    // index 2.
                    if (!previousVisibilityState)
                    {
                        OnCollectionChanged(
                            this,
                            new NotifyCollectionChangedEventArgs(
                                NotifyCollectionChangedAction.Add,
                                new[] {fieldValue},
                                index));
                    }

                    index++;
                }
                else if ((!fieldValue.IsEnabled || !fieldValue.IsVisible) && previousVisibilityState)
                {
                    // The Remove index is the running count of visible entries before this one. It
                    // is not advanced, so the entries that follow continue from the same position.
                    this.OnCollectionChanged(
                        this,
                        new NotifyCollectionChangedEventArgs(
                            NotifyCollectionChangedAction.Remove,
                            new[] {fieldValue},
                            index));
                }
            }
        }

        #region IEnumerable<FieldValue> and IEnumerable Members

        public IEnumerator<FieldValue> GetEnumerator()
        {
            // No snapshot is taken, so enumeration reflects the flags at the time it runs and can
            // differ from Count until Update is called.
            return this.valueSet.Where(n => n.IsEnabled && n.IsVisible && !(n is UserFieldValue)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerable<FieldValue> and IEnumerable Members

        /// <summary>
        /// Gets the number of visible field values.
        /// </summary>
        public int Count { get; private set; }
    }
}
