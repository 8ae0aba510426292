// Stand-in for Office's LanguageSettings and SignatureSet (office.dll). The UI language is the
// LCID of this process's UI culture (OfficeHost can set it with the LANG environment variable).
using System.Globalization;

namespace Microsoft.Office.Core
{
    public partial class LanguageSettings
    {
        public int get_LanguageID(MsoAppLanguageID Id)
        {
            return CultureInfo.CurrentUICulture.LCID == 127 ? 1033 : CultureInfo.CurrentUICulture.LCID;
        }

        public object Parent { get; set; }
    }

    public partial class SignatureSet
    {
        public int Count { get { return 0; } }
    }
}
