// Stand-in for the enums of Excel's interop assembly (Microsoft.Office.Interop.Excel): the members
// the add-in and the Excel host stand-in use, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlCSV = 6,
        xlExcel5 = 39,
        xlWorkbookNormal = -4143,
        xlOpenXMLWorkbook = 51,
        xlOpenXMLWorkbookMacroEnabled = 52,
        xlExcel8 = 56
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    public enum XlPageOrientation
    {
        xlPortrait = 1,
        xlLandscape = 2
    }

    public enum XlPaperSize
    {
        xlPaperLetter = 1,
        xlPaperTabloid = 3,
        xlPaperLegal = 5,
        xlPaperStatement = 6,
        xlPaperA3 = 8,
        xlPaperA4 = 9,
        xlPaperA4Small = 10,
        xlPaperA5 = 11,
        xlPaper11x17 = 17,
        xlPaper9x11 = 44,
        xlPaper15x11 = 46,
        xlPaperA2 = 66,
        xlPaperA6 = 70,
        xlPaperA3Rotated = 75,
        xlPaperA4Rotated = 77,
        xlPaperA5Rotated = 78,
        xlPaper12x11 = 90
    }
}
