/*
 * Walks a workflow activity tree and replays it as calls to overridable handlers, so a subclass
 * can translate the rules into another form. VisitNode recognises six activity types, reads only
 * literal arguments from them, and recurses into children through ReadChildNode. By default, Start
 * and leaf handlers throw and End handlers do nothing. A subclass must therefore override the
 * handlers for every construct its trees contain. Any other activity type goes to Unknown, which
 * throws by default.
 */
using System;
using System.Activities;
using System.Activities.Expressions;
using System.Activities.Statements;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public abstract class BehaviorReader
	{
		/// <summary>
		/// Walks with a reader the caller already built, such as one that holds state, and returns
		/// that same instance so its collected results can be read.
		/// </summary>
		public static T StartVisiting<T>(Activity activity, T readerInstance) where T: BehaviorReader
		{
			readerInstance.VisitNode(activity);
			return readerInstance;
		}

		public static T StartVisiting<T>(Activity activity) where T: BehaviorReader, new()
		{
			var instance = new T();
			instance.VisitNode(activity);
			return instance;
		}

		protected void VisitNode(Activity activity)
		{
			var isOverrideSchemaItemDefinition = activity is OverrideSchemaItemDefinition;
			var isOverrideSchemaValueDefinition = activity is OverrideSchemaValueDefinition<string>;
			var isIf = activity is If;
			var isSequence = activity is Sequence;
			var isFieldValueContains = activity is FieldValuesContains<string>;
			var isAndAlso = activity is AndAlso;
			var isUnknown = !isOverrideSchemaItemDefinition && !isOverrideSchemaValueDefinition && !isIf && !isSequence && !isFieldValueContains && !isAndAlso;

			// A subclass can set ignore in OnBeforeProcess to skip this node and its whole
			// subtree, before the unknown check is made.
			var ignore = false;
			OnBeforeProcess(activity, ref ignore);

			if (ignore)
			{
				return;
			}

			if (isUnknown)
			{
				Unknown(activity, activity.GetType().Name, activity.DisplayName);
			}
			else if (isOverrideSchemaItemDefinition)
			{
				var overrideSchemaItemDefinition = (OverrideSchemaItemDefinition)activity;
				// Only Literal expressions are read: an argument bound to any other expression
				// counts as absent, and a field gets no call unless its path is a literal.
				var isEnabledExpression = overrideSchemaItemDefinition.SetIsEnabled?.Expression as Literal<bool?>;
				var isVisibleExpression = overrideSchemaItemDefinition.SetIsVisible?.Expression as Literal<bool?>;
				var pathArgument = overrideSchemaItemDefinition.TargetFieldPath?.Expression as Literal<string>;

				if (pathArgument != null)
				{
					// A non-null literal wins over the IsEnabled enum, which is used only as a
					// fallback. Required, read-only and unknown-value settings are never passed to
					// a handler.
					if (isEnabledExpression != null && isEnabledExpression.Value != null)
					{
						SetFieldIsEnabled(pathArgument.Value, isEnabledExpression.Value.Value);
					}
					else if (GetNullableBool(overrideSchemaItemDefinition.IsEnabled) != null)
					{
						SetFieldIsEnabled(pathArgument.Value, GetNullableBool(overrideSchemaItemDefinition.IsEnabled).Value);
					}

					if (isVisibleExpression != null && isVisibleExpression.Value != null)
					{
						SetFieldIsVisible(pathArgument.Value, isVisibleExpression.Value.Value);
					}
					else if (GetNullableBool(overrideSchemaItemDefinition.IsVisible) != null)
					{
						SetFieldIsVisible(pathArgument.Value, GetNullableBool(overrideSchemaItemDefinition.IsVisible).Value);
					}
				}
			}
			else if (isOverrideSchemaValueDefinition)
			{
				var overrideSchemaValueDefinition = (OverrideSchemaValueDefinition<string>)activity;
				var targetValueExpression = overrideSchemaValueDefinition.TargetFieldValue.Expression as Literal<string>;
				var isEnabledExpression = overrideSchemaValueDefinition.SetIsEnabled?.Expression as Literal<bool?>;
				var isVisibleExpression = overrideSchemaValueDefinition.SetIsVisible?.Expression as Literal<bool?>;
				var pathArgument = overrideSchemaValueDefinition.TargetFieldPath?.Expression as Literal<string>;

				// Same precedence as above, reported per field value; both the path and the target
				// value must be literals.
				if (pathArgument != null && targetValueExpression != null)
				{
					if (isEnabledExpression != null && isEnabledExpression.Value != null)
					{
						SetFieldValueIsEnabled(pathArgument.Value, targetValueExpression.Value, isEnabledExpression.Value.Value);
					}
					else if (GetNullableBool(overrideSchemaValueDefinition.IsEnabled) != null)
					{
						SetFieldValueIsEnabled(
							pathArgument.Value,
							targetValueExpression.Value,
							GetNullableBool(overrideSchemaValueDefinition.IsEnabled).Value);
					}

					if (isVisibleExpression != null && isVisibleExpression.Value != null)
					{
						SetFieldValueIsVisible(pathArgument.Value, targetValueExpression.Value, isVisibleExpression.Value.Value);
					}
					else if (GetNullableBool(overrideSchemaValueDefinition.IsVisible) != null)
					{
						SetFieldValueIsVisible(pathArgument.Value, targetValueExpression.Value, GetNullableBool(overrideSchemaValueDefinition.IsVisible).Value);
					}
				}
			}
			else if (isIf)
			{
				var ifActivity = (If)activity;
				// Call order for an If is StartIf, StartCondition, the condition subtree,
				// EndCondition, then StartThen..EndThen and StartElse..EndElse for each branch
				// that is present, then EndIf.
				StartIf();
				StartCondition();
				ReadChildNode(activity, ifActivity.Condition?.Expression);
				EndCondition();
				if (ifActivity.Then != null)
				{
					StartThen();
					ReadChildNode(activity, ifActivity.Then);
					EndThen();
				}
				if (ifActivity.Else != null)
				{
					StartElse();
					ReadChildNode(activity, ifActivity.Else);
					EndElse();
				}
				EndIf();
			}
			else if (isFieldValueContains)
			{
				var fieldExpression = (FieldValuesContains<string>)activity;
				var valueExpression = fieldExpression.Value.Expression as Literal<string>;
				var pathArgument = fieldExpression.TargetFieldPath?.Expression as Literal<string>;

				// If either the path or the value is not a literal, this node produces no handler
				// call at all.
				if (pathArgument != null && valueExpression != null)
				{
					Contains(pathArgument.Value, valueExpression.Value);
				}
			}
			else if (isSequence)
			{
				StartStatementBlock();
				foreach (var act in WorkflowInspectionServices.GetActivities(activity))
				{
					ReadChildNode(activity, act);
				}
				EndStatementBlock();
			}
			else if (isAndAlso)
			{
				var andAlso = (AndAlso)activity;
				StartAndAlso();
				// Left is always visited before Right.
				ReadChildNode(activity, andAlso.Left);
				ReadChildNode(activity, andAlso.Right);
				EndAndAlso();
			}
		}

		/// <summary>
		/// This method is not virtual, and every child goes back through VisitNode, so
		/// OnBeforeProcess and the type dispatch apply at every depth.
		/// </summary>
		protected void ReadChildNode(Activity parentActivity, Activity activity)
		{
			VisitNode(activity);
		}

		/// <summary>
		/// Runs for every node, unknown ones included, before dispatch; leaving ignore false
		/// processes the node normally.
		/// </summary>
		protected virtual void OnBeforeProcess(object activity, ref bool ignore)
		{
			// do nothing by default
		}

		protected virtual void StartStatementBlock()
		{
			MissingHandler(nameof(StartStatementBlock));
		}

		protected virtual void EndStatementBlock()
		{
			// do nothing by default
		}

		protected virtual void EndCondition()
		{
			// do nothing by default
		}

		protected virtual void StartIf()
		{
			MissingHandler(nameof(StartIf));
		}

		protected virtual void EndIf()
		{
			// do nothing by default
		}

		protected virtual void StartAndAlso()
		{
			MissingHandler(nameof(StartAndAlso));
		}

		protected virtual void EndAndAlso()
		{
			// do nothing by default
		}

		protected virtual void StartCondition()
		{
			MissingHandler(nameof(StartCondition));
		}

		protected virtual void StartThen()
		{
			MissingHandler(nameof(StartThen));
		}

		protected virtual void EndThen()
		{
			// do nothing by default
		}

		protected virtual void StartElse()
		{
			MissingHandler(nameof(StartElse));
		}

		protected virtual void EndElse()
		{
			// do nothing by default
		}

		protected virtual void Contains(MetaPath path, object value)
		{
			MissingHandler(nameof(Contains));
		}


		protected virtual void SetFieldIsEnabled(MetaPath path, bool isEnabled)
		{
			MissingHandler(nameof(SetFieldIsEnabled));
		}

		protected virtual void SetFieldIsVisible(MetaPath path, bool isVisible)
		{
			MissingHandler(nameof(SetFieldIsVisible));
		}

		protected virtual void SetFieldValueIsEnabled(MetaPath path, string value, bool isEnabled)
		{
			MissingHandler(nameof(SetFieldValueIsEnabled));
		}

		protected virtual void SetFieldValueIsVisible(MetaPath path, string value, bool isVisible)
		{
			MissingHandler(nameof(SetFieldValueIsVisible));
		}

		/// <summary>
		/// Throws with the type name and display name; override it to let a reader pass over
		/// unsupported activities.
		/// </summary>
		protected virtual void Unknown(object activity, string name, string displayName)
		{
			throw new NotSupportedException($"{name} '{displayName}' is not supported");
		}

		/// <summary>
		/// Shared default for the Start and leaf handlers: it throws with the handler's name, so
		/// the walk stops at the first construct the subclass did not override.
		/// </summary>
		protected virtual void MissingHandler(string name)
		{
			throw new NotSupportedException($"Encountered a '{name}' instruction which is not supported by this reader.");
		}

		/// <summary>
		/// True and False map to true and false; any other OverrideBool value means not set and
		/// gives null.
		/// </summary>
		public static bool? GetNullableBool(OverrideBool overrideBool)
		{
			if (overrideBool == OverrideBool.False)
			{
				return false;
			}

			if (overrideBool == OverrideBool.True)
			{
				return true;
			}

			return null;
		}
	}
}
