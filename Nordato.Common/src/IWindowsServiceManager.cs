namespace Nordato.Common
{
    public interface IWindowsServiceManager
    {
        WindowsServiceReturnValue StartService(string serviceName);

        WindowsServiceReturnValue StopService(string serviceName);

        bool IsServiceInstalled(string serviceName);

        WindowsServiceState GetServiceState(string serviceName);

        /// <summary>
        /// Takes the raw int code rather than a WindowsServiceReturnValue, so codes outside that
        /// enum can still be described.
        /// </summary>
        string ServiceReturnValueDescription(int returnCode);

        WindowsServiceReturnValue AttemptStartService(string serviceName);

        WindowsServiceReturnValue RestartService(string serviceName);

        string GetServiceDisplayName(string serviceName);

        string GetServiceInstallPath(string serviceName);
    }
}
