/*
 * Writes log entries as an HTML page, either into a TextWriter supplied by the caller or into a
 * .htm file under the roaming application-data folder. Calls are expected in the order Open, any
 * number of Write calls, then Close or Dispose. Open keeps the previous file as a "_Previous" copy
 * and writes the page header, Write appends one line and flushes, and Close writes the closing
 * tags. If the file cannot be created, the writer stays null and Write and Close do nothing.
 */
using System;
using System.IO;

namespace Nordato.Runtime.Logging
{
    public class HtmlLogWriter : ILogWriter, IDisposable
    {
        private TextWriter writer;
        private readonly string backupLogPath;
        private readonly string logPath;
        private bool isDisposed;
        private bool isClosed;

        private HtmlLogWriter()
        {
            this.isDisposed = false;
        }

        /// <summary>
        /// With this constructor both paths stay null. In Open, File.Exists(null) is false and new
        /// StreamWriter(null) throws and is swallowed, so the header goes into this supplied
        /// writer.
        /// </summary>
        public HtmlLogWriter(TextWriter writer)
            : this()
        {
            this.writer = writer;
        }

        /// <summary>
        /// Example: ("App", "Debug") gives App\Debug.htm and App\Debug_Previous.htm under the
        /// roaming application-data folder. The folder is created here, so a failure to create it
        /// throws from the constructor.
        /// </summary>
        public HtmlLogWriter(string appDataFolderName, string logFileName)
            : this()
        {
            this.logPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            this.logPath = Path.Combine(this.logPath, appDataFolderName);
            Directory.CreateDirectory(this.logPath);

            this.backupLogPath = Path.Combine(this.logPath, logFileName + "_Previous.htm");
            this.logPath = Path.Combine(this.logPath, logFileName + ".htm");
        }

        public string LogPath
        {
            get
            {
                if (isDisposed)
                    throw new ObjectDisposedException("Resource was disposed.");

                return logPath;
            }
        }

        public void Open()
        {
            if (isDisposed)
                throw new ObjectDisposedException("Resource was disposed.");

            // If the delete or the move fails, the error is ignored and the StreamWriter below,
            // which overwrites by default, replaces the old file.
            if (File.Exists(logPath))
            {
                try
                {
                    if (File.Exists(backupLogPath))
                        File.Delete(backupLogPath);
                    File.Move(logPath, backupLogPath);
                }
                catch
                {
                }
            }

            try
            {
                writer = new StreamWriter(logPath);
            }
            catch
            {
            }

            if (writer != null)
            {
                writer.Write("<html><head><META HTTP-EQUIV=Content-Type CONTENT=\"text/html; charset=utf-8\" /></head><body>");
                var startTime = DateTime.Now.ToString("F");
                writer.Write("<span style=\"color:purple\">--- Session Start: {0} ---</span>", startTime);
                writer.Write("<hr/><br/>");
            }
        }

        public void Write(LogCategory category, string messageHtml)
        {
            if (isDisposed)
                throw new ObjectDisposedException("Resource was disposed.");

            if (writer == null)
                return;

            writer.WriteLine(messageHtml);
            // Flushing after each entry keeps the file complete up to the last entry even if the
            // process ends without Close.
            writer.Flush();
        }

        public void Close()
        {
            if (isDisposed)
                throw new ObjectDisposedException("Resource was disposed.");

            if (writer != null)
            {
                writer.WriteLine("</body></html>");
                writer.Close();
            }
            isClosed = true;
        }

        public void OpenOutputInViewer()
        {
            if (isDisposed)
                throw new ObjectDisposedException("Resource was disposed.");

            if (this.writer != null)
            {
                HtmlLogWriter.OpenLogFileForViewing(logPath);
            }
        }

        public static void OpenLogFileForViewing(string path)
        {
            // Process.Start runs on a background thread, so the caller is not blocked and the
            // thread does not keep the process alive; its exceptions are swallowed. Concatenating
            // with string.Empty turns a null path, as with the TextWriter constructor, into an
            // empty one that is then skipped.
            new System.Threading.Thread(delegate (object o)
            {
                var filePath = string.Empty + path;
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    try
                    {
                        System.Diagnostics.Process.Start(filePath);
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start(path);
        }

        #region Dispose()

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                // Close runs before the writer is disposed so the closing tags reach the stream.
                // It is skipped when it already ran, as when Logger.CloseAllWriters calls Close
                // and then Dispose.
                if (!this.isClosed)
                    this.Close();

                if (disposing)
                {
                    if (this.writer != null)
                        this.writer.Dispose();
                }
                this.writer = null;
                this.isDisposed = true;
            }
        }

        #endregion
    }
}
