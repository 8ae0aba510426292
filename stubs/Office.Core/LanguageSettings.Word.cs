// Word addition to the LanguageSettings stand-in (office.dll): Word code reads the indexed
// property LanguageID[...] as an indexer on the object.
namespace Microsoft.Office.Core
{
    public partial class LanguageSettings
    {
        public int this[MsoAppLanguageID Id] { get { return get_LanguageID(Id); } }
    }
}
