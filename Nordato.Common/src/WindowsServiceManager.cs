using System;
using System.Management;
using System.Threading;

namespace Nordato.Common
{
    public class WindowsServiceManager : IWindowsServiceManager
    {

        /// <summary>
        /// The log
        /// </summary>
        private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(WindowsServiceManager));

        /// <summary>
        /// Returns ServiceNotFound for null or empty names without calling WMI; otherwise maps the
        /// WMI return code onto WindowsServiceReturnValue.
        /// </summary>
        public WindowsServiceReturnValue StartService(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName)) return WindowsServiceReturnValue.ServiceNotFound;
            serviceName = serviceName.Trim();
            // The name is placed inside quotes in the object path, so a name containing a quote
            // changes the path.
            using (var m = new ManagementObject(new ManagementPath("Win32_Service.Name='" + serviceName + "'")))
            {
                try
                {
                    using (var inParams = m.InvokeMethod("StartService", null, null))
                    {
                        // Enum.Parse throws if WMI returns a code with no matching enum member.
                        return (WindowsServiceReturnValue)Enum.Parse(typeof(WindowsServiceReturnValue), inParams["ReturnValue"].ToString());
                    }
                }
                catch (Exception ex)
                {
                    // A missing service surfaces as an exception on first access, which is
                    // reported as ServiceNotFound rather than rethrown.
                    if (ex.Message.ToLower().Trim() == "not found" ||
                        ex.GetHashCode() == 41149443)
                    {
                        return WindowsServiceReturnValue.ServiceNotFound;
                    }
                    log.ErrorFormat("Error for service {0}: {1} => {2}", serviceName, ex.GetType().FullName, ex.Message);
                    // Every other failure is logged and rethrown unchanged.
                    throw;
                }
            }
        }

        /// <summary>
        /// Same contract as StartService, but the result object is disposed in finally because it
        /// is not held in a using block.
        /// </summary>
        public WindowsServiceReturnValue StopService(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName)) return WindowsServiceReturnValue.ServiceNotFound;
            serviceName = serviceName.Trim();

            string objPath = "Win32_Service.Name='" + serviceName + "'";
            ManagementBaseObject outParams = null;
            using (var m = new ManagementObject(new ManagementPath(objPath)))
            {
                try
                {
                    outParams = m.InvokeMethod("StopService", null, null);
                    return (WindowsServiceReturnValue)Enum.Parse(typeof(WindowsServiceReturnValue), outParams["ReturnValue"].ToString());
                }
                catch (Exception ex)
                {
                    if (ex.Message.ToLower().Trim() == "not found" ||
                        ex.GetHashCode() == 41149443)
                    {
                        return WindowsServiceReturnValue.ServiceNotFound;
                    }
                    log.ErrorFormat("Error for service {0}: {1} => {2}", serviceName, ex.GetType().FullName, ex.Message);
                    throw;
                }
                finally
                {
                    if (outParams != null)
                    {
                        outParams.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Treats any failure, including a missing service or a WMI error, as not installed; only
        /// logged at debug level.
        /// </summary>
        public bool IsServiceInstalled(string serviceName)
        {
            if (string.IsNullOrEmpty(serviceName)) return false;

            string service = serviceName.Trim();
            string objPath = "Win32_Service.Name='" + service + "'";
            try
            {
                using (var m = new ManagementObject(new ManagementPath(objPath)))
                {
                    // InterrogateService is used only to force the object to bind; its return code
                    // is ignored.
                    m.InvokeMethod("InterrogateService", null, null);
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.DebugFormat("Error checking service installation status {0}: {1} => {2}",
                   service,
                   ex.GetType().FullName,
                   ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Throws on a null name, unlike the other methods; unrecognised state strings fall back to
        /// Stopped.
        /// </summary>
        public WindowsServiceState GetServiceState(string serviceName)
        {
            var state = WindowsServiceState.Stopped;
            string service = serviceName.Trim();
            string objPath = "Win32_Service.Name='" + service + "'";
            using (var m = new ManagementObject(new ManagementPath(objPath)))
            {

                try
                {
                    // Reading a property binds the WMI object, so a missing service throws here
                    // and is logged and rethrown.
                    string windowsServiceState = m.Properties["State"].Value.ToString().Trim();
                    if (windowsServiceState == "Running") { state = WindowsServiceState.Running; }
                    if (windowsServiceState == "Stopped") { state = WindowsServiceState.Stopped; }
                    if (windowsServiceState == "Paused") { state = WindowsServiceState.Paused; }
                    if (windowsServiceState == "Start Pending") { state = WindowsServiceState.StartPending; }
                    if (windowsServiceState == "Stop Pending") { state = WindowsServiceState.StopPending; }
                    if (windowsServiceState == "Continue Pending") { state = WindowsServiceState.ContinuePending; }
                    if (windowsServiceState == "Pause Pending") { state = WindowsServiceState.PausePending; }

                }
                catch (Exception ex)
                {
                    log.ErrorFormat("Error for service {0}: {1} => {2}",
                       service,
                       ex.GetType().FullName,
                       ex.Message);
                    throw;
                }

                return state;
            }
        }

        /// <summary>
        /// Maps the numeric Win32_Service method return codes 0 to 25 to text; anything else reads
        /// as "Unknown failure".
        /// </summary>
        public string ServiceReturnValueDescription(int returnCode)
        {
            switch (returnCode)
            {
                case 0: return "Success";
                case 1: return "Not Supported";
                case 2: return "Access denied";
                case 3: return "Dependent Services Running";
                case 4: return "Invalid Service Control";
                case 5: return "Service Cannot Accept Control";
                case 6: return "Service Not Active";
                case 7: return "Service Request Timeout";
                case 8: return "Unknown failure";
                case 9: return "Path Not Found";
                case 10: return "Service Already Running";
                case 11: return "Service Database Locked";
                case 12: return "Service Dependency Deleted";
                case 13: return "Service Dependency Failure";
                case 14: return "Service Disabled";
                case 15: return "Service Logon Failure";
                case 16: return "Service Marked For Deletion";
                case 17: return "Service No Thread";
                case 18: return "Status Circular Dependency";
                case 19: return "Status Duplicate Name";
                case 20: return "Status Invalid Name";
                case 21: return "Invalid parameter";
                case 22: return "Status Invalid Service Account";
                case 23: return "Status Service Exists";
                case 24: return "Service Already Paused";
                case 25: return "Service Not Found";
                default: return "Unknown failure";
            }
        }

        /// <summary>
        /// Tries to start until the service reports Running, waiting 5 seconds after each failed
        /// attempt.
        /// </summary>
        public WindowsServiceReturnValue AttemptStartService(string serviceName)
        {
            var returnCode = WindowsServiceReturnValue.UnknownFailure;
            // The counter starts at 1 and the loop stops when it reaches 5, so at most four start
            // calls are made.
            int count = 1;

            // If the service is already running, no start is attempted and UnknownFailure is
            // returned.
            while (GetServiceState(serviceName) != WindowsServiceState.Running)
            {
                returnCode = StartService(serviceName);

                if (returnCode == WindowsServiceReturnValue.Success)
                {
                    log.InfoFormat("Successfully restarted service => {0}. Service Satus: {1}, Attempt: {2}", serviceName, returnCode, count);
                    break;
                }
                else
                {
                    log.InfoFormat("Service: {0} => Current status when trying to restart the service: {1}. Attempt: {2}", serviceName, returnCode, count);
                    Thread.Sleep(5000);
                }
                count++;

                if (count >= 5)
                {
                    log.InfoFormat("Service: {0} => Could not restart the service.", serviceName);
                    break;
                }
            }
            return returnCode;
        }

        /// <summary>
        /// Restarts only a Running or Stopped service; pending or paused states leave the result as
        /// UnknownFailure.
        /// </summary>
        public WindowsServiceReturnValue RestartService(string serviceName)
        {
            var returnCode = WindowsServiceReturnValue.UnknownFailure;
            var isInstalled = IsServiceInstalled(serviceName);
            log.InfoFormat("Service: {0} => Installation status: {1}.", serviceName, isInstalled);
            if (!isInstalled)
            {
                log.InfoFormat("Service: {0} => Could not restart service because the service is not installed.", serviceName);
                returnCode = WindowsServiceReturnValue.ServiceNotFound;
            }
            else
            {
                WindowsServiceState windowsServiceState = GetServiceState(serviceName);
                if (windowsServiceState == WindowsServiceState.Running)
                {
                    // A failed stop is logged but does not prevent the start attempts.
                    var stopCode = StopService(serviceName);
                    if (stopCode == WindowsServiceReturnValue.Success)
                    {
                        log.InfoFormat("Successfully stopped service => {0}.", serviceName);
                    }
                    else
                    {
                        log.InfoFormat("Service: {0} => Current status when trying to stop the service: {1}", serviceName, stopCode);
                    }
                    returnCode = AttemptStartService(serviceName);
                }
                else if (windowsServiceState == WindowsServiceState.Stopped)
                {
                    returnCode = AttemptStartService(serviceName);
                }
            }
            return returnCode;
        }

        public string GetServiceDisplayName(string serviceName)
        {
            string retVal = string.Empty;
            if (string.IsNullOrEmpty(serviceName)) return retVal;
            serviceName = serviceName.Trim();
            string objPath = "Win32_Service.Name='" + serviceName + "'";
            using (var m = new ManagementObject(new ManagementPath(objPath)))
            {
                // Throws if the service does not exist, since reading the property binds the
                // object.
                retVal = m.GetPropertyValue("DisplayName").ToString();
            }
            return retVal;
        }

        public string GetServiceInstallPath(string serviceName)
        {
            string retVal = string.Empty;
            if (string.IsNullOrEmpty(serviceName)) return retVal;
            serviceName = serviceName.Trim();
            string objPath = "Win32_Service.Name='" + serviceName + "'";
            using (var m = new ManagementObject(new ManagementPath(objPath)))
            {
                var fullPath = m.GetPropertyValue("PathName").ToString();
                // Keeps everything up to and including ".exe" and strips surrounding quotes,
                // dropping command-line arguments; if ".exe" is absent, IndexOf gives -1 and the
                // result is the first three characters.
                retVal = fullPath.Substring(0, fullPath.IndexOf(".exe", StringComparison.OrdinalIgnoreCase) + 4).Trim(new char[] { '"' });
            }
            return retVal;
        }
    }
}
