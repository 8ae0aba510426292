// Stand-in for the enums of Office's PowerPoint interop assembly (Microsoft.Office.Interop.PowerPoint).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAutoSize { ppAutoSizeMixed = -2, ppAutoSizeNone = 0, ppAutoSizeShapeToFitText = 1 }

    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsPDF = 32,
        ppSaveAsXPS = 33,
        ppSaveAsOpenXMLPresentation = 24,
        ppSaveAsOpenXMLPresentationMacroEnabled = 25,
        ppSaveAsDefault = 11
    }

    public enum PpSlideLayout { ppLayoutTitle = 1, ppLayoutText = 2, ppLayoutBlank = 12 }

    public enum PpParagraphAlignment { ppAlignLeft = 1, ppAlignCenter = 2, ppAlignRight = 3, ppAlignJustify = 4 }

    public enum PpWindowState { ppWindowNormal = 1, ppWindowMinimized = 2, ppWindowMaximized = 3 }

    public enum PpPrintRangeType { ppPrintAll = 1, ppPrintSelection = 2, ppPrintCurrent = 3, ppPrintSlideRange = 4 }
}
