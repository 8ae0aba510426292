/*
 * Formats log entries as HTML and fans them out to a list of writers such as HtmlLogWriter.
 * AddWriter opens a writer and adds it, and CloseWriter or CloseAllWriters take writers away; the
 * writer list and the failure counts are guarded by syncLock. The Log overloads and LogException
 * build an entry and pass it to Write, which wraps it in a div and hands it to SendToWriterThread.
 * That method calls each writer synchronously and drops a writer after its fifth failure. Nothing
 * is written unless Enabled, which needs at least one writer.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;

namespace Nordato.Runtime.Logging
{
    public class Logger
    {
        /// <summary>
        /// Numbers titled entries in sequence; only Write increments it.
        /// </summary>
        private int _counter;
        static Logger()
        {
        }

        private readonly object syncLock = new object();

        private readonly List<ILogWriter> writers = new List<ILogWriter>();
        /// <summary>
        /// Failure count per writer. It is kept across calls and is not reset by later successful
        /// writes.
        /// </summary>
        private readonly Dictionary<ILogWriter, int> failedWriters = new Dictionary<ILogWriter, int>();
        private bool isEnabled = true;

        internal Logger()
        {
            try
            {
                // Extended logging (the stack lines in LogException) turns on when the user's
                // domain name contains a fixed string, ignoring case. If reading the domain name
                // throws, it stays off.
                EnableExtendedLogging = Environment.UserDomainName.IndexOf("NORDATO", StringComparison.OrdinalIgnoreCase) >= 0;
            }
            catch (Exception)
            {
            }
        }

        public bool Enabled
        {
            // Reads false with no writers even when isEnabled is true, and the setter refuses to
            // enable a logger that has no writers.
            get { return isEnabled && writers.Count > 0; }
            set
            {
                if (value && writers.Count == 0)
                    throw new InvalidOperationException("Please add a writer");
                isEnabled = value;
            }
        }

        public bool EnableExtendedLogging { get; set; }

        public bool HasWriters
        {
            get
            {
                lock (syncLock)
                {
                    return writers.Count > 0;
                }
            }
        }

        public void AddWriter(ILogWriter writer)
        {
            lock (syncLock)
            {
                // Open runs before the add, so a writer whose Open throws is never added.
                writer.Open();
                writers.Add(writer);
            }
        }

        public void CloseWriter(ILogWriter writer)
        {
            lock (syncLock)
            {
                writer.Close();
                writers.Remove(writer);
            }
        }

        public void CloseAllWriters()
        {
            try
            {
                lock (syncLock)
                {
                    // Cleared first so that Write stops sending entries. An exception from any
                    // writer's Close or Dispose ends the loop and is swallowed, and the remaining
                    // writers stay in the list.
                    isEnabled = false;
                    if (writers.Count > 0)
                    {
                        foreach (var writer in writers)
                        {
                            writer.Close();

                            var disposable = writer as IDisposable;
                            if (disposable != null)
                                disposable.Dispose();
                        }
                        writers.Clear();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to these methods are compiled only in
        /// callers that define the DONOTUSE symbol. Otherwise the calls, along with the evaluation
        /// of their arguments, are dropped.
        /// </summary>
        [Conditional("DONOTUSE")]
        public void Log(LogCategory category, string title, string format = null, params object[] objs)
        {
            Write(category, title, format, objs);
        }

        [Conditional("DONOTUSE")]
        public void Log(string title, string format = null, params object[] objs)
        {
            Write(Logs.Categories.General, title, format, objs);
        }

        [Conditional("DONOTUSE")]
        public void LogException(Exception e, string format = null, params object[] objs)
        {
            var message = new StringBuilder();
            // exceptionStack holds the exception's own stack and currentStack the current stack.
            // Frame 1 of currentStack is the method that called LogException.
            var exceptionStack = new StackTrace(e, true);
            var currentStack = new StackTrace(true);
            var frame = currentStack.GetFrame(1);
            var method = frame.GetMethod();
            // Example: an exception logged from Ns.Foo.Save reads "message   [Ns.Foo.Save:42]".
            // The line number comes from the outermost frame of the exception's stack and is 0
            // when no symbol information is available.
            string info = e.Message + "&nbsp;&nbsp;&nbsp;[" + method.ReflectedType.ToString() + "." + method.Name + ":" + exceptionStack.GetFrame(exceptionStack.FrameCount - 1).GetFileLineNumber().ToString() + "]";

            if (!string.IsNullOrWhiteSpace(format))
            {
                var formattedText = format;
                if (objs.Length > 0)
                {
                    formattedText = string.Format(format, objs);
                }
                message.Append(formattedText);
                message.Append(" : ");
            }

            message.Append(info);

            if (EnableExtendedLogging)
            {
                var count = 0;
                var spacer = new StringBuilder("<div>&nbsp;&nbsp;&nbsp;&nbsp;");
                var stackLines = new StringBuilder();
                foreach (var f in currentStack.GetFrames())
                {
                    // Skips frame 0 (LogException itself) and takes frames 1 to 5, starting with
                    // the caller. The first line is indented by four non-breaking spaces and each
                    // later line by two more.
                    if ((count > 0) && (count < 6))
                    {
                        stackLines.Append(string.Format("{0}<span style=\"color:#FF8080; font-size:xx-small\">{1} in {2} at {3}</span></div>", spacer,
                            f.GetMethod().Name, f.GetFileName(), f.GetFileLineNumber().ToString()));
                        spacer.Append("&nbsp;&nbsp;");
                    }
                    count++;
                }
                message.Append(stackLines);
            }
            // The built text is passed as the format string with no arguments. As a result, braces
            // in an exception message make string.Format throw, and Write logs the "format line"
            // notice instead.
            Write(Logs.Categories.Exception, "Exception", message.ToString());
        }

        void Write(LogCategory category, string title, string formatHtml, params object[] objs)
        {
            if (Enabled)
            {
                var message = new StringBuilder();
                try
                {
                    message.Append("<div title=\"Category: " + category.CategoryCode + "\">");
                    // Only entries with a title get a counter and a timestamp; an empty title
                    // still produces the div. A null title throws here and is reported by the
                    // general catch below.
                    if (title.Length > 0)
                    {
                        _counter++;
                        var time = DateTime.Now.ToString("HH:mm:ss.ff");
                        message.Append(string.Format("<span style=\"color:black; font-size:xx-small; font-family:Arial\">{0}. {1}</span> ", _counter, time));
                        message.Append("<span style=\"color:" + ColorTranslator.ToHtml(category.Foreground) + "\">");
                        message.Append(title);
                        message.Append("</span>");
                    }
                    message.Append(" ");
                    if (!string.IsNullOrWhiteSpace(formatHtml))
                    {
                        message.Append("<span style=\"font-size:x-small\">");
                        message.Append(string.Format(formatHtml, objs));
                        message.Append("</span>");
                    }
                    message.Append("</div>");
                    SendToWriterThread(category, message.ToString());
                }
                catch (FormatException)
                {
                    // Both fallbacks escape angle brackets so the faulty text shows as text rather
                    // than markup, and both go out under the Exception category.
                    SendToWriterThread(Logs.Categories.Exception, "The format line \"" + (formatHtml ?? string.Empty).Replace("<", "&lt;").Replace(">", "&gt;") + "\" may be incorrect");
                }
                catch (Exception)
                {
                    SendToWriterThread(Logs.Categories.Exception, "Error writing log line \"" + message.ToString().Replace("<", "&lt;").Replace(">", "&gt;") + "\"");
                }
            }
        }

        private void SendToWriterThread(LogCategory category, string messageHtml)
        {
            lock (syncLock)
            {
                var brokenWriter = false;
                // Writers are called in the order they were added, on the calling thread, while
                // syncLock is held.
                foreach (var writer in writers)
                {
                    try
                    {
                        writer.Write(category, messageHtml);
                    }
                    catch (Exception ex)
                    {
                        brokenWriter = true;
                        var failedWriter = writer;
                        int failures;
                        failedWriters.TryGetValue(failedWriter, out failures);
                        failures++;
                        failedWriters[failedWriter] = failures;

                        try
                        {
                            var errors = new List<string> { string.Format("Unable to write to log \"{0}\" (error #{1}): {2}.", writer.GetType().Name, failures, ex.Message) };
                            // Example: on a writer's fifth failure, counted across all calls, the
                            // other writers receive both the error line and the disabling line;
                            // errors raised while reporting to them are ignored and not counted.
                            if (failures >= 5)
                                errors.Add(string.Format("Failed to write to log \"{0}\" {1} times, disabling.", writer.GetType().Name, failures));

                            foreach (var n in writers.Where(n => n != failedWriter))
                            {
                                try
                                {
                                    foreach (var m in errors) n.Write(category, m);
                                }
                                catch { }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Removal waits until the loop ends because changing writers during the foreach
                // would throw. Any writer at five or more failures is dropped here.
                if (brokenWriter)
                {
                    foreach (var item in failedWriters.Where(n => n.Value >= 5).Select(n => n.Key))
                        writers.Remove(item);
                }
            }
        }
    }
}
