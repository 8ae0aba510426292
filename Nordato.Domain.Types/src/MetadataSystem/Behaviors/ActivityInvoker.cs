using System.Activities;
using System.Collections.Generic;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	/// <summary>
	/// Fluent wrapper over the WorkflowInvoker class that allows stuff like 
	/// 
	/// ActivityInvoker.For(activity).SetInput("Value1", value1).SetInput("Value2", value2).Process
	/// 
	/// </summary>
	public class ActivityInvoker
	{
		private readonly IDictionary<string, object> inputs;
		private readonly WorkflowInvoker invoker;

		/// <summary>
		/// Inputs are kept between calls, so a second Process reuses them unless ClearInput is
		/// called.
		/// </summary>
		private ActivityInvoker(Activity activity)
		{
			invoker = new WorkflowInvoker(activity);
			inputs = new Dictionary<string, object>();
		}

		/// <summary>
		/// Constructs a new <see cref="ActivityInvoker"/> class.
		/// </summary>
		/// <param name="activity"></param>
		public static ActivityInvoker For(Activity activity)
		{
			return new ActivityInvoker(activity);
		}

		/// <summary>
		/// Clears the specified input argument or all input arguments if key is null
		/// </summary>
		/// <param name="key"></param>
		public ActivityInvoker ClearInput(string key = null)
		{
			if (key == null)
			{
				inputs.Clear();
			}
			else
			{
				// Removing a key that is not present does nothing.
				inputs.Remove(key);
			}
			return this;
		}

		/// <summary>
		/// Sets the specified input argument
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public ActivityInvoker SetInput(string key, object value)
		{
			inputs[key] = value;
			return this;
		}

		/// <summary>
		/// Adds the specified extension to the activity. If instance is null it is not added.
		/// </summary>
		public ActivityInvoker SetExtension<T>(T instance) where T: class
		{
			if (instance != null)
			{
				invoker.Extensions.Add(instance);
			}
			return this;
		}

		/// <summary>
		/// Does the actual invocation of the activity and returns the output arguments
		/// </summary>
		public IDictionary<string, object> Process()
		{
			// Runs synchronously on the caller's thread and returns the workflow's output
			// arguments by name.
			return invoker.Invoke(inputs);
		}

		/// <summary>
		/// Invokes the activty returning the output value as the specified type
		/// </summary> 
		public T Process<T>()
		{
			// GetResult is an extension not shown here. Its behaviour when the output is missing
			// is not visible from this code.
			return Process().GetResult<T>();
		}
	}
}
