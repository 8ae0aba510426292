/*
 * Wraps an OS name string in a class that converts implicitly to and from string. The string
 * constants below can therefore be assigned wherever an OSName is expected, and an OSName can be
 * passed wherever a string is.
 */
namespace Nordato.Common
{
    public class OSName
    {
        public string Value { get; set; }

        #region Constants

        public const string Other = "Other";
        public const string WindowsUnknown = "Windows (unknown)";
        // 5
        public const string Windows_2000 = "Windows 2000";
        public const string Windows_XP = "Windows XP";
        public const string Windows_XP_64 = "Windows XP 64-Bit Edition";
        public const string Windows_Svr_2003 = "Windows Server 2003";
        public const string Windows_Svr_2003_R2 = "Windows Server 2003 R2";
        // 6
        public const string Windows_Vista = "Windows Vista";
        public const string Windows_Svr_2008 = "Windows Server 2008";
        public const string Windows_Svr_2008_R2 = "Windows Server 2008 R2";
        public const string Windows_7 = "Windows 7";
        public const string Windows_8 = "Windows 8";
        public const string Windows_Svr_2012 = "Windows Server 2012";
        public const string Windows_8_1 = "Windows 8.1";
        public const string Windows_Svr_2012_R2 = "Windows Server 2012 R2";
        // 10
        public const string Windows_10 = "Windows 10";
        public const string Windows_Svr_2016 = "Windows Server 2016";
        #endregion

        public OSName(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Each conversion creates a new instance. Equals and == are not overridden, so two OSName
        /// objects holding the same text are only equal when compared as strings.
        /// </summary>
        public static implicit operator OSName(string value)
        {
            return new OSName(value);
        }

        public static implicit operator string(OSName value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Returns Value unchanged, and this is also what the conversion to string yields.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
    }
}
