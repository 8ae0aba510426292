namespace Nordato.Common.XmlFormattedText
{
    using System;
    using System.Drawing;
    using System.Globalization;

    /// <summary>
    /// Translates HTML color and font values into the representations used in the local XML format descriptions for <see cref="XmlFormattedText"/>.
    /// </summary>
    internal static class HtmlTranslator
    {
        /// <summary>
        /// Gets the color value from a text string.
        /// </summary>
        /// <param name="htmlColor">
        /// The HTML Color.
        /// </param>
        /// <returns>
        /// The RGB color.
        /// </returns>
        public static int GetColor(string htmlColor)
        {
            // An empty, null or whitespace-only input keeps black, so the result is 0.
            Color displayColor = Color.Black;

            // system recoginised standard names
            if (!string.IsNullOrWhiteSpace(htmlColor))
            {
                htmlColor = htmlColor.ToLower().Trim();

                // Only the rgb(r, g, b) form is parsed by hand; names and #hex values go to
                // ColorTranslator.FromHtml, which throws on text it cannot read.
                if (htmlColor.StartsWith("rgb"))
                {
                    int r = 0, g = 0, b = 0;
                    htmlColor = htmlColor.Replace("rgb", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty).Trim();

                    string[] colors = htmlColor.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    // Any count other than three, such as an rgba value with four parts, leaves r,
                    // g and b at 0 and gives black.
                    if (colors.Length == 3)
                    {
                        // A part that fails to parse becomes 0; values outside 0 to 255 make
                        // Color.FromArgb throw.
                        int.TryParse(colors[0], out r);
                        int.TryParse(colors[1], out g);
                        int.TryParse(colors[2], out b);
                    }

                    displayColor = Color.FromArgb(0, r, g, b);
                }
                else
                {
                    displayColor = Color.FromArgb(0, ColorTranslator.FromHtml(htmlColor));
                }
            }

            // Packs the colour with red in the low byte and blue in the high byte, not the usual
            // ARGB order. Example: rgb(255, 128, 0) gives 255 | (128 << 8) | 0 = 0x0080FF.
            return displayColor.R | (displayColor.G << 8) | (displayColor.B << 16);
        }
        
        /// <summary>
        /// Gets the font size.
        /// </summary>
        /// <param name="sizeText">
        /// Contains the font size text.
        /// </param>
        /// <returns>
        /// An integer respresentation of the font size.
        /// </returns>
        public static int GetFontSize(string sizeText)
        {
            // Results are in twips, 20 per point, so 200 is 10 pt.
            int size = 200;
            bool useDefault = false;

            if (!string.IsNullOrWhiteSpace(sizeText))
            {
                sizeText = sizeText.Trim();
                int value;

                if (int.TryParse(sizeText.Trim(), out value))
                {
                    // The HTML font size steps 1 to 7 map to fixed point sizes; useDefault marks
                    // that the step table supplied the size and the text parse below is skipped.
                    switch (value)
                    {
                        case 1:
                            size = 8 * 20;
                            useDefault = true;
                            break;

                        case 2:
                            size = 10 * 20;
                            useDefault = true;
                            break;

                        case 3:
                            size = 12 * 20;
                            useDefault = true;
                            break;

                        case 4:
                            size = 14 * 20;
                            useDefault = true;
                            break;
                        case 5:
                            size = 18 * 20;
                            useDefault = true;
                            break;
                        case 6:
                            size = 24 * 20;
                            useDefault = true;
                            break;
                        case 7:
                            size = 36 * 20;
                            useDefault = true;
                            break;
                        // Any other integer, such as 12, is left for the parse below, which reads
                        // it as points: 12 gives 240.
                        default:
                            size = 200;
                            break;
                    }
                }

                if (!useDefault)
                {
                    // On failure the last two characters are dropped, so a unit suffix goes away:
                    // "14px" becomes "14" and gives 280. Text shorter than two characters makes
                    // Substring throw.
                    if (!TryParseAndConvertValue(sizeText, out size))
                    {
                        TryParseAndConvertValue(sizeText.Substring(0, sizeText.Length - 2), out size);
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// Tries the parse and convert value.
        /// </summary>
        /// <param name="sizeInText">
        /// The size in text.
        /// </param>
        /// <param name="size">
        /// The size.
        /// </param>
        /// <returns>
        /// True of successful.
        /// </returns>
        private static bool TryParseAndConvertValue(string sizeInText, out int size)
        {
            size = 200;
            bool success = false;

            float value;
            if (float.TryParse(sizeInText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                // Truncates toward zero: 10.5 points gives 210, and 10.57 gives 211.
                size = (int)(value * 20);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Gets the font size from points.
        /// </summary>
        /// <param name="sizeInPoints">
        /// Contains the size in points.
        /// </param>
        /// <returns>
        /// The integer value of the font size.
        /// </returns>
        public static int GetFontSizeFromPoints(string sizeInPoints)
        {
            // Defaults to 12 points, which is 240 twips.
            int size = 12 * 20; /* rtf is twips = 1440 per inch (regardless of the language dependent measurement units for text)
                                / points 72 per inch */

            if (!string.IsNullOrWhiteSpace(sizeInPoints))
            {
                // Removes every "pt", not only a trailing one, before the parse.
                sizeInPoints = sizeInPoints.ToLower().Replace("pt", string.Empty).Trim();

                int value;
                // Only whole points are read here; "10.5pt" fails the parse, drops to the keyword
                // switch and gets the 12 pt default.
                if (int.TryParse(sizeInPoints, out value))
                {
                    size = value * 20;
                }
                else
                {
                    switch (sizeInPoints)
                    {
                        // CSS size keywords map to points; "medium" and any unknown word fall to
                        // the 12 pt default.
                        case "x-small": size = 8 * 20; break;
                        case "small": size = 10 * 20; break;
                        case "large": size = 14 * 20; break;
                        case "x-large": size = 18 * 20; break;
                        case "xx-large": size = 24 * 20; break;
                        case "-webkit-xxx-large": size = 36 * 20; break;
                        default: size = 12 * 20; break;
                    }
                }
            }

            return size;
        }
    }
}
