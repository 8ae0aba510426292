/*
 * Groups the raw settings: a custom property name, user and computer names, three header/footer
 * customizations named adhoc, forceUser and dlpBased, a shared watermark, and task pane settings
 * with separate looks for classified and unclassified documents. Each class offers Clone, and
 * SettingsRaw.Clone descends through all nested parts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AddinExpress.PP;

namespace CalroZa
{
    class PaneCustomization
    {
        public bool                      enabled;
        public HorizontalAlignment       alignment;
        public System.Drawing.Color      bkColor;
        public List<Run>                 runs;

        public PaneCustomization()
        {
            enabled     = false;
            alignment   = HorizontalAlignment.Left;
            // Background is a System.Drawing color defaulting to white, whereas
            // HeaderFooterSettings keeps its background as a string.
            bkColor     = System.Drawing.Color.White;
            runs        = new List<Run>();
        }
        
        public PaneCustomization Clone()
        {
            // The runs list is new but holds the same Run objects, so editing a run through either
            // copy shows in both, while adding or removing runs does not; run text is kept, unlike
            // with Run.Clone.
            return new PaneCustomization() { enabled = enabled, alignment = alignment, bkColor = bkColor, runs = new List<Run>(runs) };
        }
    }

    class PaneSettings
    {
        public bool              enabled;
        internal ADXPowerPointTaskPanePosition position;  // taskpane position
        public PaneCustomization ifClassified;
        public PaneCustomization ifUnclassified;

        public PaneSettings()
        {
            enabled         = false;
            position        = ADXPowerPointTaskPanePosition.Right;
            ifClassified    = new PaneCustomization();
            ifUnclassified  = new PaneCustomization();
        }
        
        public PaneSettings Clone()
        {
            return new PaneSettings() { enabled = enabled, position = position, ifClassified = ifClassified.Clone(), ifUnclassified = ifUnclassified.Clone() };
        }
    }

    class CustomizationTop
    {
        public bool                  enabled;               // label creation options
        public bool                  eventReport;

        public HeaderFooterSettings  header;
        public HeaderFooterSettings  footer;

        /// <summary>
        /// Each instance starts with its own header and footer objects, so the three
        /// CustomizationTop fields of SettingsRaw begin unshared.
        /// </summary>
        public CustomizationTop()
        {
            enabled     = false;
            eventReport = false;
            header      = new HeaderFooterSettings();
            footer      = new HeaderFooterSettings();
        }

        public CustomizationTop Clone()
        {
            return new CustomizationTop() { enabled = enabled, eventReport = eventReport, header = header.Clone(), footer = footer.Clone() };
        }
    }

    class SettingsRaw
    {
        public string  customPropName;
        public string userName;
        public string computerName;

        public CustomizationTop adhoc;
        public CustomizationTop forceUser;
        public CustomizationTop dlpBased;
        public WatermarkSettings   watermark;

        public PaneSettings pane;  // taskpane location and formatting

        public SettingsRaw()
        {
            customPropName   = "Classification";
            userName         = String.Empty;
            computerName     = String.Empty;
            adhoc            = new CustomizationTop();
            forceUser        = new CustomizationTop();
            dlpBased         = new CustomizationTop();
            watermark        = new WatermarkSettings();
            pane             = new PaneSettings();
        }

        /// <summary>
        /// Apart from the Run objects shared inside pane customizations, every nested settings
        /// object is copied.
        /// </summary>
        public SettingsRaw Clone()
        {
            return new SettingsRaw() { customPropName = customPropName, userName = userName, computerName = computerName, adhoc = adhoc.Clone(), forceUser = forceUser.Clone(), dlpBased = dlpBased.Clone(), watermark = watermark.Clone(), pane = pane.Clone() };
        }
    }
}
