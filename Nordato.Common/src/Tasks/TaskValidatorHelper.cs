using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System;
using System.IO;

namespace Nordato.Common.Tasks
{
    /// <summary>
    /// Builds the default health monitor task definition and compares a registered definition
    /// against it, setting by setting.
    /// </summary>
    public static class TaskValidatorHelper
    {
        #region "Default TaskService Properties"

        private const string SystemAccountName = "SYSTEM";
        private const string Author = "NORDATO";
        private const string TaskDescription = "Monitors Service Health";
        private const string InstallKey = "InstallPath";
        private const string HealthTaskExe = "Nordato.Enterprise.HealthMonitor.Console.exe";

        #endregion "Default TaskService Properties"

        /// <summary>
        /// Compares all current task definitions to the default task definitions.
        /// </summary>
        /// <param name="currentDefinition">The task definition we will be comparing</param>
        /// <returns>True if all actions are the same</returns>
        internal static bool ValidateActions(TaskDefinition currentDefinition)
        {
            // Every action must be an exec action whose path exactly equals the current install
            // path plus the program name.
            var fullPath = GetServiceFullPath();

            foreach (Microsoft.Win32.TaskScheduler.Action action in currentDefinition.Actions)
            {
                if (action.ActionType != TaskActionType.Execute)
                {
                    return false;
                }

                var execAction = (ExecAction)action;
                if (execAction.Path != fullPath)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns null when the install path is missing, which callers take as the monitor not
        /// being installed.
        /// </summary>
        internal static TaskDefinition NordatoTaskDefinition(TaskDefinition td)
        {          
            var definition = TaskDefinitionWithNoAction(td);
            string exePath = GetServiceFullPath();
            if (!string.IsNullOrEmpty(exePath))
                definition.Actions.Add(new ExecAction(exePath));
            else
                definition = null;

            return definition;
        }

        /// <summary>
        /// Fills in everything but the action, so the same settings are used for creating the task
        /// and for validating it.
        /// </summary>
        internal static TaskDefinition TaskDefinitionWithNoAction(TaskDefinition td)
        {

            #region "RegistrationInformation"

            td.RegistrationInfo.Description = TaskDescription;
            td.RegistrationInfo.Author = Author;

            #endregion "RegistrationInformation"

            #region "Principal"

            td.Principal.LogonType = TaskLogonType.ServiceAccount;
            td.Principal.UserId = SystemAccountName;
            td.Principal.RunLevel = TaskRunLevel.LUA;

            #endregion "Principal"

            #region "Triggers"

            // Zero execution limit and maximum end boundary let the trigger fire forever;
            // ValidateTriggerItem checks these same values.
            var timeTrigger = td.Triggers.Add(new TimeTrigger()
            {
                Enabled = true,
                RandomDelay = TimeSpan.Zero,
                ExecutionTimeLimit = TimeSpan.Zero,
                EndBoundary = DateTime.MaxValue
            });
            // Repeats every 60 seconds with zero duration, which repeats without end;
            // StopAtDurationEnd must stay false to match validation.
            timeTrigger.Repetition.Interval = TimeSpan.FromSeconds(60);
            timeTrigger.Repetition.Duration = TimeSpan.Zero;
            timeTrigger.Repetition.StopAtDurationEnd = false;

            // The boot trigger starts the program at system start with no delay.
            var logonTrigger = td.Triggers.Add(new BootTrigger()
            {
                Enabled = true,
                Delay = TimeSpan.Zero,
                ExecutionTimeLimit = TimeSpan.Zero,
                EndBoundary = DateTime.MaxValue
            });

            #endregion "Triggers"

            #region "Settings"

            td.Settings.Compatibility = TaskCompatibility.V2_1;
            td.Settings.DisallowStartIfOnBatteries = false;
            td.Settings.StopIfGoingOnBatteries = false;
            // Hard terminate is off, so the scheduler cannot force-stop a running instance.
            td.Settings.AllowHardTerminate = false;
            td.Settings.Hidden = true;
            // IgnoreNew means a trigger that fires while an instance is still running starts no
            // second one.
            td.Settings.MultipleInstances = TaskInstancesPolicy.IgnoreNew;
            td.Settings.Enabled = true;
            td.Settings.RunOnlyIfNetworkAvailable = false;
            td.Settings.WakeToRun = false;
            td.Settings.AllowDemandStart = true;
            td.Settings.DeleteExpiredTaskAfter = TimeSpan.Zero;
            // A single run may last at most 3 hours.
            td.Settings.ExecutionTimeLimit = TimeSpan.FromHours(3);

            #region "Idle"

            td.Settings.IdleSettings.IdleDuration = TimeSpan.FromMinutes(10);
            td.Settings.IdleSettings.RestartOnIdle = false;
            td.Settings.IdleSettings.StopOnIdleEnd = true;
            td.Settings.IdleSettings.WaitTimeout = TimeSpan.FromHours(1);

            #endregion "Idle"

            #endregion "Settings"

            return td;
        }

        #region "Registration Information Settings"

        /// <summary>
        /// Compares the RegistrationsInfo options from the task definition to the default settings set by this service.
        /// </summary>
        /// <param name="currentRegistrationInfoSettings">The RegistrationInfo we are comparing</param>
        /// <returns>True if the options match</returns>
        internal static bool ValidateRegistrationInfoSettings(TaskRegistrationInfo currentRegistrationInfoSettings, TaskRegistrationInfo defaultRegistrationInfoSettings)
        {
            if (currentRegistrationInfoSettings.Description != defaultRegistrationInfoSettings.Description)
            {
                return false;
            }
            if (currentRegistrationInfoSettings.Author != defaultRegistrationInfoSettings.Author) //check to see the Author is changed manually
            {
                return false;
            }
            return true;
        }

        #endregion "Registration Information Settings"

        #region "Principal Settings"

        /// <summary>
        /// Compares the current Settings in the task definition to the default settings set by this Service.
        /// </summary>
        /// <param name="currentPrincipalSettings">The Principal we are comparing</param>
        /// <param name="defaultPrincipalSettings">The default PrincipalSettings</param>
        /// <returns>True if the settings are exactly the same</returns>
        internal static bool ValidatePrincipalSettings(TaskPrincipal currentPrincipalSettings, TaskPrincipal defaultPrincipalSettings)
        {
            if (currentPrincipalSettings.LogonType != defaultPrincipalSettings.LogonType)
            {
                return false;
            }
            if (currentPrincipalSettings.UserId != defaultPrincipalSettings.UserId)
            {
                return false;
            }
            if (currentPrincipalSettings.RunLevel != defaultPrincipalSettings.RunLevel)
            {
                return false;
            }
            return true;
        }

        #endregion "Principal Settings"

        #region "Task Settings"

        /// <summary>
        /// Compares the current Settings in the task definition to the default settings set by this Service.
        /// </summary>
        /// <param name="currentSettings">The TaskSettings we are comparing</param>
        /// <returns>True if the settings are exactly the same</returns>
        internal static bool ValidateSettings(TaskSettings currentSettings, TaskSettings defaultSettings)
        {
            // Each setting must exactly equal the default; any difference means the task was
            // changed and should be recreated.
            if (currentSettings.StopIfGoingOnBatteries != defaultSettings.StopIfGoingOnBatteries) //check to see the StopIfGoingOnBatteries is changed manually
            {
                return false;
            }
            if (currentSettings.AllowHardTerminate != defaultSettings.AllowHardTerminate) //check to see the AllowHardTerminate is changed manually
            {
                return false;
            }
            if (currentSettings.Hidden != defaultSettings.Hidden) //check to see the Hidden is changed manually
            {
                return false;
            }
            if (currentSettings.MultipleInstances != defaultSettings.MultipleInstances) //check to see the MultipleInstances is changed manually
            {
                return false;
            }
            if (currentSettings.Enabled != defaultSettings.Enabled) //check to see the Enabled is changed manually
            {
                return false;
            }
            if (currentSettings.RunOnlyIfNetworkAvailable != defaultSettings.RunOnlyIfNetworkAvailable) //check to see the RunOnlyIfNetworkAvailable is changed manually
            {
                return false;
            }
            if (currentSettings.WakeToRun != defaultSettings.WakeToRun) //check to see the WakeToRun is changed manually
            {
                return false;
            }
            if (currentSettings.AllowDemandStart != defaultSettings.AllowDemandStart) //check to see the AllowDemandStart is changed manually
            {
                return false;
            }
            if (currentSettings.DeleteExpiredTaskAfter != defaultSettings.DeleteExpiredTaskAfter) //check to see the DeleteExpiredTaskAfter is changed manually
            {
                return false;
            }
            if (currentSettings.ExecutionTimeLimit != defaultSettings.ExecutionTimeLimit) //check to see the ExecutionTimeLimit is changed manually
            {
                return false;
            }
            if (currentSettings.IdleSettings.IdleDuration != defaultSettings.IdleSettings.IdleDuration) //check to see the IdleDuration is changed manually
            {
                return false;
            }
            if (currentSettings.IdleSettings.RestartOnIdle != defaultSettings.IdleSettings.RestartOnIdle) //check to see the RestartOnIdle is changed manually
            {
                return false;
            }
            if (currentSettings.IdleSettings.StopOnIdleEnd != defaultSettings.IdleSettings.StopOnIdleEnd) //check to see the StopOnIdleEnd is changed manually
            {
                return false;
            }
            if (currentSettings.IdleSettings.WaitTimeout != defaultSettings.IdleSettings.WaitTimeout) //check to see the WaitTimeout is changed manually
            {
                return false;
            }
            if (currentSettings.DisallowStartIfOnBatteries != defaultSettings.DisallowStartIfOnBatteries) //check to see the DisallowStartIfOnBatteries is changed manually
                return false;
            return true;
        }

        #endregion "Task Settings"

        #region "Triggers"

        /// <summary>
        /// Compares all current task definitions to the default task definitions.
        /// </summary>
        /// <param name="currentDefinition">The task definition we will be comparing</param>
        /// <returns>True if all triggers are valid</returns>
        internal static bool ValidateTriggers(TaskDefinition currentDefinition)
        {
            // Trigger types other than Time and Boot are not checked here; the count and type
            // checks in the caller cover them.
            foreach (Trigger trigger in currentDefinition.Triggers) //Compare each trigger.
            {
                switch (trigger.TriggerType)
                {
                    case TaskTriggerType.Time:
                        {
                            //validate Time Trigger
                            if (!ValidateTriggerItem(trigger))
                                return false;
                        }
                        break;
                    case TaskTriggerType.Boot:
                        {
                            //validate Boot Trigger
                            if (!ValidateTriggerItem(trigger))
                                return false;
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the items for a Trigger to see if they are set to the "default" values.
        /// </summary>
        /// <param name="triggerItem">The Trigger we are comparing.</param>
        /// <returns>True if the Trigger values match those of the default values.</returns>
        internal static bool ValidateTriggerItem(Trigger triggerItem)
        {
            if (!triggerItem.Enabled) //Checks to see if a trigger is disabled.
            {
                return false;
            }
            if (!TimeSpan.Equals(triggerItem.ExecutionTimeLimit, TimeSpan.Zero))
            {
                return false;
            }
            if (!DateTime.Equals(triggerItem.EndBoundary, DateTime.MaxValue))
            {
                return false;
            }
            if (triggerItem.TriggerType == TaskTriggerType.Time) //only validate the Time Trigger
            {
                // The interval must stay exactly 60 seconds, the value set in
                // TaskDefinitionWithNoAction.
                if (!TimeSpan.Equals(triggerItem.Repetition.Interval, TimeSpan.FromSeconds(60)))
                {
                    return false;
                }
                if (!TimeSpan.Equals(triggerItem.Repetition.Duration, TimeSpan.Zero))
                {
                    return false;
                }
                if (triggerItem.Repetition.StopAtDurationEnd)
                {
                    return false;
                }
                // The cast is safe because the trigger type was checked just above.
                if (!TimeSpan.Equals(((TimeTrigger)triggerItem).RandomDelay, TimeSpan.Zero))
                {
                    return false;
                }
            }
            if (triggerItem.TriggerType == TaskTriggerType.Boot) //only validate the Boot Trigger
            {
                if (!TimeSpan.Equals(((BootTrigger)triggerItem).Delay, TimeSpan.Zero))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion "Triggers"

        #region "Get Service Information"


        /// <summary>
        /// The Wow6432Node key is read last, so when both keys exist its value wins.
        /// </summary>
        internal static string GetServiceFullPath()
        {
            var registryHelper = new RegistryHelper();
            var installPath=string.Empty;

            if (registryHelper.CheckRegistry("SOFTWARE\\NORDATO\\HealthMonitor", RegistryHive.LocalMachine))
            {
                installPath = (string)registryHelper.ReadFromRegistry("SOFTWARE\\NORDATO\\HealthMonitor", InstallKey,
                    RegistryHive.LocalMachine);
            }

            if (registryHelper.CheckRegistry("SOFTWARE\\Wow6432Node\\NORDATO\\HealthMonitor", RegistryHive.LocalMachine))
            {
                installPath = (string)registryHelper.ReadFromRegistry(
                    "SOFTWARE\\Wow6432Node\\NORDATO\\HealthMonitor", InstallKey, RegistryHive.LocalMachine);
            }

            string fullPath = string.Empty;
            // An empty or missing install path gives an empty result, never just the program name.
            if (!string.IsNullOrEmpty(installPath))
                fullPath = installPath + HealthTaskExe;
            return fullPath;
        }
      

        #endregion
    }
}
