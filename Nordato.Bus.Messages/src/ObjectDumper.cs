/*
 * Reflection helpers that turn any object into a one-line text dump and flatten an exception chain
 * into a single string. ObjectToString lists the public instance fields and properties. It prints
 * values only for value types and strings, and prints placeholders for everything else.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Nordato.Bus.Messages
{
    public static class ObjectDumper
    {
        public static string ObjectToString(object element, string delimiter = "  ")
        {
            StringBuilder results = new StringBuilder(element.GetType().ToString());
            // Reading each property runs its getter, so lazy getters such as AuditLogMessage's
            // fill their cached fields while the object is dumped.
            MemberInfo[] members = element.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance);

            foreach (MemberInfo member in members)
            {
                var fi = member as FieldInfo;
                var pi = member as PropertyInfo;

                if (fi != null || pi != null)
                {
                    results.Append(delimiter);
                    results.Append(member.Name);
                    results.Append("=");

                    var type = fi != null ? fi.FieldType : pi.PropertyType;
                    if (type.IsValueType || type == typeof(string))
                    {
                        // For example, an int field Count of 3 prints as Count=3, and a string
                        // Name of abc prints as Name="abc".
                        results.Append(GetValue(fi != null ? fi.GetValue(element) : pi.GetValue(element, null)));
                    }
                    else
                    {
                        // Reference types other than string are never read: collections print as
                        // ... and other objects as { }.
                        results.Append(typeof(IEnumerable).IsAssignableFrom(type) ? "..." : "{ }");
                    }
                }
            }
            return results.ToString();
        }

        public static string DumpException(Exception exception)
        {
            string result = exception.ToString();
            if (exception.InnerException != null)
                result += string.Format("{0}Inner Exception:{0}{1}", Environment.NewLine, DumpException(exception.InnerException));
            return result;
        }

        private static string GetValue(object o)
        {
            if (o is DateTime)
                return "\"" + ((DateTime)o).ToString("G", CultureInfo.CurrentCulture) + "\"";
            if (o is ValueType || o == null)
                return (o ?? "null").ToString();
            if (o is string)
                return "\"" + o.ToString() + "\"";
            if (o is IEnumerable)
                return "...";
            return "{ " + o + " }";
        }
    }
}
