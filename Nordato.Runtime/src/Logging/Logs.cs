/*
 * Gathers the process-wide logging entry points: a nested set of LogCategory values for the HTML
 * Logger, a set of log4net loggers identified by dotted names, and the shared Logger instance in
 * Debug. The categories are created and registered when the nested Categories class is first
 * initialized, in the order listed.
 */
using System.Drawing;
using log4net;

namespace Nordato.Runtime.Logging
{
    public static class Logs
    {
        public static class Categories
        {
            /// <summary>
            /// Register throws on a code that is already registered, compared without case. Adding
            /// a property that repeats an existing code would therefore make the first access to
            /// Categories fail with a TypeInitializationException. Colors may repeat, as they do
            /// for Exception and Error.
            /// </summary>
            public static LogCategory General { get; } = LogCategory.Register("GeneralCategory", Color.Black);
            public static LogCategory Exception { get; } = LogCategory.Register("Exception", Color.Red);
            public static LogCategory Error { get; } = LogCategory.Register("Error", Color.Red);
            public static LogCategory FeatureSetting { get; } = LogCategory.Register("FeatureSetting", Color.Teal);
            public static LogCategory Event { get; } = LogCategory.Register("Event", Color.DarkOrange);
            public static LogCategory Environment { get; } = LogCategory.Register("Environment", Color.DodgerBlue);
            public static LogCategory Collection { get; } = LogCategory.Register("Collection", Color.Olive);
            public static LogCategory Property { get; } = LogCategory.Register("Property", Color.Maroon);
            public static LogCategory Serializer { get; } = LogCategory.Register("Serializer", Color.Black);
            public static LogCategory Policies { get; } = LogCategory.Register("Policies", Color.Violet);
            public static LogCategory Keyboard { get; } = LogCategory.Register("Keyboard", Color.LightSlateGray);
            public static LogCategory Misc { get; } = LogCategory.Register("Misc", Color.Black);
            public static LogCategory Metadata { get; } = LogCategory.Register("Metadata", Color.DarkGreen);
            public static LogCategory RMS { get; } = LogCategory.Register("RMS", Color.DarkBlue);
            public static LogCategory TrustedLabels { get; } = LogCategory.Register("TrustedLabels", Color.Violet);
            public static LogCategory DocumentProperty { get; } = LogCategory.Register("DocumentProperty", Color.Maroon);
            public static LogCategory OfficeDocumentEventHandler { get; } = LogCategory.Register("OfficeDocumentEventHandler", Color.Purple);
            public static LogCategory CommandBars { get; } = LogCategory.Register("CommandBars", Color.Fuchsia);
            public static LogCategory OfficeVersion { get; } = LogCategory.Register("OfficeVersion", Color.Red);
            public static LogCategory ContentMarkup { get; } = LogCategory.Register("ContentMarkup", Color.Violet);
            public static LogCategory AdminTool { get; } = LogCategory.Register("AdminTool", Color.Blue);
            public static LogCategory Recipients { get; } = LogCategory.Register("Recipients", Color.DarkGray);
            public static LogCategory Attachments { get; } = LogCategory.Register("Attachments", Color.DarkGray);
        }

        /// <summary>
        /// log4net treats the dots in these names as a hierarchy. FeatureSetting is a child of
        /// Configuration, and Policies and Metadata are children of Services, so settings for
        /// appenders and levels on a parent apply to its children unless overridden.
        /// </summary>
        public static readonly log4net.ILog General = LogManager.GetLogger("General");
        public static readonly log4net.ILog Configuration = LogManager.GetLogger("Configuration");
        public static readonly log4net.ILog FeatureSetting = LogManager.GetLogger("Configuration.FeatureSetting");
        public static readonly log4net.ILog Event = LogManager.GetLogger("Event");
        public static readonly log4net.ILog Environment = LogManager.GetLogger("System.Environment");
        public static readonly log4net.ILog Collection = LogManager.GetLogger("System.Collection");
        public static readonly log4net.ILog Property = LogManager.GetLogger("System.Property");
        public static readonly log4net.ILog Serializer = LogManager.GetLogger("System.Serializer");
        public static readonly log4net.ILog Keyboard = LogManager.GetLogger("System.Keyboard");
        public static readonly log4net.ILog Services = LogManager.GetLogger("Services");
        public static readonly log4net.ILog Policies = LogManager.GetLogger("Services.Policies");
        public static readonly log4net.ILog Metadata = LogManager.GetLogger("Services.Metadata");
        public static readonly log4net.ILog UiWpf = LogManager.GetLogger("Ui.Wpf");

        /// <summary>
        /// The shared Logger instance; its constructor is internal, so code outside this assembly
        /// cannot create another. It starts with no writers, so it writes nothing until AddWriter
        /// is called.
        /// </summary>
        public static Logger Debug { get; } = new Logger();
    }
}
