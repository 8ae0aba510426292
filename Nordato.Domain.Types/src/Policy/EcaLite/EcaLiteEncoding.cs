/*
 * Converts between "key=value" strings and their two parts, and between lists and ';'-joined
 * strings. A ';' inside an element is written as "\;". Both list functions return null instead of
 * an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Nordato.Domain.Types.Policy.EcaLite
{
    public static class EcaLiteEncoding
    {
        public static string KeyValueToString(string key, string value)
        {
            return key + "=" + value;
        }

        public static Tuple<string, string> StringToKeyValue(string keyValuePair)
        {
            if (keyValuePair.Contains('='))
            {
                // Only the first '=' splits, so "a=b=c" gives key "a" and value "b=c". With no
                // '=', the whole string is the key and the value is empty.
                var key = keyValuePair.Substring(0, keyValuePair.IndexOf('='));
                var value = keyValuePair.Substring(keyValuePair.IndexOf('=') + 1);

                return new Tuple<string, string>(key, value);
            }
            else
            {
                return new Tuple<string, string>(keyValuePair, string.Empty);
            }
        }

        public static IList<string> DelimitedStringToList(string delimted)
        {
            var list = new List<string>();
            var sb = new StringBuilder();

            for (int i = 0; i < delimted.Length; i++)
            {
                // An escaped separator adds a literal ';' and skips past it. A backslash before
                // any other character is kept as is.
                if (delimted[i] == '\\' && i + 1 < delimted.Length && delimted[i + 1] == ';')
                {
                    i++;
                    sb.Append(';');
                    continue;
                }

                if (delimted[i] == ';')
                {
                    // Empty elements between separators are kept, so "a;;b" gives three items. A
                    // trailing ';' does not add an empty last item, so "a;" gives just "a".
                    list.Add(sb.ToString());
                    sb.Clear();
                    continue;
                }

                sb.Append(delimted[i]);
            }

            if (sb.Length > 0)
            {
                list.Add(sb.ToString());
            }

            return list.Any() ? list : null;
        }

        public static string ListToDelimtedString(IList<string> list)
        {
            var sb = new StringBuilder();

            if (list == null)
            {
                return null;
            }

            bool first = true;
            foreach (var e in list)
            {
                if (!first)
                {
                    sb.Append(";");
                }
                first = false;

                if (e.Contains(';'))
                {
                    sb.Append(e.Replace(";", "\\;"));
                }
                else
                {
                    sb.Append(e);
                }
            }
            // An empty list, or one holding a single empty string, gives null.
            return sb.Length > 0 ? sb.ToString() : null;
        }

    }
}
