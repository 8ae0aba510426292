/*
 * Turns a method-call or constructor expression into a text key: the called member followed by the
 * current value of each argument. ExclusiveExecutionManager uses the key to tell identical calls
 * apart. Arguments are evaluated as follows: constants are read directly, field and property
 * chains are walked recursively, parameters become their names, conversions are unwrapped, and
 * anything else is compiled and invoked. Any failure is logged and rethrown as
 * ExpressionToStringException.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Nordato.Common.Logging;

namespace Nordato.Common.Threading
{
	[Serializable]
	public class ExpressionToStringException : Exception
	{
		public ExpressionToStringException()
		{
		}

		public ExpressionToStringException(string message) : base(message)
		{
		}

		public ExpressionToStringException(string message, Exception inner) : base(message, inner)
		{
		}

		protected ExpressionToStringException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}

	public class ExpressionToStringHelper
	{
		private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(ExpressionToStringHelper));

		/// <summary>
		/// Creates a string key of an expression function including each parameter value.
		/// </summary>
		/// <param name="expression"></param>
		/// <returns></returns>
		public string ExpressionToString(Expression expression)
		{
			var sb = new StringBuilder();

			try
			{
				// Only Call and New nodes add text, so any other node type yields an empty key.
				switch (expression.NodeType)
				{
					case ExpressionType.Call:
						var methodInfo = expression as MethodCallExpression;
						if (methodInfo != null)
						{
							// The declaring type keeps same-named methods of different classes apart.
							sb.Append(methodInfo.Method.DeclaringType?.FullName + "." + methodInfo.Method.Name + "(");
							foreach (var item in methodInfo.Arguments)
							{
								sb.Append(ArgumentToString(item));
							}

							// For Foo.Bar(5, "x") in namespace Ns this gives "Ns.Foo.Bar( [5] [x]
							// )".
							sb.Append(" )");
						}
						break;
					case ExpressionType.New:
						var newInfo = expression as NewExpression;
						if (newInfo != null)
						{
							// A constructor is keyed by the short type name only, without its
							// namespace.
							sb.Append(newInfo.Type.Name + "(");
							foreach (var item in newInfo.Arguments)
							{
								sb.Append(ArgumentToString(item));
							}

							sb.Append(" )");
						}
						break;
				}
			}
			catch (Exception exception)
			{
				Logger.ErrorFormat("ExpressionToString() failed ==> {0}", exception);

				// The new exception carries no inner exception, so the original error appears only
				// in the log.
				throw new ExpressionToStringException();
			}
			
			return sb.ToString();
		}

		private string ArgumentToString(Expression argument)
		{
			var replacedargment = EvaluateArgument(argument);
			if (replacedargment is Array)
			{
				// An array such as {1, 2, 3} becomes "1|2|3", so its contents count toward the key
				// instead of the array's type name.
				replacedargment = string.Join("|", ((Array)replacedargment).Cast<object>()); // convert array to string with arguments separated by |
			}

			var formattedargument = string.Empty;

			// A null value becomes " []".
			if (replacedargment != null)
			{
				formattedargument = replacedargment.ToString();
			}

			formattedargument =  " [" + formattedargument + "]";

			return formattedargument;
		}

		private object EvaluateArgument(Expression argument)
		{
			object retVal = null;

			if (argument != null)
			{
				var argumentType = argument.NodeType;
				switch (argumentType)
				{
					case ExpressionType.Constant:
						// A captured closure object arrives here as a constant, and the field read
						// below is evaluated against it.
						retVal = (argument as ConstantExpression)?.Value;
						break;

					case ExpressionType.MemberAccess:
						var info = argument as MemberExpression;
						if (info?.Member != null)
						{
							switch (info.Member.MemberType)
							{
								case MemberTypes.Field:
									// For a static field the inner expression is null, so the
									// evaluation returns null and GetValue reads the static value.
									retVal = (info.Member as FieldInfo)?.GetValue(EvaluateArgument(info.Expression));
									break;

								case MemberTypes.Property:
									retVal = (info.Member as PropertyInfo)?.GetValue(EvaluateArgument(info.Expression), null);
									break;
							}
						}
						break;

					case ExpressionType.Parameter:
						// A lambda parameter such as the CancellationToken has no value while the
						// key is built, so its name stands in.
						retVal = (argument as ParameterExpression)?.Name;
						break;

					case ExpressionType.Convert:
					case ExpressionType.ConvertChecked:
						// The key shows the operand's own value, for example the int before it was
						// boxed to object.
						retVal = EvaluateArgument((argument as UnaryExpression)?.Operand);
						break;

					// Compiling and invoking runs the expression, so any side effects it has
					// happen while the key is being built.
					default:
						// Computed expressions are evaluated to their current value.
						retVal = Expression.Lambda<Func<object>>(Expression.Convert(argument, typeof(object))).Compile()();
						break;
				}
			}
			return retVal;
		}
	}
}
