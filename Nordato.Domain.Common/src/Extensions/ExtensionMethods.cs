using System.Text;

namespace Nordato.Domain.Common.Extensions
{
	public static class ExtensionMethods
	{
		/// <summary> Explodes the array. </summary>
		/// <typeparam name="T">array type</typeparam>
		/// <param name="value">The value.</param>
		/// <returns> exploded array </returns>
		/// <example> 
		/// 		string[] names = {"A", "B", "C", "D"}; 
		///			... names.ExplodeArray == "A, B, C, D".
		/// </example>
		public static string ExplodeArray<T>(this T[] value)
		{
			string explodedArray = string.Empty;
			var builder = new StringBuilder();
			// An empty array gives an empty string; a null array throws on Length.
			if (value.Length > 0)
			{
				for (int Counter = 0; Counter < value.Length; Counter++)
				{
					// Each element's ToString is called, so a null element throws.
					builder.Append(value[Counter].ToString() + ", ");
				}
				explodedArray = builder.ToString();

				// Trim the last , and a space character from the string
				explodedArray = explodedArray.Substring(0, explodedArray.Length - 2).Trim();
			}
			return explodedArray;
		}
	}
}
