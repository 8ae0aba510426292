/*
 * Returns the LocalizedValue of a Multilingual, or null when the instance itself is null.
 */
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Types.Extensions
{
	public static class MultilingualExtensions
	{
		public static string GetText(this Multilingual instance)
		{
			if (instance != null)
			{
				return instance.LocalizedValue;
			}

			return null;
		}
	}
}
