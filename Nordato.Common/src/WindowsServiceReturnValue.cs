namespace Nordato.Common
{
    /// <summary>
    /// Return codes of the WMI Win32_Service methods (0 to 25), as described by
    /// <see cref="WindowsServiceManager.ServiceReturnValueDescription"/>.
    /// </summary>
    public enum WindowsServiceReturnValue
    {
        /// <summary>
        /// The explicit values must match the WMI codes, so members must not be renumbered.
        /// </summary>
        Success = 0,
        NotSupported = 1,
        AccessDenied = 2,
        DependentServicesRunning = 3,
        InvalidServiceControl = 4,
        ServiceCannotAcceptControl = 5,
        ServiceNotActive = 6,
        ServiceRequestTimeout = 7,
        UnknownFailure = 8,
        PathNotFound = 9,
        ServiceAlreadyRunning = 10,
        ServiceDatabaseLocked = 11,
        ServiceDependencyDeleted = 12,
        ServiceDependencyFailure = 13,
        ServiceDisabled = 14,
        ServiceLogonFailure = 15,
        ServiceMarkedForDeletion = 16,
        ServiceNoThread = 17,
        StatusCircularDependency = 18,
        StatusDuplicateName = 19,
        StatusInvalidName = 20,
        StatusInvalidParameter = 21,
        StatusInvalidServiceAccount = 22,
        StatusServiceExists = 23,
        ServiceAlreadyPaused = 24,
        /// <summary>
        /// 25 is the highest code; larger values have no named member.
        /// </summary>
        ServiceNotFound = 25
    }
}
