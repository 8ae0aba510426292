/*
 * Describes a watermark through an enabled switch, an image group (flag, hash, file, width,
 * height) and a text group with font, color, tri-state bold and italic, rotation, transparency and
 * both text and text_raw.
 */
using System;
using Microsoft.Office.Core;

namespace CalroZa
{
    class WatermarkSettings
    {
        public bool      enabled;
        
        public bool      image;
        public string    imageHash;
        public string    imageFile;
        public int       imageWidth;
        public int       imageHeight;
        
        public string    fontName;
        public int       fontSize;
        public int       fontColor;
        public MsoTriState bold;
        public MsoTriState italic;
        public int       rotation;
        public int       transparency;        
        public string    text;
        public string    text_raw;


        /// <summary>
        /// Defaults give size 60 Calibri text at rotation 315 and transparency 50, with the image
        /// flag off and empty image fields.
        /// </summary>
        public WatermarkSettings()
        {
            enabled      = false;
            
            image        = false;
            imageHash    = String.Empty;
            imageFile    = String.Empty;
            imageWidth   = 0;
            imageHeight  = 0;
            
            fontName     = "Calibri";
            fontSize     = 60;
            fontColor    = 13421773;    // RGB(205, 204, 204)
            bold         = MsoTriState.msoFalse;
            italic       = MsoTriState.msoFalse;
            rotation     = 315; 

            transparency = 50; 
            text         = String.Empty;
            text_raw     = String.Empty;
        }

        /// <summary>
        /// Every field is a value type or an immutable string, so this memberwise copy shares
        /// nothing with the source.
        /// </summary>
        public WatermarkSettings Clone()
        {
            return new WatermarkSettings() { enabled = enabled, image = image, imageHash = imageHash, imageFile = imageFile, imageWidth = imageWidth, imageHeight = imageHeight, fontName = fontName, fontSize = fontSize, fontColor = fontColor, bold = bold, italic = italic, rotation = rotation, transparency = transparency, text = text, text_raw = text_raw };
        }
    }
}
