using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Nordato.Domain.Types.Extensions;

namespace Nordato.Runtime.MetadataSystem.Data.Nodes
{
	/// <summary>
	/// Small wrapper class around an observable collection of FieldValue values.
	/// </summary>
	public class ValueSet : IEnumerable<FieldValue>, INotifyCollectionChanged
	{
		private bool showInvalidField = false;
		private readonly FieldValue invalid;
		private readonly Collection<FieldValue> values = new Collection<FieldValue>();

		/// <summary>
		/// Creates a default empty collection.
		/// </summary>
		public ValueSet()
		{
		}

		/// <summary>
		/// Attaches an initial set of FieldValues to the value set.
		/// </summary>
		/// <param name="initiaValues"></param>
		public ValueSet(IEnumerable<FieldValue> initiaValues)
			: this()
		{
			// A null initial sequence gives an empty set with no invalid prompt value.
			if (initiaValues != null)
			{
				initiaValues.ForEach(values.Add);
			}
			// The first initial value is taken as the invalid prompt entry, so its enabled state
			// follows ShowInvalidField.
			invalid = values.Count > 0 ? values[0] : null;
		}

		/// <summary>
		/// Gets the item at the given index.
		/// </summary>
		/// <param name="index"></param>
		public FieldValue this[int index]
		{
			get { return values[index]; }
		}

		/// <summary>
		/// Implements IEnumerable.
		/// </summary>
		/// <returns></returns>
		public IEnumerator<FieldValue> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		/// <summary>
		/// Implements IEnumerable.
		/// </summary>
		/// <returns></returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Gets/sets the flag to show the invalid prompt field or not.
		/// </summary>
		public bool ShowInvalidField
		{
			get { return showInvalidField; }
			internal set
			{
				showInvalidField = value;
				if (invalid != null)
				{
					invalid.IsEnabled = value;
				}
			}
		}

		/// <summary>
		/// Occurs when the collection has changed.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Adds field values to the set.
		/// </summary>
		/// <param name="fieldValues"></param>
		internal void AddFieldValues(IEnumerable<FieldValue> fieldValues)
		{
			// Indexes continue from the current end, so for three existing values the first added
			// one is reported at index 3.
			var index = values.Count;
			foreach (FieldValue fieldValue in fieldValues)
			{
				values.Add(fieldValue);
				OnCollectionChanged(this,
					new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, fieldValue, index));
				index++;
			}
		}

		/// <summary>
		/// Removes field values from the set.
		/// </summary>
		/// <param name="fieldValues"></param>
		internal void RemoveFieldValues(IEnumerable<FieldValue> fieldValues)
		{
			var index = 0;
			// Iterating a snapshot lets values be removed during the loop.
			foreach (FieldValue value in values.ToArray())
			{
				if (fieldValues.Contains(value))
				{
					values.Remove(value);
					OnCollectionChanged(this,
						new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, value, index));
				}
				else
				{
					// The index only advances past kept values, so each Remove event reports the
					// position the value had at the moment it was removed.
					index++;
				}
			}
		}

		/// <summary>
		/// Raises the CollectionChanged event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			// No event is raised while nothing is subscribed.
			if (CollectionChanged != null)
			{
				CollectionChanged(sender, args);
			}
		}
	}
}
