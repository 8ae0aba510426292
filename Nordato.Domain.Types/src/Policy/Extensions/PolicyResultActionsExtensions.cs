/*
 * Typed readers for action parameters that return whether a usable value was read. A missing name
 * gives the fallback and false. A value that is present but cannot be parsed also gives false, but
 * the out value is the type's default rather than the fallback; for example, "yes" read as a bool
 * yields false.
 */
namespace Nordato.Domain.Types.Policy.Extensions
{
	public static class PolicyResultActionsExtensions
	{
		public static bool ReadParamAsString(
			this PolicyResultAction action,
			string parameterName,
			out string value,
			string fallback = null)
		{
			if (action.Parameters.TryGetValue(parameterName, out value))
			{
				return true;
			}

			value = fallback;
			return false;
		}

		public static bool ReadParamAsBool(
			this PolicyResultAction action,
			string parameterName,
			out bool value,
			bool fallback = false)
		{
			string parmValue;
			if (action.Parameters.TryGetValue(parameterName, out parmValue))
			{
				return bool.TryParse(parmValue, out value);
			}

			value = fallback;
			return false;
		}

		public static bool ReadParamAsInt(
			this PolicyResultAction action,
			string parameterName,
			out int value,
			int fallback = default(int))
		{
			string parmValue;
			if (action.Parameters.TryGetValue(parameterName, out parmValue))
			{
				return int.TryParse(parmValue, out value);
			}

			value = fallback;
			return false;
		}
	}
}
