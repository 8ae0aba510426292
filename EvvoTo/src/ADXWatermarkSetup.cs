/*
 * Defines watermark settings and the top-level Settings object, which bundles the classification
 * property name, user and machine details, header, footer and watermark. Settings.Clone
 * deep-copies the three nested parts through their own Clone methods. DeduceProcType derives the
 * type field from which of those three parts are enabled.
 */
using System;

namespace EvvoTo
{
    class WatermarkSettings
    {
        public WatermarkSettings()
        {
            enabled = false;
            image = false;

            imageHash = string.Empty;
            imageFile = string.Empty;
            imageWidth = 0;
            imageHeight = 0;

            fontName = "Calibri";
            fontSize = "48";
            fontColor = "02-041";

            bold = false;
            italic = false;
            rotation = 315;
            transparency = 50;

            text = string.Empty;
            text_raw = string.Empty;
        }

        public bool enabled;
        public bool image;

        public String imageHash;
        public String imageFile;
        public int imageWidth;
        public int imageHeight;


        public string fontName;
        public string fontSize;
        public string fontColor;
        public bool bold;
        public bool italic;
        public int rotation;
        public int transparency;

        public string text;
        public string text_raw;

        /// <summary>
        /// Copies every field except text, which the clone gets as the empty string from the
        /// constructor; text_raw is carried over.
        /// </summary>
        public WatermarkSettings Clone()
        {
            return new WatermarkSettings()
            {
                enabled = this.enabled,
                image = this.image,
                imageHash = this.imageHash,
                imageFile = this.imageFile,
                imageWidth = this.imageWidth,
                imageHeight = this.imageHeight,
                fontName = this.fontName,
                fontSize = this.fontSize,
                fontColor = this.fontColor,
                bold = this.bold,
                italic = this.italic,
                rotation = this.rotation,
                transparency = this.transparency,
                text_raw = this.text_raw,
            };
        }
    }

    class Settings
    {
        /// <summary>
        /// propValueText, user and domain are not assigned here, so they start as null, while the
        /// other string fields start empty.
        /// </summary>
        public Settings()
        {
            type = CLASSIFICATION_TYPE.CustomPropertyOnly;

            customPropName = "Classification";
            propValue = string.Empty;
            propValueColor = string.Empty;

            userName = string.Empty;
            computerName = string.Empty;
            timestamp = string.Empty;
            guid = string.Empty;

            header = new HeaderFooterSettings();
            footer = new HeaderFooterSettings();
            watermark = new WatermarkSettings();
        }

        public CLASSIFICATION_TYPE type;
        public string customPropName;
        public string userName;
        public string computerName;
        public HeaderFooterSettings header;
        public HeaderFooterSettings footer;
        public WatermarkSettings watermark;
        public string propValue;
        public string propValueText;
        public string propValueColor;
        public string timestamp;
        public string guid;
        public string user;
        public string domain;

        /// <summary>
        /// Copies type, customPropName, propValue, userName and computerName, and clones header,
        /// footer and watermark. Every other field takes the constructor default, which is null for
        /// propValueText, user and domain.
        /// </summary>
        public Settings Clone()
        {
            return new Settings()
            {
                type = this.type,
                customPropName = this.customPropName,
                propValue = this.propValue,
                userName = this.userName,
                computerName = this.computerName,
                header = this.header.Clone(),
                footer = this.footer.Clone(),
                watermark = this.watermark.Clone()
            };
        }

        /// <summary>
        /// Packs the three enabled flags into bits: header is bit 0, footer is bit 1 and watermark
        /// is bit 2. With header and watermark on and footer off, 1 | 4 gives 5. The number is cast
        /// to CLASSIFICATION_TYPE without a range check, and it overwrites any type set before.
        /// </summary>
        public void DeduceProcType()
        {
            int proc_type = 0;
            proc_type |= Convert.ToInt32(this.header.enabled);
            proc_type |= Convert.ToInt32(this.footer.enabled) << 1 ;
            proc_type |= Convert.ToInt32(this.watermark.enabled) << 2;
            this.type = (CLASSIFICATION_TYPE)proc_type;
            return;
        }
    }
}
