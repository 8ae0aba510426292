/*
 * Holds one classification result: the custom property name and label value, text and color, who
 * applied it and when, and separate header, footer and watermark settings. DeduceProcType derives
 * the processing type from which of those three are enabled.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace CalroZa
{
    class Settings
    {
        public CLASSIFICATION_TYPE type;              // processing options 

        public string              customPropName;    
        public string              userName;         //  username and computername on which classification was performed
        public string              computerName;

        public HeaderFooterSettings header;
        public HeaderFooterSettings footer;
            
        public WatermarkSettings   watermark;

        public string              propValue;         // label name
        public string              propValueText;     // label name in HF and WM
        public int                 propValueColor;  

        public string              timestamp;         // timestamp of label assingment
        public string              guid;              // GUID of label for correct visual labeling

        public string              user;              // user Domain and Name(if required)
        public string              domain;



        /// <summary>
        /// user and domain are not set here, so they stay null until assigned, unlike the other
        /// strings.
        /// </summary>
        public Settings()
        {
            type            = CLASSIFICATION_TYPE.CustomPropertyOnly;
            customPropName  = "Classification";
            propValue       = String.Empty;
            propValueText   = String.Empty;
            propValueColor  = -1;

            userName        = String.Empty;
            computerName    = String.Empty;
            timestamp       = String.Empty;
            guid            = String.Empty;

            header          = new HeaderFooterSettings();
            footer          = new HeaderFooterSettings();
            watermark       = new WatermarkSettings();
        }

        /// <summary>
        /// Header, footer and watermark are cloned, so the copy can be edited without changing this
        /// instance.
        /// </summary>
        public Settings Clone()
        {
            return new Settings() { type = type, customPropName = customPropName, propValue = propValue, propValueText = propValueText, propValueColor = propValueColor, timestamp = timestamp, guid = guid, user = user, domain = domain, userName = userName, computerName = computerName, header = header.Clone(), footer = footer.Clone(), watermark = watermark.Clone() };
        }
        
        /// <summary>
        /// Packs the header, footer and watermark enabled flags into bits 0, 1 and 2 and casts the
        /// result to CLASSIFICATION_TYPE, replacing the constructor's default type. For example,
        /// header and watermark on with footer off gives 1 | 4 = 5; all off gives 0.
        /// </summary>
        public void DeduceProcType()
        {
            int result = 0;

            result |= Convert.ToInt32(header .enabled)       |
                      Convert.ToInt32(footer .enabled) <<  1 |
                      Convert.ToInt32(watermark.enabled) <<  2;
             
            type = (CLASSIFICATION_TYPE)result;
        }
    }
}
