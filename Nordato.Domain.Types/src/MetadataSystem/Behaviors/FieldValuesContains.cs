/*
 * Workflow condition that is true when the field at the given path has a current value matching
 * the given value, judged by the field's own ValuesMatch. A missing field, a disabled field or a
 * field with an unresolved conflict gives false. The workflow needs an IEvalContext extension,
 * which can be supplied for example through ActivityInvoker.SetExtension.
 */
using System.Activities;
using System.ComponentModel;
using System.Linq;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public class FieldValuesContains<T> : CodeActivity<bool>
	{
		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		[RequiredArgument]
		public InArgument<string> TargetFieldPath { get; set; }

		[Description("")]
		[Category("Target")]
		[Browsable(true)]
		[RequiredArgument]
		public InArgument<T> Value { get; set; }

		protected override void CacheMetadata(CodeActivityMetadata metadata)
		{
			base.CacheMetadata(metadata);

			metadata.RequireExtension<IEvalContext>();
		}

		protected override bool Execute(CodeActivityContext context)
		{
			var evalContext = context.GetExtension<IEvalContext>();
			var targetFieldPath = context.GetValue(TargetFieldPath);
			var valueToMatch = context.GetValue(Value);
			var containsValue = false;

			var targetField = evalContext.GetProperty(targetFieldPath, false);
			if (targetField != null)
			{
				if (!targetField.IsEnabled || targetField.IsConflictUnresolved)
				{
					return false;
				}

				containsValue = targetField.CurrentValues.Any(value => targetField.ValuesMatch(value, valueToMatch));
			}

			return containsValue;
		}
	}
}
