/*
 * Defines the in-memory classification settings. SettingsRaw is the parsed configuration tree,
 * with three CustomizationTop profiles, a watermark and pane settings. Settings is the effective
 * per-document form, SettingsCurrent a snapshot of applied values, and
 * PaneCustomization/PaneSettings drive Pane.Update. Every class except SettingsCurrent has a Clone
 * that builds new nested settings objects through their own Clone methods, so editing a copy's
 * nested objects leaves the source unchanged. Runs lists are copied into new lists without cloning
 * their elements. Settings.DeduceProcType turns the header, footer and watermark enabled flags
 * into a CLASSIFICATION_TYPE.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace LorreRex
{
    /// <summary>
    /// UNCLASSIFIED is the same value as OFF (0). The other members count up from 1 in declaration
    /// order.
    /// </summary>
    internal enum CLASSIFICATION_STATUS
    {
        OFF = 0,
        AGENT,
        FORCEUSER,
        FORCEUSER_AND_AGENT,
        ADHOC_ONLY,
        UNCLASSIFIED = OFF
    }

    // settings used internally by this DLL
    internal class Settings
    {
        public CLASSIFICATION_TYPE type;          // type of classification
        public string customPropName;
        public string userName;
        public string computerName;
        public HeaderFooterSettings header;       // header
        public HeaderFooterSettings footer;       // footer
        public WatermarkSettings watermark;       // watermark
        public string propValue;                 
        public string propValueText;
        public int propValueColor;
        public string timestamp;
        public string guid;
        public string user;
        public string domain;

        public Settings()
        {
            type = CLASSIFICATION_TYPE.CustomPropertyOnly;
            customPropName = "Classification";
            propValue = string.Empty;
            propValueText = string.Empty;
            propValueColor = -1;
            userName = string.Empty;
            computerName = string.Empty;
            timestamp = string.Empty;
            guid = string.Empty;
            header = new HeaderFooterSettings();
            footer = new HeaderFooterSettings();
            watermark = new WatermarkSettings();
        }
        /// <summary>
        /// Copies only type, customPropName, propValue, userName, computerName and the three nested
        /// settings. In the clone, propValueText, timestamp and guid keep the constructor's empty
        /// strings, propValueColor is -1, and user and domain are null.
        /// </summary>
        public Settings Clone()
        {
            return new Settings
            {
                type = this.type,
                customPropName = this.customPropName,
                propValue = this.propValue,
                userName = this.userName,
                computerName = this.computerName,
                header = this.header.Clone(),
                footer = this.footer.Clone(),
                watermark = this.watermark.Clone(),
            };
        }
        /// <summary>
        /// Builds a 3-bit mask (header=1, footer=2, watermark=4) and casts it. For example, header
        /// plus watermark gives 1|4=5, HeaderAndWatermark; nothing enabled gives 0,
        /// CustomPropertyOnly. This depends on the member order in CLASSIFICATION_TYPE.
        /// </summary>
        public void DeduceProcType()
        {
            int t = 0;
            t |= Convert.ToInt32(header.enabled);
            t |= Convert.ToInt32(footer.enabled) << 1;
            t |= Convert.ToInt32(watermark.enabled) << 2;
            type = (CLASSIFICATION_TYPE)t;
        }
    }

    // current protection settings
    internal class SettingsCurrent
    {
        public bool limited;               
        public string customPropName;
        public string propValue;
        public string timestamp;
        public bool watermarkImage;
        public string watermarkText;
        public string headerText;
        public string footerText;
        public string userName;
        public string computerName;
        public string guid;
        /// <summary>
        /// userName, computerName and guid are left null here, unlike the other strings.
        /// </summary>
        public SettingsCurrent()
        {
            limited = true;
            customPropName = string.Empty;
            propValue = string.Empty;
            timestamp = string.Empty;
            watermarkImage = false;
            watermarkText = string.Empty;
            headerText= string.Empty;
            footerText = string.Empty;
        }
    }

    // settings used internally by this DLL
    internal class PaneCustomization
    {
        public bool enabled;         
        public HorizontalAlignment alignment;
        /// <summary>
        /// Pane.Update draws this colour with its alpha forced to 255.
        /// </summary>
        public Color bkColor;
        /// <summary>
        /// Drawn in list order by Pane.Update. Any run whose raw text contains a newline ends a
        /// display line.
        /// </summary>
        public List<Run> runs;

        public PaneCustomization()
        {
            enabled=false;
            alignment=HorizontalAlignment.Left;
            bkColor = Color.White;
            runs = new List<Run>();
        }
        /// <summary>
        /// The runs list is duplicated for the copy, so adding or removing runs on a clone does
        /// not change the source.
        /// </summary>
        public PaneCustomization Clone()
        {
            return new PaneCustomization
            {
                enabled = this.enabled,
                alignment = this.alignment,
                bkColor = this.bkColor,
                runs = new List<Run>(this.runs),
            };
        }

    }

    // deserialized settings
    internal class PaneSettings
    {
        public bool enabled;         // if shown
        internal AddinExpress.WD.ADXWordTaskPanePosition position;        // docking position
        /// <summary>
        /// Pane.Update uses ifClassified when the document has a classification value, and
        /// ifUnclassified otherwise.
        /// </summary>
        public PaneCustomization ifClassified;
        public PaneCustomization ifUnclassified;

        public PaneSettings()
        {
            enabled = false;
            position = AddinExpress.WD.ADXWordTaskPanePosition.wdTaskPanePositionRight;
            ifClassified = new PaneCustomization();
            ifUnclassified = new PaneCustomization();
        }
        /// <summary>
        /// enabled is copied to the clone.
        /// </summary>
        public PaneSettings Clone()
        {
            return new PaneSettings
            {
                enabled = this.enabled,
                position = this.position,
                ifClassified = this.ifClassified.Clone(),
                ifUnclassified = this.ifUnclassified.Clone(),
            };
        }
    }
    // top-level container for the enabled, header, and footer settings
    internal class CustomizationTop
    {
        public bool enabled;
        public bool eventReport;
        public HeaderFooterSettings header;
        public HeaderFooterSettings footer;

        public CustomizationTop()
        {
            enabled = false;
            eventReport = false;
            header = new HeaderFooterSettings();
            footer = new HeaderFooterSettings();
        }
        /// <summary>
        /// header and footer are cloned, so the clone does not share them with the source.
        /// </summary>
        public CustomizationTop Clone()
        {
            return new CustomizationTop
            {
                enabled=enabled,
                eventReport=eventReport,
                header = header.Clone(),
                footer = footer.Clone()
            };
        }
    }

    // settings as parsed from the configuration XML "raw"
    internal class SettingsRaw
    {
        public string customPropName;
        public string userName;
        public string computerName;
        /// <summary>
        /// Three separate profiles, each with its own enabled flag, event-report flag, header and
        /// footer.
        /// </summary>
        public CustomizationTop adhoc;
        public CustomizationTop forceUser;
        public CustomizationTop dlpBased;
        /// <summary>
        /// One watermark setting at the top level rather than one per profile.
        /// </summary>
        public WatermarkSettings watermark;
        public PaneSettings pane;
        
        public SettingsRaw()
        {
            customPropName = "Classification";
            userName = string.Empty;
            computerName = string.Empty;
            adhoc = new CustomizationTop();
            forceUser = new CustomizationTop();
            dlpBased = new CustomizationTop();
            watermark = new WatermarkSettings();
            pane = new PaneSettings();
        }
        /// <summary>
        /// Clones every nested object through its own Clone. The Run elements inside the pane's
        /// runs lists are not cloned.
        /// </summary>
        public SettingsRaw Clone()
        {
            return new SettingsRaw
            {
                customPropName = this.customPropName,
                userName = this.userName,
                computerName = this.computerName,
                adhoc = this.adhoc.Clone(),
                forceUser = this.forceUser.Clone(),
                dlpBased = this.dlpBased.Clone(),
                watermark = this.watermark.Clone(),
                pane = this.pane.Clone()
            };
        }
    }
}
