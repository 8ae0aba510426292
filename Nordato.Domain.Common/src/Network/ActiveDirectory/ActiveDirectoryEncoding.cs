/*
 * Two string helpers for LDAP names: one hex-escapes filter metacharacters, and the other strips
 * backslashes from backslash-character escapes.
 */
namespace Nordato.Domain.Common.Network.ActiveDirectory
{
	using System.Text;

	public class ActiveDirectoryEncoding
    {
        /// <summary>
        /// Escapes the ldap commonName.
        /// </summary>
        /// <param name="searchFilter">The user query.</param>
        /// <returns>Escaped ldap commonName</returns>
        public string EscapeLdapCommonName(string searchFilter)
        {
            // Each input character is examined once, so backslashes written by earlier cases are
            // never escaped again: a*(b) becomes a\2a\28b\29. A null input throws when the loop
            // starts.
            var sb = new StringBuilder();
            foreach (var currentChar in searchFilter)
            {
                switch (currentChar)
                {
                    case '\\':
                        sb.Append("\\5c");
                        break;
                    case '*':
                        sb.Append("\\2a");
                        break;
                    case '(':
                        sb.Append("\\28");
                        break;
                    case ')':
                        sb.Append("\\29");
                        break;
                    case '\u0000':
                        sb.Append("\\00");
                        break;
                    case '/':
                        sb.Append("\\2f");
                        break;
                    default:
                        sb.Append(currentChar);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// UnEscapes the ldap commonName.
        /// </summary>
        /// <param name="searchFilter">The user query.</param>
        /// <returns>UnEscaped ldap commonName</returns>
        public string UnEscapeLdapCommonName(string searchFilter)
        {
            // Handles only the backslash-plus-character forms, not the hex forms that
            // EscapeLdapCommonName writes, so the two methods are not inverses. For example,
            // Sales\, West becomes Sales, West. A null input throws.
            return searchFilter.Replace("\\#", "#").Replace("\\+", "+").Replace("\\<", "<")
                .Replace("\\>", ">").Replace("\\;", ";").Replace("\\,", ",")
                .Replace("\\=", "=").Replace("\\\"", "\"").Replace("\\\\", "\\");
        }
    }
}
