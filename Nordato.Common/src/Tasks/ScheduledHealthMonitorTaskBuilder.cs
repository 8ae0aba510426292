/*
 * Manages one Windows Task Scheduler task, looked up by TaskName. The class can register or update
 * the task from the definition TaskValidatorHelper builds, start it, report whether it exists or
 * is enabled, delete it, and check whether the registered definition still matches a freshly built
 * default. Each method opens its own TaskService and finds the task by name, so instances share no
 * state beyond constants and the logger. NordatoTaskDefinition returns null when it finds no
 * install path, and both creation and validation then return false.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Linq;

namespace Nordato.Common.Tasks
{
    public class ScheduledHealthMonitorTaskBuilder
    {
        private readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ScheduledHealthMonitorTaskBuilder));

        private const string TaskName = "NORDATOHealthMonitor";
        private const string SystemAccountName = "SYSTEM";

        /// <summary>
        /// Returns false when no definition can be built or when anything throws. Returns true only
        /// after registering the task and asking it to run.
        /// </summary>
        public bool CreateAndRunHealthMonitorTaskService()
        {
            try
            {
                using (TaskService ts = new TaskService())
                {
                    using (TaskDefinition td = TaskValidatorHelper.NordatoTaskDefinition(ts.NewTask())) {
                        if (td == null)
                            return false;
                        // CreateOrUpdate overwrites an existing task of the same name. The task
                        // runs as the SYSTEM service account, which takes no password.
                        ts.RootFolder.RegisterTaskDefinition(TaskName, td, TaskCreation.CreateOrUpdate, SystemAccountName, null, TaskLogonType.ServiceAccount);
                    }                      
                }

                // RunTask starts the task only if it is in the Ready state, so a task that is
                // already running is left alone.
                RunTask();

                return true;
            }
            catch (Exception exc)
            {
                // The exception is passed as the {0} argument, so its text ends up in the warning.
                logger.WarnFormat("Error creating or updating scheduled task {0}:", exc);
                return false;
            }
        }

        public bool DoesTaskExist()
        {
            using (var task = GetHealthMonitorTask())
            {
                return task != null;
            }
        }

        public bool IsTaskEnabled()
        {
            using (var task = GetHealthMonitorTask())
            {
                // A missing task counts as not enabled.
                return task?.Enabled ?? false;
            }
        }

        public void DeleteTask()
        {
            using (TaskService ts = new TaskService())
            {
                // Checks existence first, so calling this when the task is absent does nothing.
                if (ts.RootFolder.AllTasks.Any(t => t.Name == TaskName))
                {
                    ts.RootFolder.DeleteTask(TaskName, true);
                };
            }
        }

        public void RunTask()
        {
            using (var task = GetHealthMonitorTask())
            {
                // Any state other than Ready, such as Running or Disabled, skips the run.
                if (task != null && task.State == TaskState.Ready)
                {
                    task.Run();
                }
            }
        }

        /// <summary>
        /// Returns true only when every check below passes, and returns false at the first
        /// mismatch. Checks run in this order: registration info, principal, settings, trigger
        /// count and types, trigger values, action count, action paths. It also returns false when
        /// the task is missing or when no default definition can be built.
        /// </summary>
        public bool ValidateCurrentTaskDefinition()
        {
            using (var task = GetHealthMonitorTask())
            {
                if (task == null)
                {
                    return false; //No Task exists to check the TaskDefinition
                }

                TaskDefinition currentDefinition = task.Definition;

                // A new default is built on its own TaskService only so that there is something to
                // compare against. It is never registered.
                using (var defaultDefinition = TaskValidatorHelper.NordatoTaskDefinition(new TaskService().NewTask()))
                {
                    if (defaultDefinition == null) //Service is not installed on the system.
                        return false;

                    if (!TaskValidatorHelper.ValidateRegistrationInfoSettings(currentDefinition.RegistrationInfo, defaultDefinition.RegistrationInfo))
                    {
                        return false;
                    }
                    if (!TaskValidatorHelper.ValidatePrincipalSettings(currentDefinition.Principal, defaultDefinition.Principal))
                    {
                        return false;
                    }
                    if (!TaskValidatorHelper.ValidateSettings(currentDefinition.Settings, defaultDefinition.Settings))
                    {
                        return false;
                    }

                    //First layer of Trigger Validation - Will run off the Current Task Definition
                    if (currentDefinition.Triggers.Count != defaultDefinition.Triggers.Count)
                    {
                        return false; //Default should only have 2 triggers
                    }
                    if (!currentDefinition.Triggers.ContainsType(typeof(TimeTrigger)))
                    {
                        return false; //Time Trigger Not found
                    }
                    if (!currentDefinition.Triggers.ContainsType(typeof(BootTrigger)))
                    {
                        return false; //Boot Trigger Not found
                    }
                    // Trigger values are checked against fixed constants in the helper, not
                    // against the default definition.
                    if (!TaskValidatorHelper.ValidateTriggers(currentDefinition))
                    {
                        return false;
                    }

                    //Second Layer of Validation - Will Run off the Default Task Definition
                    if (currentDefinition.Actions.Count != defaultDefinition.Actions.Count)
                    {
                        return false;
                    }
                    // Every action must be an exec action whose path equals the path currently
                    // read from the registry.
                    if (!TaskValidatorHelper.ValidateActions(currentDefinition))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private Task GetHealthMonitorTask()
        {
            using (TaskService ts = new TaskService())
            {
                // The name comparison is exact and case-sensitive.
                return ts.RootFolder.AllTasks.FirstOrDefault(t => t.Name == TaskName);
            }
        }
    }
}
