namespace Nordato.Runtime.Logging {
    /// <summary>
    /// Interface that allows logging services to write to a predefined destination
    /// </summary>
    public interface ILogWriter {
        // open
        void Open();

        // write a log 'category' message
        void Write(LogCategory category, string messageHtml);

        // open a viewer
        void OpenOutputInViewer();

        // close the log writer
        void Close();
    }
}
