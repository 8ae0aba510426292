/*
 * Defines named log categories, each with a display color and an on/off flag, and keeps a
 * process-wide registry so that no two categories share a code. Equals compares codes without
 * regard to case, and the duplicate check in Register relies on that.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Nordato.Runtime.Logging
{
    public class LogCategory
    {
        public bool IsEnabled { get; set; } = true;

        private LogCategory() { }

        private static readonly List<LogCategory> _logCategories;

        static LogCategory()
        {
            _logCategories = new List<LogCategory>();
        }

        /// <summary>
        /// The membership check and the add happen under one lock, so two concurrent registrations
        /// cannot both pass the check. Example: with "Error" registered, Register("error", ...)
        /// throws InvalidOperationException; color plays no part in the comparison.
        /// </summary>
        public static LogCategory Register(string categoryCode, Color foreground)
        {
            var m = new LogCategory { CategoryCode = categoryCode, Foreground = foreground };
            lock (typeof(LogCategory))
            {
                if (_logCategories.Contains<LogCategory>(m))
                    throw new InvalidOperationException(string.Format("Log category \"{0}\" already exists", m));
                _logCategories.Add(m);
            }
            return m;
        }

        public string CategoryCode { get; private set; }
        public Color Foreground { get; private set; }

        public void Log(Logger logger, string title, string formatHtml, params object[] objs)
        {
        }

        public override bool Equals(object obj)
        {
            var cat = obj as LogCategory;
            return cat != null && string.Equals(CategoryCode, cat.CategoryCode, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return CategoryCode.GetHashCode();
        }

        public override string ToString()
        {
            return CategoryCode;
        }
    }
}
