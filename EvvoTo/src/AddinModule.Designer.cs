using System;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Drawing.Printing;

namespace EvvoTo
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        private void GetPageDimensionsInPoints(Excel.PageSetup pageSetup, out Int32 pageHeightInPoints, out Int32 pageWidthInPoints)
        {
            pageHeightInPoints = pageWidthInPoints = 0;

            double height = 0;
            double width = 0;

            String printerName = pageSetup.PaperSize.ToString();

            String orientation = pageSetup.Orientation.ToString(); //tmp debug info
            Boolean isLandscape = false;
            if (pageSetup.Orientation.ToString() == "xlLandscape")
            {
                isLandscape = true;
            }

            //xlPaper11x17	16  Paper size of 11 in. by 17 in
            //xlPaper12x11	90  12 in. by 11 in
            //xlPaper15x11	46  15 in. by 11 in
            //xlPaper9x11	44  Paper size of 9 in. by 11 in.
            //xlPaperA2	66  A2 paper (420 mm by 594 mm).
            //xlPaperA3	8   A3 paper (297 mm by 420 mm).
            //xlPaperA3Rotated	75  A3 paper, rotated (420 mm by 297 mm).
            //xlPaperA4	9   A4 paper (210 mm by 297 mm).
            //xlPaperA4Rotated	77  A4 paper, rotated (297 mm by 210 mm)    .
            //xlPaperA4Small	10  <--A4 small paper (210 mm by 297 mm).
            //xlPaperA5	11  A5 paper (148 mm by 210 mm).
            //xlPaperA5Rotated	78  A rotated (210 mm by 148 mm).
            //xlPaperA6    70  A6 paper (105 mm by 148 mm)   .
            //xlPaperLegal	5   Legal paper (8.5 in. by 14 in.).
            //xlPaperLetter	1   Letter paper (8.5 in. by 11 in.).
            //xlPaperStatement    6    Statement paper (5.5 in. by 8.5 in.).
            //xlPaperTabloid   3    Tabloid paper (11 in. by 17 in.).

            switch (printerName)
            {
                case "xlPaperA4":
                    {
                        if (isLandscape)
                        {
                            width = 11.69;
                            height = 8.27;
                        }
                        else
                        {
                            height = 11.69;
                            width = 8.27;
                        }
                    }
                    break;
                case "xlPaperA4Small":
                    {
                        if (isLandscape)
                        {
                            width = 11.69;
                            height = 8.27;
                        }
                        else
                        {
                            height = 11.69;
                            width = 8.27;
                        }
                    }
                    break;
                case "xlPaperA3":
                    {
                        if (isLandscape)
                        {
                            width = 16.53;
                            height = 11.69;
                        }
                        else
                        {
                            height = 16.53;
                            width = 11.69;
                        }
                    }
                    break;
                case "xlPaperLegal":
                    {
                        if (isLandscape)
                        {
                            width = 14;
                            height = 8.5;
                        }
                        else
                        {
                            height = 14;
                            width = 8.5;
                        }
                    }
                    break;
                case "xlPaperLetter":
                    {
                        if (isLandscape)
                        {
                            width = 11;
                            height = 8.5;
                        }
                        else
                        {
                            height = 11;
                            width = 8.5;
                        }
                    }
                    break;
                case "xlPaperLetterSmall":
                    {
                        if (isLandscape)
                        {
                            width = 11;
                            height = 8.5;
                        }
                        else
                        {
                            height = 11;
                            width = 8.5;
                        }
                    }
                    break;
                case "xlPaperStatement":
                    {
                        if (isLandscape)
                        {
                            width = 8.5;
                            height = 5.5;
                        }
                        else
                        {
                            height = 8.5;
                            width = 5.5;
                        }
                    }
                    break;
                case "xlPaperTabloid":
                    {
                        if (isLandscape)
                        {
                            width = 17;
                            height = 11;
                        }
                        else
                        {
                            height = 17;
                            width = 11;
                        }
                    }
                    break;
                case "xlPaperExecutive":
                    {
                        if (isLandscape)
                        {
                            width = 10.5;
                            height = 7.5;
                        }
                        else
                        {
                            height = 10.5;
                            width = 7.5;
                        }
                    }
                    break;
                case "xlPaperA5":
                    {
                        if (isLandscape)
                        {
                            width = 8.27;
                            height = 5.83;
                        }
                        else
                        {
                            height = 8.27;
                            width = 5.83;
                        }
                    }
                    break;
                case "xlPaperB4":
                    {
                        if (isLandscape)
                        {
                            width = 13.93;
                            height = 9.84;
                        }
                        else
                        {
                            height = 13.93;
                            width = 9.84;
                        }
                    }
                    break;
                case "xlPaperB5":
                    {
                        if (isLandscape)
                        {
                            width = 8.27;
                            height = 5.83;
                        }
                        else
                        {
                            height = 8.27;
                            width = 5.83;
                        }
                    }
                    break;
                case "xlPaper10x14":
                    {
                        if (isLandscape)
                        {
                            width = 14;
                            height = 10;
                        }
                        else
                        {
                            height = 14;
                            width = 10;
                        }
                    }
                    break;
                case "xlPaper11x17":
                    {
                        if (isLandscape)
                        {
                            width = 17;
                            height = 11;
                        }
                        else
                        {
                            height = 17;
                            width = 11;
                        }
                    }
                    break;
                case "xlPaperCsheet":
                    {
                        if (isLandscape)
                        {
                            width = 22;
                            height = 17;
                        }
                        else
                        {
                            height = 22;
                            width = 17;
                        }
                    }
                    break;
                case "xlPaperDsheet":
                    {
                        if (isLandscape)
                        {
                            width = 34;
                            height = 22;
                        }
                        else
                        {
                            height = 34;
                            width = 22;
                        }
                    }
                    break;
                case "xlPaperEsheet":
                    {
                        if (isLandscape)
                        {
                            width = 44;
                            height = 34;
                        }
                        else
                        {
                            height = 44;
                            width = 34;
                        }
                    }
                    break;
                case "xlPaperEnvelope10":
                    {
                        if (isLandscape)
                        {
                            width = 9.5;
                            height = 4.125;
                        }
                        else
                        {
                            height = 9.5;
                            width = 4.125;
                        }
                    }
                    break;
                case "xlPaperEnvelope11":
                    {
                        if (isLandscape)
                        {
                            width = 10.375;
                            height = 4.5;
                        }
                        else
                        {
                            height = 10.375;
                            width = 4.5;
                        }
                    }
                    break;
                case "xlPaperEnvelope12":
                    {
                        if (isLandscape)
                        {
                            width = 11;
                            height = 4.5;
                        }
                        else
                        {
                            height = 11;
                            width = 4.5;
                        }
                    }
                    break;
                case "xlPaperEnvelope14":
                    {
                        if (isLandscape)
                        {
                            width = 11.5;
                            height = 5;
                        }
                        else
                        {
                            height = 11.5;
                            width = 5;
                        }
                    }
                    break;
                case "xlPaperEnvelope9":
                    {
                        if (isLandscape)
                        {
                            width = 8.875;
                            height = 3.875;
                        }
                        else
                        {
                            height = 8.875;
                            width = 3.875;
                        }
                    }
                    break;
                case "xlPaperEnvelopeB4":
                    {
                        if (isLandscape)
                        {
                            width = 13.9;
                            height = 9.8;
                        }
                        else
                        {
                            height = 13.9;
                            width = 9.8;
                        }
                    }
                    break;
                case "xlPaperEnvelopeB5":
                    {
                        if (isLandscape)
                        {
                            width = 9.8;
                            height = 6.9;
                        }
                        else
                        {
                            height = 9.8;
                            width = 6.9;
                        }
                    }
                    break;
                case "xlPaperEnvelopeB6":
                    {
                        if (isLandscape)
                        {
                            width = 4.9;
                            height = 6.9;
                        }
                        else
                        {
                            height = 4.9;
                            width = 6.9;
                        }
                    }
                    break;
                case "xlPaperEnvelopeC3":
                    {
                        if (isLandscape)
                        {
                            width = 18;
                            height = 12.75;
                        }
                        else
                        {
                            height = 18;
                            width = 12.75;
                        }
                    }
                    break;
                case "xlPaperEnvelopeC4":
                    {
                        if (isLandscape)
                        {
                            width = 12.75;
                            height = 9;
                        }
                        else
                        {
                            height = 12.75;
                            width = 9;
                        }
                    }
                    break;
                case "xlPaperEnvelopeC5":
                    {
                        if (isLandscape)
                        {
                            width = 9;
                            height = 6.4;
                        }
                        else
                        {
                            height = 9;
                            width = 6.4;
                        }
                    }
                    break;
                case "xlPaperEnvelopeC6":
                    {
                        if (isLandscape)
                        {
                            width = 6.4;
                            height = 4.5;
                        }
                        else
                        {
                            height = 6.4;
                            width = 4.5;
                        }
                    }
                    break;
                case "xlPaperEnvelopeC65":
                    {
                        if (isLandscape)
                        {
                            width = 9;
                            height = 4.5;
                        }
                        else
                        {
                            height = 9;
                            width = 4.5;
                        }
                    }
                    break;
                case "xlPaperEnvelopeDL":
                    {
                        if (isLandscape)
                        {
                            width = 8.66;
                            height = 4.33;
                        }
                        else
                        {
                            height = 8.66;
                            width = 4.33;
                        }
                    }
                    break;
                case "xlPaperEnvelopeItaly":
                    {
                        if (isLandscape)
                        {
                            width = 9;
                            height = 4.33;
                        }
                        else
                        {
                            height = 9;
                            width = 4.33;
                        }
                    }
                    break;
                case "xlPaperEnvelopeMonarch":
                    {
                        if (isLandscape)
                        {
                            width = 7.5;
                            height = 3.875;
                        }
                        else
                        {
                            height = 7.5;
                            width = 3.875;
                        }
                    }
                    break;
                case "xlPaperEnvelopePersonal":
                    {
                        if (isLandscape)
                        {
                            width = 6.5;
                            height = 3.625;
                        }
                        else
                        {
                            height = 6.5;
                            width = 3.625;
                        }
                    }
                    break;
                case "xlPaperFanfoldLegalGerman":
                    {
                        if (isLandscape)
                        {
                            width = 13;
                            height = 8.5;
                        }
                        else
                        {
                            height = 13;
                            width = 8.5;
                        }
                    }
                    break;
                case "xlPaperFanfoldStdGerman":
                    {
                        if (isLandscape)
                        {
                            width = 13;
                            height = 8.5;
                        }
                        else
                        {
                            height = 13;
                            width = 8.5;
                        }
                    }
                    break;
                case "xlPaperFanfoldUS":
                    {
                        if (isLandscape)
                        {
                            width = 11;
                            height = 14.875;
                        }
                        else
                        {
                            height = 11;
                            width = 14.875;
                        }
                    }
                    break;
                case "xlPaperFolio":
                    {
                        if (isLandscape)
                        {
                            width = 13;
                            height = 8.5;
                        }
                        else
                        {
                            height = 13;
                            width = 8.5;
                        }
                    }
                    break;
                case "xlPaperLedger":
                    {
                        if (isLandscape)
                        {
                            width = 11;
                            height = 17;
                        }
                        else
                        {
                            height = 11;
                            width = 17;
                        }
                    }
                    break;
                case "xlPaperNote":
                    {
                        if (isLandscape)
                        {
                            width = 11;
                            height = 8.5;
                        }
                        else
                        {
                            height = 11;
                            width = 8.5;
                        }
                    }
                    break;
                case "xlPaperQuarto":
                    {
                        if (isLandscape)
                        {
                            width = 10.82;
                            height = 8.46;
                        }
                        else
                        {
                            height = 10.82;
                            width = 8.46;
                        }
                    }
                    break;
                case "xlPaperUser":
                    {

                        {
                            width = 11.69;
                            height = 8.27;
                        }
                    }
                    break;

                default:
                    {
                        {
                            width = 11.69;
                            height = 8.27;
                        }
                    }
                    break;
            }
            pageHeightInPoints = (int)(height * 72);
            pageWidthInPoints = (int)(width * 72);
        }

        private string ComposeCenterHeader(Settings settings, out TextProps props)
        {
            props = new TextProps();
            string header = String.Empty;
            foreach (Run run in settings.header.runs)
            {
                if (props.fontName != run.fontName)
                {
                    props.fontName = run.fontName;
                    header += "&\"" + props.fontName + "\"";
                }
                if (props.fontSize != run.fontSize)
                {
                    props.fontSize = run.fontSize;
                    header += "&" + props.fontSize;
                }
                if (props.fontColor != run.fontColor)
                {
                    props.fontColor = run.fontColor;
                    header += "&K" + props.fontColor;
                }
                if (props.bold != run.bold)
                {
                    props.bold = run.bold;
                    header += "&B";
                }
                if (props.italic != run.italic)
                {
                    props.italic = run.italic;
                    header += "&I";
                }
                if (props.underline != run.underline)
                {
                    props.underline = run.underline;
                    header += "&U";
                }
                header += run.text;
            }

            return header;
        }


        private string ComposeHeaderFooter(HeaderFooterSettings hfSettings)
        {
            string newfontName = string.Empty;
            string newFontSize = string.Empty;
            string newFontColor = string.Empty;
            bool newBold = false;
            bool newItalic = false;
            bool newUnderline = false;
            String headerFooter = string.Empty;

            foreach (Run run in hfSettings.runs)
            {
                if (newfontName != run.fontName)
                {
                    newfontName = run.fontName;
                    headerFooter += "&\"" + newfontName + "\"";
                }
                if (newFontSize != run.fontSize)
                {
                    newFontSize = run.fontSize;
                    headerFooter += "&" + newFontSize;
                }
                if (newFontColor != run.fontColor)
                {
                    newFontColor = run.fontColor;
                    headerFooter += "&K" + newFontColor;
                }
                if (newBold != run.bold)
                {
                    newBold = run.bold;
                    headerFooter += "&B";
                }
                if (newItalic != run.italic)
                {
                    newItalic = run.italic;
                    headerFooter += "&I";
                }
                if (newUnderline != run.underline)
                {
                    newUnderline = run.underline;
                    headerFooter += "&U";
                }
                headerFooter += run.text;
            }
            return headerFooter;
        }

        //calculates the number of lines which is equeal to the watermark height in lines
        private string ComposePictureWatermark(string CPart, TextProps props, int pageHeight, int imageHeight)
        {
            if (props == null)
            {
                props = new TextProps();
            }
            int emptyLinesBefore = 1;
            int emptyLinesAfter = 1;

            int lineNumberInPoints;
            int emptyLinesBeforeAfter;

            string part = CPart;
            foreach (char ch in part)
            {
                if (ch == '\n')
                {
                    emptyLinesAfter++;
                }
            }

            if (!Int32.TryParse(props.fontSize, out lineNumberInPoints))
            {
                //if the font size is absent in the Run of TextProps
                lineNumberInPoints = 11;
            }
            if (lineNumberInPoints == 0)
            {
                lineNumberInPoints = 11;
            }

            int totalLinesNumber = pageHeight / (lineNumberInPoints + (int)(lineNumberInPoints * 0.4)) - 2;
            int imageHeightInLines = imageHeight / (lineNumberInPoints + (int)(lineNumberInPoints * 0.4));
            emptyLinesBeforeAfter = (totalLinesNumber - imageHeightInLines) / 2 - emptyLinesAfter;

            if (emptyLinesBeforeAfter <= 0)
            {
                emptyLinesBeforeAfter = 1; //ensure there is at least one line at the end
            }

            while (emptyLinesBeforeAfter-- > 0)
            {
                CPart += "\n";
            }
            CPart += "&G";

            return CPart;
        }

        //calculates the number of empty lines which is equeal to the watermark height in lines
        private String ComposeTextWatermark(WatermarkSettings settings, TextProps props, int wmLinesOffset)
        {
            if (props == null)
            {
                props = new TextProps();
            }

            string CPart = "\n";
            //if current defaults are not equal to watermark settings - start new formatting chain:
            if (props.fontName != settings.fontName)
            {
                CPart += ("&\"" + settings.fontName + "\"");
            }
            if (props.fontSize != settings.fontSize)
            {
                CPart += ("&" + settings.fontSize);
            }

            string preferedFontColor = "02-022";
            if (props.fontColor != preferedFontColor)
            {
                CPart += ("&K" + preferedFontColor);
            }
            if (props.bold != settings.bold)
            {
                CPart += "&B";
            }
            if (props.italic != settings.italic)
            {
                CPart += "&I";
            }
            if (props.underline)
            {
                CPart += "&U";
            }

            while (wmLinesOffset-- > 0)
            {
                CPart += "\n";
            }
            CPart += settings.text;

            return CPart;
        }

        private String RemoveHeaderFooter(String part, Settings settingsOld, Boolean header)
        {
            String removed = part;
            List<XlRun> runs;
            if (SplitTextIntoRuns(part, out runs))
            {
                List<Run> listaux;
                if (header)
                {
                    listaux = settingsOld.header.runs;
                }
                else
                {
                    listaux = settingsOld.footer.runs;
                }

                String CText = String.Empty;
                foreach (XlRun run in runs)
                {
                    String text = run.text.Replace("&&", "&");
                    text = text.Replace("\n", "\r\n");
                    if (settingsOld.timestamp.Length > 0)
                    {
                        text = text.Replace(settingsOld.timestamp, TIMESTAMP);
                    }
                    CText += text;
                }
                CText = CText.ToLower();
                //check runs:
                Boolean found = true;
                foreach (Run run in listaux)
                {
                    if (!CText.Contains(run.text_raw.ToLower()))
                    {
                        found = false;
                        break;
                    }
                }
                if (found)
                {
                    removed = String.Empty;
                }
            }
            return removed;
        }

        private String RemovePictureWatermark(string CPart)
        {
            int findIndex;
            int searchOffset = 2; //searching for "&G"
            findIndex = CPart.IndexOf("&G");
            if (findIndex != -1)
            {
                while (--findIndex >= 0 && CPart[findIndex] == '\n') //search for line feed in reverse when characters are from picture section till the newline
                {
                    searchOffset++; //add newline character
                }
                CPart = CPart.Remove(++findIndex, searchOffset);
            }
            return CPart;
        }

        private String RemoveTextWatermark(string CPart, Settings settingsOld)
        {
            List<XlRun> runs;
            if (SplitTextIntoRuns(CPart, out runs))
            {
                String CText = String.Empty;
                foreach (XlRun run in runs)
                {
                    CText += run.text;
                }
                bool erased = false;
                String WMText = settingsOld.watermark.text_raw;
                WMText = WMText.Replace("&", "&&");
                WMText = WMText.Replace("\r\n", "\n");
                if (settingsOld.timestamp.Length > 0)
                {
                    WMText = WMText.Replace(TIMESTAMP, settingsOld.timestamp);
                }
                CText = CText.ToLower();
                WMText = WMText.ToLower();
                if (CText.Contains(WMText))
                {
                    for (var i = runs.Count - 1; i >= 0; i--) //search last runs make sense (ignore static watermarks)
                    {
                        if (runs[i].text.ToLower().Contains(WMText))
                        {
                            String part = runs[i].formattings + runs[i].text;
                            int found;
                            if ((found = CPart.IndexOf(part)) != -1)
                            {
                                //erase watermark
                                CPart = CPart.Remove(found, part.Length);
                                erased = true;
                                runs.RemoveAt(i);
                                break;
                            }
                        }
                    }
                    if (erased)
                    {
                        //remove empty (with empty formattings) lines from the watermark runs:
                        for (var i = runs.Count - 1; i >= 0; i--)
                        {
                            if (!IsEmpty(runs[i].text))
                            {
                                break;
                            }
                            String part = runs[i].formattings + runs[i].text;
                            int found = CPart.IndexOf(part);
                            if (found != -1)
                            {
                                CPart = CPart.Remove(found, part.Length);
                            }
                        }
                        CPart = CPart.TrimEnd(new Char[] { '\r', '\n', ' ' });
                    }
                }
            }
            return CPart;
        }

        private bool IsEmpty(string text)
        {
            if (text.Length > 0)
            {
                foreach (char ch in text)
                {
                    if ((ch != ' ') && (ch != '\r') && (ch != '\n'))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool IsDigit(char ch)
        {
            if (((ch == '0') || (ch == '1') || (ch == '2') || (ch == '3') || (ch == '4') || (ch == '5') || (ch == '6') || (ch == '7') || (ch == '8') || (ch == '9')))
            {
                return true;
            }
            return false;
        }
        //intent - CPart (center part) OLIPart (Left, center, right)

        /*
        Code  | Parameter                            | Punc. | Sample    | Conversion
         &K00     Changes the colour of text that follows, to black.
         &K01     Changes the colour of text that follows, to white.
         &K02     Changes the colour of text that follows, to red.
         &K03     Changes the colour of text that follows, to cyan.
         &K04     Changes the colour of text that follows, to purple.
         &K05     Changes the colour of text that follows, to green.
         &K06     Changes the colour of text that follows, to blue.
         &K07     Changes the colour of text that follows, to yellow.
         &K08     Changes the colour of text that follows, to magenta.
         ----------------------------K00 - K64
         &K00a00a|z  Change font color using absolute palette color values. "a" followed by the hex value of the color in the format RRGGBB.
                         "|" optional, preceded by the hex value of tinting in the format TTT.
                         "z" optional, preceded by the hex value of shading in the format SSS.

           &B           Turns boldface printing on or off.
           &E           Turns double underline printing on or off.
           &S           Turns strikethrough printing on or off.
           &X           Turns superscript printing on or off.
           &Y           Turns subscript printing on or off.
           &Pc          Prints the number of the current page: &P+nn: Prints the page number, plus the value nn.
           &P-nn. Value can be positive or negative. &Ps Prints the total pages in the sheet: &P+nn This prints the total pages in the sheet plus nn.
                        &P-nn Value can be positive or negative.
           &D  Prints the current date.
           &T  Prints the current time.
           &Gd  -d stands for drawing.
        */

        private bool SplitTextIntoRuns(string part, out List<XlRun> runs)
        {
            runs = new List<XlRun>();

            int partlen = part.Length;
            int i = 0;
            while (i < partlen)
            {
                XlRun run = new XlRun();
                run.begin = i;
                //leading formattings of the run:
                while (i < partlen)
                {
                    char ch = part[i];
                    int j = i + 1;
                    if (j < partlen && ch == '&')
                    {
                        ch = part[j];
                        if (ch == 'K')
                        {
                            j = j + 7;
                            run.formattings += part.Substring(i, j - i);
                            i = j;
                            continue;
                        }
                        if (IsDigit(ch))
                        {
                            j = j + 1;
                            if (j < partlen && IsDigit(part[j]))
                            {
                                j = j + 1;
                            }
                            run.formattings += part.Substring(i, j - i);
                            i = j;
                            continue;
                        }
                        if (ch == '\"')
                        {
                            while ((++j) < partlen && part[j] != '\"')
                            { }
                            if (part[j] != '\"')
                            {
                                //bad format, exit from the loop and proceed with original header text without any modifications.
                                runs.Clear();
                                return false;
                            }
                            j += 1;
                            run.formattings += part.Substring(i, j - i);
                            i = j;
                            continue;
                        }

                        if (ch == 'L' || ch == 'C' || ch == 'R' || ch == 'E' || ch == 'X' || ch == 'Y' || ch == 'B' || ch == 'I' || ch == 'U' || ch == 'S')
                        {
                            j += 1;
                            run.formattings += part.Substring(i, j - i);
                            i = j;
                            continue;
                        }
                        if (ch == 'P')
                        {
                            j += 1;
                            if (j < partlen)
                            {
                                char sign = part[j];
                                if (sign == '+' || sign == '-')
                                {
                                    while ((++j) < partlen && IsDigit(part[j]))
                                    { }
                                }
                            }
                            run.text += part.Substring(i, j - i);
                            i = j;
                            break;
                        }
                        if (ch == '&')
                        {
                            j += 1;
                            run.text += "&&";
                            i = j;
                            break;
                        }
                        run.text += ch.ToString();
                        i += 1;
                        break;
                    }
                    run.text += ch.ToString();
                    i += 1;
                    break;
                }

                //text of the run up to the next formatting:
                while (i < partlen)
                {
                    char ch = part[i];
                    if (ch == '&')
                    {
                        if (part[i + 1] != '&')
                        {
                            break;
                        }
                        // escaped ampersand, copy both
                        run.text += part.Substring(i, 2);
                        i += 2;
                    }
                    else
                    {
                        run.text += ch.ToString();
                        i++;
                    }
                }

                runs.Add(run);
            }

            return true;
        }

        //fetches formattings into the properties template
        private bool ParseTextFormattings(string formattings, ref TextProps props)
        {
            bool success = false;

            int formatLen = formattings.Length;
            int i = 0;
            while (i < formatLen)
            {
                XlRun run = new XlRun();
                run.begin = i;
                while (i < formatLen)
                {
                    char ch = formattings[i];
                    int j = i + 1;
                    if (j < formatLen && ch == '&')
                    {
                        ch = formattings[j];
                        if (ch == 'K')
                        {
                            j = j + 1;
                            props.fontColor = formattings.Substring(j, 6);
                            i = j + 6;
                            continue; // continue feed the run
                        }
                        if (IsDigit(ch))
                        {
                            int sizeLen = (j + 1 < formatLen && IsDigit(formattings[j + 1])) ? 2 : 1;
                            props.fontSize = formattings.Substring(j, sizeLen); // reading of one or two digits is considered as valid
                            i = j + sizeLen;
                            continue; // continue feed the run
                        }
                        if (ch == '\"')
                        {
                            i = i + 2;
                            while ((++j) < formatLen && formattings[j] != '\"')
                            { }
                            if (formattings[j] != '\"')
                            {
                                //bad format, exit from the loop and proceed with original header text without any modifications.
                                return success;
                            }
                            props.fontName += formattings.Substring(i, j - i);
                            i = j + 1;
                            continue; // continue feed the run
                        }

                        if (ch == 'B')
                        {
                            props.bold = !props.bold;
                            i = j + 1;
                            continue; // continue feed the run
                        }
                        if (ch == 'I')
                        {
                            props.italic = !props.italic;
                            i = j + 1;
                            continue; // continue feed the run
                        }
                        if (ch == 'U')
                        {
                            props.underline = !props.underline;
                            i = j + 1;
                            continue;
                        }
                        if (ch == 'E')
                        {
                            props.doubleUnderline = !props.doubleUnderline;
                            i = j + 1;
                            continue; // continue feed the run
                        }
                        if (ch == 'X')
                        {
                            props.superscript = !props.superscript;
                            i = j + 1;
                            continue; // continue feed the run
                        }
                        if (ch == 'Y')
                        {
                            props.subscript = !props.subscript;
                            i = j + 1;
                            continue; // continue feed the run
                        }
                        if (ch == 'S')
                        {
                            props.strikethrough = !props.strikethrough;
                            i = j + 1;
                            continue; // continue feed the run
                        }
                    }
                    //if effect is none of the above  - stop parsing:
                    break;
                }
                //document should end with an effect(or nothing at all)
                if (i < formatLen)
                {
                    return success; //end of the feed - quit...
                }
            }

            return success;
        }

        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            mShuttingDown = true;
        }

        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
            mShuttingDown = true;
            //cleaning up
            try
            {
                //out-of-AddIn-manager removal
                Directory.Delete(mThisAddinTmpFolder, true);
            }
            catch (Exception)
            {

            }
        }

        private void CheckRegistry()
        {
            string keyName = @"Software\Microsoft\Office\Excel\AddIns\" + GetProgID();
            string valueName = "LoadBehavior";

            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey(keyName, true);
                if (key != null)
                {
                    Object val = key.GetValue(valueName);
                    if (val != null)
                    {
                        WriteLog(LogLevel.INFO, "CheckRegistry: '" + valueName + "' is " + val.ToString());
                        int value = (int)System.Int32.Parse(val.ToString());
                        if (value != 3)
                        {
                            key.DeleteValue(valueName);
                        }
                    }
                    else
                    {
                        WriteLog(LogLevel.DEBUG, "CheckRegistry: '" + valueName + "' is absent");
                    }
                }
                else
                {
                    WriteLog(LogLevel.DEBUG, "CheckRegistry: " + keyName + " is absent");
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevel.EXCEPTION, "CheckRegistry: " + ex.Message);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        #region After-Send cleaning

        private void adxRibbonCommand_FileSaveAsPdfOrXps_OnAction(Object sender, AddinExpress.MSO.IRibbonControl control, bool pressed, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileSaveAsPdfOrXps_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileSendAsAttachment_OnAction(Object sender, AddinExpress.MSO.IRibbonControl control, bool pressed, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileSendAsAttachment_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileEmailAsPdfEmailAttachment_OnAction(Object sender, AddinExpress.MSO.IRibbonControl control, bool pressed, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileEmailAsPdfEmailAttachment_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileEmailAsXpsEmailAttachment_OnAction(Object sender, AddinExpress.MSO.IRibbonControl control, bool pressed, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileEmailAsXpsEmailAttachment_OnAction");
            ProcessBeforePostSend(e);
        }

        private void adxRibbonCommand_FileInternetFax_OnAction(Object sender, AddinExpress.MSO.IRibbonControl control, bool pressed, AddinExpress.MSO.ADXCancelEventArgs e)
        {
            WriteLog(LogLevel.DEBUG, "FileInternetFax_OnAction");
            ProcessBeforePostSend(e);
        }
        #endregion After-Send cleaning

        protected override void Dispose(bool disposing)
        {
            try
            {
                PostActiveWindowInfo("");
            }
            catch (Exception)
            {

            }

            AddinModule.mHttpClient.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
