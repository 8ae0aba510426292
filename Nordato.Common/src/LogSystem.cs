using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Repository.Hierarchy;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Nordato.Common
{
    /// <summary>
    /// Entry point for fluent setup: call Configure(), then With or UseSimpleTextFile, then
    /// Apply().
    /// </summary>
    public static class LogSystem
    {


        public static LoggingConfigurator Configure()
        {
            return new LoggingConfigurator();
        }
    }

    public class LoggingConfigurator
    {

        FileInfo configFile;
        bool watchConfigFile;
        XElement configXml;

        /// <summary>
        /// Builds a config that rolls once at startup and keeps 10 backups. The file name and level
        /// are inserted into the XML unescaped, so quotes or '&lt;' in the name would break the
        /// parse. A null level becomes Warn.
        /// </summary>
        public LoggingConfigurator UseSimpleTextFile(string fileName = "log.txt", Level level = null)
        {
            if (level == null) { level = Level.Warn; }
            configXml = XElement.Parse(@"
<log4net>
	<root>
		<level value=""" + level + @""" />
		<appender-ref ref=""RollingLogFileAppender"" />
	</root>
	<appender name=""RollingLogFileAppender"" type=""log4net.Appender.RollingFileAppender"">
		<file value=""" + fileName + @""" />
		<appendToFile value=""false"" />
		<rollingStyle value=""Once"" />
		<maxSizeRollBackups value=""10"" />
		<layout type=""log4net.Layout.PatternLayout"">
			<conversionPattern value=""%date [%thread] %-5level %logger [%property{NDC}] - %message%newline"" />
		</layout>
	</appender>
</log4net>
	");
            return this;
        }

        /// <summary>
        /// Load configuration from a file in XML format
        /// </summary>
        /// <param name="configFile">A FileInfo pointing to a log4net log4net file to load</param>
        /// <param name="watchFile">If set to true, the log files will be polled for changes every 30 seconds.</param>
        /// <returns>The LoggingConfigurator, to allow fluent configuration</returns>
        public LoggingConfigurator With(FileInfo configFile, bool watchFile = false)
        {
            this.configFile = configFile;
            this.watchConfigFile = watchFile;
            return this;
        }

        /// <summary>
        /// Load configuration from an XML string
        /// </summary>
        /// <param name="configXml">An XElement containing XML that follows the log4net log4net format</param>
        /// <returns>The LoggingConfigurator, to allow fluent configuration</returns>
        public LoggingConfigurator With(XElement configXml)
        {
            this.configXml = configXml;
            return this;
        }

        /// <summary>
        /// Inline XML takes precedence over a file. A missing file falls back to the simple Warn
        /// text log, and the error is logged once log4net is running. When neither a file nor XML
        /// was given, nothing is configured.
        /// </summary>
        public void Apply()
        {
            FileInfo file = this.configFile;
            bool watching = this.watchConfigFile;
            bool tempFile = false;

            // First of all, if we have config XML, save it to a file
            // so that log4net can load it. We don't want to watch a 
            // temp file, since it should go away. :-)
            if (this.configXml != null)
            {
                // Inline XML is written to a temp file because this path loads configuration from
                // a file. A temp file is never watched, because it is deleted straight after
                // loading.
                file = WriteToTempFile();
                tempFile = true;
            }

            // If the log4net file doesn't exist, 
            // fall back to a simple text log4net.
            if (file != null)
            {
                FileInfo deleteMe = null;
                if (!file.Exists)
                {
                    // deleteMe only carries the missing file's name for the error below; the file
                    // itself is never deleted.
                    deleteMe = file;
                    this.UseSimpleTextFile(level: Level.Warn);
                    file = WriteToTempFile();
                    tempFile = true;
                }

                if (watching && !tempFile)
                {
                    log4net.Config.XmlConfigurator.ConfigureAndWatch(file);
                }
                else
                {
                    log4net.Config.XmlConfigurator.Configure(file);
                }

                if (deleteMe != null)
                {
                    ILog logger = LogManager.GetLogger(typeof(LoggingConfigurator));
                    // This is logged after Configure so that the message reaches the fallback
                    // appender.
                    logger.Error(new FileNotFoundException("Logging configuration was not found", deleteMe.FullName));
                }

                if (tempFile)
                {
                    try
                    {
                        // Deleting is fine once Configure has read the file; the temp file is not
                        // needed afterwards.
                        File.Delete(file.FullName);
                    }
                    catch
                    {
                        // Don't worry too much; the temp file will go away when
                        // the user deletes it
                    }
                }
            }
        }

        private FileInfo WriteToTempFile()
        {
            string filename = Path.GetTempFileName();
            // Written as UTF-16, which log4net's XML reader detects from the byte order mark.
            using (XmlTextWriter xml = new XmlTextWriter(filename, System.Text.Encoding.Unicode))
            {
                this.configXml.WriteTo(xml);
                xml.Close();
            }

            return new FileInfo(filename);
        }
    }
}
