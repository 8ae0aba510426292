using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Runtime.MetadataSystem.Data.Nodes;
using Nordato.Runtime.MetadataSystem.Favorites;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	/// <summary>
	/// Extends <see cref="BehaviorReader"/> to determine which elements have conditional dependencies.
	/// </summary>
	public class ConditionalDependencyReader : BehaviorReader
	{
		/// <summary>
		/// Each entry records a value of a field that is made visible together with the conditions
		/// in force at that point.
		/// </summary>
		private readonly List<FieldValueIsVisibleWhen> visibleStates = new List<FieldValueIsVisibleWhen>();
		/// <summary>
		/// Each 'if' pushes a null marker followed by a list for its conditions; the lists between
		/// markers describe the nested blocks currently open.
		/// </summary>
		private readonly Stack<List<Tuple<MetaPath, String>>> conditionStack = new Stack<List<Tuple<MetaPath, String>>>();

		#region Properties

		/// <summary>
		/// Gets a combined list of conditions.
		/// </summary>
		public List<Tuple<MetaPath, String>> AllConditionList
		{
			get
			{
				var allConditions = new List<Tuple<MetaPath, string>>();
				foreach (var conditions in conditionStack)
				{
					if (conditions != null)
					{
						// Null markers are skipped, and a path and value pair already collected is
						// not added twice.
						allConditions.AddRange(conditions.Where(condition => !allConditions.Any(tuple => tuple.Item1.Equals(condition.Item1) && tuple.Item2.Equals(condition.Item2))));
					}
				}
				
				// The top list is appended again with duplicates filtered, so a pair never appears
				// twice in the result.
				if (CurrentConditionList != null)
				{
					allConditions.AddRange(CurrentConditionList.Where(condition => !allConditions.Any(tuple => tuple.Item1.Equals(condition.Item1) && tuple.Item2.Equals(condition.Item2))));
				}
				return allConditions;
			}
		}

		/// <summary>
		/// Gets the current condition list.
		/// </summary>
		public List<Tuple<MetaPath, String>> CurrentConditionList
		{
			// This throws when no 'if' is open; Contains relies on being called only inside one.
			get { return conditionStack.Peek(); }
		}

		#endregion

		/// <summary>
		/// Sets the value of the metadata field will be visible when . . .
		/// </summary>
		/// <param name="path">The field's path.</param>
		/// <param name="value">The field's value.</param>
		/// <param name="isVisible">Whether the field is visible or not.</param>
		protected override void SetFieldValueIsVisible(MetaPath path, string value, bool isVisible)
		{
			// Visibility set outside every 'if' is unconditional and is not recorded; hiding is
			// never recorded.
			if (conditionStack.Count > 0 && isVisible)
			{
				var fieldValueIsVisibleWhen = new FieldValueIsVisibleWhen
				{
					TargetField = path,
					Value = value,
					Conditions = AllConditionList
				};

				// Equality compares the target, the value and the conditions in order, so the same
				// rule reached twice is stored once.
				if (!visibleStates.Contains(fieldValueIsVisibleWhen))
				{
					visibleStates.Add(fieldValueIsVisibleWhen);
				}
			}
		}

		/// <summary>
		/// The specified condition path contains a value that has been set.
		/// </summary>
		/// <param name="path">The condition path.</param>
		/// <param name="value">The condition's value.</param>
		protected override void Contains(MetaPath path, Object value)
		{
			// Condition values are expected to be strings; any other type makes the cast throw.
			CurrentConditionList.Add(new Tuple<MetaPath, String>(path, (String)value));
		}

		#region IBehaviorSet Members

		/// <summary>
		/// Starts the 'else' block.
		/// </summary>
		protected override void StartElse()
		{
			// The 'then' conditions are dropped, leaving the null marker on top, so conditions
			// inside the 'else' come only from enclosing blocks.
			conditionStack.Pop();
		}

		/// <summary>
		/// Ends the 'else' block.
		/// </summary>
		protected override void EndElse()
		{
		}

		/// <summary>
		/// Starts a new 'if' block.
		/// </summary>
		protected override void StartIf()
		{
			conditionStack.Push(null); // Common conditions
			conditionStack.Push(new List<Tuple<MetaPath, String>>());
		}

		/// <summary>
		/// Ends an 'if' block.
		/// </summary>
		protected override void EndIf()
		{
			// After an 'else' the condition list is already gone and only the marker remains, so
			// only one pop is needed then.
			if (conditionStack.Peek() != null)
			{
				conditionStack.Pop();
			}
			conditionStack.Pop();
		}

		/// <summary>
		/// Starts a new statement block.
		/// </summary>
		protected override void StartStatementBlock()
		{
		}

		/// <summary>
		/// Starts a new condition block.
		/// </summary>
		protected override void StartCondition()
		{
		}

		/// <summary>
		/// Starts the 'then' block.
		/// </summary>
		protected override void StartThen()
		{
		}

		/// <summary>
		/// Sets a metadata field's state to enabled or not.
		/// </summary>
		/// <param name="path">The definition path.</param>
		/// <param name="isEnabled">Whether the field is enabled or not.</param>
		protected override void SetFieldIsEnabled(MetaPath path, Boolean isEnabled)
		{
		}

		/// <summary>
		/// Sets a metadata field's state to visible or not.
		/// </summary>
		/// <param name="path">The definition path.</param>
		/// <param name="isVisible">Whether the field is visible or not.</param>
		protected override void SetFieldIsVisible(MetaPath path, Boolean isVisible)
		{
		}

		/// <summary>
		/// Sets the value of the metadata field to enabled or not.
		/// </summary>
		/// <param name="path">The field's path.</param>
		/// <param name="value">The field's value.</param>
		/// <param name="isEnabled">Whether the field is enabled or not.</param>
		protected override void SetFieldValueIsEnabled(MetaPath path, string value, Boolean isEnabled)
		{
		}

		/// <summary>
		/// Starts a new 'and' block.
		/// </summary>
		protected override void StartAndAlso()
		{
		}

		/// <summary>
		/// Ends an 'and' block.
		/// </summary>
		protected override void EndAndAlso()
		{
		}

		#endregion

		/// <summary>
		/// Determines if a given path and value is invisible without user input based on the given path and value list.
		/// </summary>
		/// <param name="metaPath">The meta path to check.</param>
		/// <param name="value">The value to test for visibility</param>
		/// <param name="fieldPathAndValues">Contains the path and value pairs that may satisfy the visibility condition.</param>
		/// <returns>True if the given path and value are invisible on their own, otherwise false.</returns>
		public bool IsValueVisibleWhen(MetaPath metaPath, String value, ObservableCollection<FieldPathAndValue> fieldPathAndValues)
		{
			// A field that is itself among the given pairs is never reported.
			if (fieldPathAndValues.Any(n => n.Path.Equals(metaPath)))
			{
				return false;
			}

			foreach (var visibleState in visibleStates.Where(n => n.TargetField.Equals(metaPath) && n.Value.Equals(value)).ToList())
			{
				bool isVisibleWithGivenFields = true;

				// The count sums matches over all conditions, so the rule applies only when every
				// condition matches and the given pairs are matched exactly as often as their
				// number, e.g. two conditions each matched once by two pairs.
				int count = 0;
				foreach(var condition in visibleState.Conditions)
				{
					bool hasOneMatch = false;
					foreach (var fieldPathAndValue in fieldPathAndValues)
					{
						bool isMatch = condition.Item1.Equals(fieldPathAndValue.Path) && String.Equals(condition.Item2, fieldPathAndValue.ValueAsText);
						count = isMatch ? count + 1 : count;
						hasOneMatch |= isMatch;
					}

					isVisibleWithGivenFields &= hasOneMatch;
				}

				if (isVisibleWithGivenFields && count == fieldPathAndValues.Count)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Contains information on a field (value) that is visible when ...
		/// </summary>
		class FieldValueIsVisibleWhen
		{
			/// <summary>
			/// Gets/sets the target field.
			/// </summary>
			public MetaPath TargetField { get; set; }

			/// <summary>
			/// Gets/sets the target value.
			/// </summary>
			public String Value { get; set; }

			/// <summary>
			/// Gets/sets the list of conditions.
			/// </summary>
			public List<Tuple<MetaPath, String>> Conditions { get; set; }

			/// <summary>
			/// Returns the string representation of the object.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				return TargetField.ToString() + "[=" + Value + "] VISIBLE WHEN " + String.Join(" AND ", Conditions.Select(tuple => tuple.Item1 + "==" + tuple.Item2));
			}

			/// <summary>
			/// Performs deep comparison of the two targets and their hashes.
			/// </summary>
			/// <param name="obj"></param>
			/// <returns></returns>
			public override bool Equals(object obj)
			{
				var other = obj as FieldValueIsVisibleWhen;
				if (other != null)
				{
					return TargetField.Equals(other.TargetField) && (Value.Equals(other.Value) && ConditionsAreEqual(this, other));
				}

				return false;
			}

			/// <summary>
			/// Returns the hashcode for this object.
			/// </summary>
			/// <returns></returns>
			public override int GetHashCode()
			{
				// Conditions are hashed in order, matching the order-sensitive comparison in
				// Equals.
				var hash = 11;
				hash = GetType().Name.GetHashCode() + 17 * hash;
				hash = TargetField.GetHashCode() + 17 * hash;
				hash = Value.GetHashCode() + 17 * hash;
				foreach (var cond in Conditions)
				{
					hash = cond.GetHashCode() + 17 * hash;
				}
				return hash;
			}

			/// <summary>
			/// Performs a deep comparison of the conditions.
			/// </summary>
			/// <param name="first"></param>
			/// <param name="second"></param>
			/// <returns></returns>
			private Boolean ConditionsAreEqual(FieldValueIsVisibleWhen first, FieldValueIsVisibleWhen second)
			{
				if (first.Conditions.Count != second.Conditions.Count)
				{
					return false;
				}

				for (int i = 0; i < first.Conditions.Count; i++)
				{
					Tuple<MetaPath, String> firstCond = first.Conditions[i];
					Tuple<MetaPath, String> secondCond = second.Conditions[i];
					if (!firstCond.Item1.Equals(secondCond.Item1) || !firstCond.Item2.Equals(secondCond.Item2))
					{
						return false;
					}
				}

				return true;
			}
		}
	}
}
