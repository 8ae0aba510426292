namespace Nordato.Common
{
    /// <summary>
    /// State of a Windows service as reported by WMI's Win32_Service.State.
    /// </summary>
    public enum WindowsServiceState
    {
        Stopped,
        StartPending,
        StopPending,
        Running,
        ContinuePending,
        PausePending,
        Paused
    }
}
