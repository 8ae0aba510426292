using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Nordato.Common
{

	/// <summary>
	/// Typehelper
	/// </summary>
	public static class TypeHelper
	{
		/// <summary>
		/// Returns the property named by a lambda such as x =&gt; x.Prop; the body may be wrapped
		/// in a Convert node when the property is a value type boxed to object.
		/// </summary>
		public static PropertyInfo GetPropertyInfo<T>(Expression<Func<T, object>> expression)
		{
			return GetPropertyInfo(expression.Body);
		}

		public static PropertyInfo GetPropertyInfo(Expression body)
		{
			// Unwraps one Convert node so that value-type properties resolve the same way as
			// reference-type ones.
			if ((body as UnaryExpression) != null) body = (body as UnaryExpression)?.Operand;
			// Throws InvalidCastException if the body is not a member access, or if the member is
			// a field rather than a property.
			return (PropertyInfo)((MemberExpression)body)?.Member;
		}

		/// <summary>
		/// Builds a dotted path from the lambda parameter outward, so x =&gt; x.A.B gives "A.B";
		/// the parameter itself contributes nothing.
		/// </summary>
		public static string GetMemberName(Expression expression)
		{

			switch (expression.NodeType)
			{
				case ExpressionType.MemberAccess:
					var memberExpression = (MemberExpression)expression;

					// Recurses toward the parameter first, so outer names are prefixed by inner
					// ones.
					var supertype = GetMemberName(memberExpression.Expression);
					return string.IsNullOrEmpty(supertype)
						? memberExpression.Member.Name
						: supertype + '.' + memberExpression.Member.Name;

				case ExpressionType.Call:
					// For a call, only the method name is returned; any receiver chain is dropped.
					return ((MethodCallExpression)expression).Method.Name;

				case ExpressionType.Convert:
					return GetMemberName(((UnaryExpression)expression).Operand);

				case ExpressionType.Parameter:
					return string.Empty;

				default:
					throw new ArgumentException("The expression is not a member access or method call expression");
			}
		}

		public static string Name<T>(Expression<Func<T, object>> expression)
		{
			return GetMemberName(expression.Body);
		}

		public static string Name<T>(Expression<Action<T>> expression)
		{
			return GetMemberName(expression.Body);
		}
	}
}
