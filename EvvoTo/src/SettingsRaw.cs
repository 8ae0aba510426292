/*
 * Raw settings grouped into three CustomizationTop blocks, plus one watermark and one pane
 * configuration. Each block holds an enabled flag, an event-report flag and its own header and
 * footer. The Clone methods here copy flags and strings and hand nested objects to their own
 * Clone.
 */
namespace EvvoTo
{
    class CustomizationTop
    {
        public CustomizationTop()
        {
            this.enabled = false;
            this.eventReport = false;
            // Each block gets fresh header and footer objects, disabled and with no runs.
            this.header = new HeaderFooterSettings();
            this.footer = new HeaderFooterSettings();
        }

        public bool enabled;
        public bool eventReport;
        public HeaderFooterSettings header;
        public HeaderFooterSettings footer;

        /// <summary>
        /// header and footer are cloned, so the clone does not share them with the source.
        /// </summary>
        public CustomizationTop Clone()
        {
            CustomizationTop copy = new CustomizationTop()
            {
                enabled = this.enabled,
                eventReport = this.eventReport,
                header = this.header.Clone(),
                footer = this.footer.Clone()
            };
            return copy;
        }

    }

    class SettingsRaw
    {
        public SettingsRaw()
        {
            // The default property name is Classification, the same one that Settings uses.
            customPropName = "Classification";
            userName = string.Empty;
            computerName = string.Empty;

            // Three independent blocks; nothing here links them or decides which one applies.
            adhoc = new CustomizationTop();
            forceUser = new CustomizationTop();
            dlpBased = new CustomizationTop();

            // One watermark and one pane serve all three blocks, whereas each block has its own
            // header and footer.
            watermark = new WatermarkSettings();
            pane = new PaneSettings();
        }
        public string customPropName;
        public string userName;
        public string computerName;

        public CustomizationTop adhoc;
        public CustomizationTop forceUser;
        public CustomizationTop dlpBased;

        public WatermarkSettings watermark;
        public PaneSettings pane;

        /// <summary>
        /// The nested Clone methods decide the depth here: the pane runs list is copied, its runs
        /// stay shared with the source.
        /// </summary>
        public SettingsRaw Clone()
        {
            return new SettingsRaw()
            {
                customPropName = this.customPropName,
                userName = this.userName,
                computerName = this.computerName,

                adhoc = this.adhoc.Clone(),
                forceUser = this.forceUser.Clone(),
                dlpBased = this.dlpBased.Clone(),

                watermark = this.watermark.Clone(),
                pane = this.pane.Clone(),
            };
        }
    }
}
