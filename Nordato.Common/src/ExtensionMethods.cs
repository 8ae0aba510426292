using System;
using System.ComponentModel;
using System.Reflection;

namespace Nordato.Common
{
    /// <summary>
    /// Extension methods enhancing default types capabilities
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// <para>Description: Extension to get string description from Enumerator </para>
        /// </summary>
        /// <param name="enumerator">Extended Class <see cref="System.Enum"/> </param>
        public static string GetDescription(this Enum enumerator)
        {
            MemberInfo[] memInfo = enumerator.GetType().GetMember(enumerator.ToString());
            if ((memInfo != null) && (memInfo.Length != 0))
            {
                Object[] attributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if ((attributes != null) && (attributes.Length != 0))
                {
                    // Only the first DescriptionAttribute is used.
                    return ((DescriptionAttribute)attributes[0]).Description;
                }

            }
            return enumerator.ToString();
        }
    }
}
