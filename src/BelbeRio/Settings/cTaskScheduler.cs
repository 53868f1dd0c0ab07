/*
 * Wraps the Task Scheduler library to create, look up and remove the application's scheduled
 * tasks, using Run-key registry values for logon starts on Windows XP. SetSchedule builds a task
 * definition from a cTaskScheduleSettngs object, first deletes any task with the same name through
 * DeleteSchedule, then registers the new task in the root folder. On XP a logon schedule goes to
 * CreateStartupEntryOnXP instead, and DeleteSchedule with isLogon goes to DeleteStartupEntryOnXP.
 * The lookup methods search only the root folder by exact name. Most methods catch and log
 * exceptions and return a default value, while GetUserGroups lets its exceptions propagate.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using BelbeRio.Base;
using System.Xml.Serialization;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System.Security.Principal;

namespace BelbeRio.Settings
{
    /// <summary>
    /// Has no fields: every method opens its own TaskService or registry key and releases it before
    /// returning, so calls share no state.
    /// </summary>
    public class TaskScheduler
    {
        /// <summary>
        /// Logon schedules are not created by this method; it always returns false.
        /// </summary>
        /// <param name="sScheduleName">Name of the scheduler.</param>
        /// <returns></returns>
        public bool SetLogonSchedule(string sScheduleName, string sPath, string sParams)
        {
            bool bReturn = false;

            return bReturn;
        }

        /// <summary>
        /// This method will check whether the task scheduler service is running or not
        /// </summary>
        /// <returns></returns>
        public ServiceControllerStatus IsTaskSchedulerAvailable()
        {
            // Stopped is the fallback, so a missing service or a failed status query also reports
            // Stopped; the caller cannot tell a failure from a stopped service.
            ServiceControllerStatus serviceStatus = ServiceControllerStatus.Stopped;

            try
            {
                // "Schedule" is the Windows service name of the Task Scheduler service.
                ServiceController scheduler = new ServiceController("Schedule");
                serviceStatus = scheduler.Status;
            }
            catch (Exception)
            {
            }

            return serviceStatus;
        }

        /// <summary>
        /// This method will delete a schedule according to the schedule name given. This will
        /// delete the entry from both the root and the child folders.
        /// </summary>
        /// <param name="ScheduleName"></param>
        public void DeleteSchedule(string ScheduleName, bool isLogon = false)
        {
            try
            {
                // Searches one folder for the name, ignoring case. If it is found there, the task
                // is deleted from that folder only. Otherwise the folder's immediate subfolders
                // are searched and the task is deleted from the first match, after which the loop
                // stops.
                Action<TaskFolder> action = (oTaskFolder) =>
                {
                    try
                    {
                        if (oTaskFolder.GetTasks().Count(X => X.Name.ToLower() == ScheduleName.ToLower()) > 0)
                        {
                            oTaskFolder.DeleteTask(ScheduleName);
                        }
                        else
                        {
                            foreach (TaskFolder folder in oTaskFolder.SubFolders)
                            {
                                try
                                {
                                    if (folder.GetTasks().Count(X => X.Name.ToLower() == ScheduleName.ToLower()) > 0)
                                    {
                                        folder.DeleteTask(ScheduleName);
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The error is logged and the next subfolder is tried.
                                    GlobalObjects.AppLogger.LogException("cTaskScheduler DeleteSchedule Error : (sub folders) ", ex);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalObjects.AppLogger.LogException("cTaskScheduler DeleteSchedule Error : ", ex);
                    }
                };

                // For logon entries on XP, only the Run-key values are removed and Task Scheduler
                // is not touched.
                if (isLogon && GlobalObjects.oHelper.IsWindowsXp())
                {
                    DeleteStartupEntryOnXP(ScheduleName);
                    return;
                }

                using (TaskService service = new TaskService())
                {
                    // The action runs on the root and then on each top-level subfolder, so copies
                    // of the task in separate folders are all removed. Example: a task "A" in both
                    // the root and sub1 is deleted from the root by the first call and from sub1
                    // when the loop reaches sub1. Because the action also searches children,
                    // folders two levels below the root are covered too.
                    action(service.RootFolder);

                    if (service.RootFolder.SubFolders.Count > 0)
                    {
                        foreach (TaskFolder folder in service.RootFolder.SubFolders)
                        {
                            try
                            {
                                action(folder);
                            }
                            catch (Exception ex)
                            {
                                // A failure in one folder is logged, and the remaining folders are
                                // still processed.
                                GlobalObjects.AppLogger.LogException("cTaskScheduler DeleteSchedule Error : ", ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cTaskScheduler DeleteSchedule Outer Error : ", ex);
            }
        }

        /// <summary>
        /// This method will try to set a schedule according to the schedule which was given.
        /// </summary>
        /// <param name="oSettings"></param>
        /// <returns></returns>
        public bool SetSchedule(cTaskScheduleSettngs oSettings, bool bUserRequired = false)
        {
            bool bReturn = false;
            try
            {
                // Only null falls back to the default name; an empty string is used as given.
                string scheduleName = oSettings.ScheduleName ?? GlobalObjects.GetScheduleName();

                // On XP a logon schedule is written as Run-key values, and Task Scheduler is not
                // used.
                if (GlobalObjects.oHelper.IsWindowsXp() && oSettings.oScheduleType == TaskTriggerType.Logon)
                {
                    scheduleName = oSettings.ScheduleName ?? GlobalObjects.GetLogonScheduleName();

                    bReturn = CreateStartupEntryOnXP(oSettings, scheduleName);

                    return bReturn;
                }

                using (TaskService service = new TaskService())
                {
                    TaskDefinition td = service.NewTask();

                    // Only these five trigger types add a trigger. Any other type, such as Boot,
                    // leaves the definition without a trigger.
                    switch (oSettings.oScheduleType)
                    {
                        case TaskTriggerType.Logon:
                            // Logon tasks use the logon default name, which replaces the name
                            // chosen above.
                            scheduleName = oSettings.ScheduleName ?? GlobalObjects.GetLogonScheduleName();

                            if (!GlobalObjects.oHelper.IsWindowsXp())
                            {
                                Trigger taskOnLogon = Microsoft.Win32.TaskScheduler.Trigger.CreateTrigger(TaskTriggerType.Logon);
                                td.Triggers.Add(taskOnLogon);
                            }
                            else
                            {
                                bReturn = CreateStartupEntryOnXP(oSettings, scheduleName);

                                return bReturn;
                            }
                            break;
                        case TaskTriggerType.Daily:
                            // The trigger objects come ready-made from the settings; this code
                            // does not check or change them.
                            td.Triggers.Add(oSettings.dailyTrigger);
                            break;
                        case TaskTriggerType.Weekly:
                            td.Triggers.Add(oSettings.weeklyTrigger);
                            break;
                        case TaskTriggerType.Time:
                            td.Triggers.Add(oSettings.timeTrigger);
                            break;
                        case TaskTriggerType.Idle:
                            td.Triggers.Add(oSettings.idleTrigger);
                            break;
                    }

                    // Removes any same-name task from the root and its subfolders so the
                    // registration below replaces it. isLogon is not passed, so XP Run values are
                    // left alone.
                    DeleteSchedule(scheduleName);

                    // Major version 5 covers Windows 2000 and XP; these task settings are applied
                    // only on later versions.
                    if (Environment.OSVersion.Version.Major > 5)
                    {
                        td.RegistrationInfo.Description = oSettings.TaskDesc;
                        td.Settings.Priority = ProcessPriorityClass.Normal;
                        // These two settings let the task start and keep running on battery power.
                        td.Settings.DisallowStartIfOnBatteries = false;
                        td.Settings.StopIfGoingOnBatteries = false;

                        // Sets the group to the localized built-in Users name from GetUserGroups.
                        td.Principal.GroupId = GetUserGroups(); //set usergroup here
                        td.Principal.LogonType = TaskLogonType.Group;


                        // This overwrites the Group logon type set just above, so the task ends up
                        // with InteractiveToken and the highest run level. That same logon type is
                        // what the bUserRequired branch passes on.
                        td.Principal.LogonType = TaskLogonType.InteractiveToken;
                        td.Principal.RunLevel = TaskRunLevel.Highest;
                    }

                    // The working directory is null, so the action gets no explicit start folder.
                    td.Actions.Add(new ExecAction(oSettings.FileName, oSettings.Args, null));

                    if (bUserRequired)
                    {
                        // Registers the task under the current process identity, for example
                        // DOMAIN\name, with no password and the logon type chosen above.
                        string user = WindowsIdentity.GetCurrent().Name;
                        service.RootFolder.RegisterTaskDefinition(scheduleName, td, TaskCreation.CreateOrUpdate, user, null,
                                        td.Principal.LogonType);
                    }
                    else
                    {
                        service.RootFolder.RegisterTaskDefinition(scheduleName, td);
                    }

                    // Becomes true only when registration completes without an exception. Any
                    // failure before this line is logged in the catch block and the method returns
                    // false.
                    bReturn = true;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cTaskScheduler SetSchedule Error : ", ex);
            }

            return bReturn;
        }

        /// <summary>
        /// This method will get the user groups for the task scheduler.
        /// </summary>
        /// <returns></returns>
        public string GetUserGroups()
        {
            // Resolving the well-known Users SID gives the group's name in the system language,
            // for example BUILTIN\Users on an English system. A hard-coded name would not match on
            // other languages. If Translate throws, the exception reaches the caller; SetSchedule
            // catches it.
            SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
            NTAccount identity = (NTAccount)(sid.Translate(typeof(NTAccount)));
            return identity.Value;
        }

        #region << Startup entry from registry for XP machines >>
        /// <summary>
        /// This method will create an entry in registry for startup
        /// HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run
        /// </summary>
        /// <param name="oSettings"></param>
        /// <param name="sScheduleName"></param>
        /// <returns></returns>
        public bool CreateStartupEntryOnXP(cTaskScheduleSettngs oSettings, string sScheduleName)
        {
            bool returnType = false;
            try
            {
                GlobalObjects.AppLogger.WriteLogVerbose("START: create startup registry entry for Windows XP");

                // The value is a leading space, the quoted path, a space and the arguments. For
                // example, FileName C:\app\x.exe with Args /s gives ` "C:\app\x.exe" /s`. SetValue
                // creates the key if it is missing. Writing under HKLM usually needs administrator
                // rights; if that write throws, the HKCU write is skipped and the method returns
                // false.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run",
                    sScheduleName, string.Format(" \"{0}\" {1}", oSettings.FileName, oSettings.Args));

                // The same value is written per user as well, under the same name.
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run",
                    sScheduleName, string.Format(" \"{0}\" {1}", oSettings.FileName, oSettings.Args));

                returnType = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cTaskScheduler CreateStartupEntryOnXP error : ", ex);
            }
            return returnType;
        }


        /// <summary>
        /// This method will delete the registry entry in case if it is created.
        /// HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run
        /// </summary>
        /// <param name="sScheduleName"></param>
        /// <returns></returns>
        public bool DeleteStartupEntryOnXP(string sScheduleName)
        {
            bool returnType = false;
            try
            {
                // The key is opened writable. A null result, meaning the key is absent, is skipped
                // rather than treated as an error.
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);

                if (regKey != null)
                {
                    // Passing false means a missing value is ignored rather than raising an
                    // exception.
                    regKey.DeleteValue(sScheduleName, false);
                    regKey.Close();
                }

                // If opening or deleting under HKLM throws, this per-user removal is skipped
                // because control goes straight to the catch block.
                regKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);

                if (regKey != null)
                {
                    regKey.DeleteValue(sScheduleName, false);
                    regKey.Close();
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cTaskScheduler DeleteStartupEntryOnXP error : ", ex);
            }
            return returnType;
        }
        #endregion
        /// <summary>
        /// This method gets the next schedule run.
        /// </summary>
        /// <returns></returns>
        public string GetNextScheduleRun()
        {
            string sReturn = null;
            try
            {
                using (TaskService service = new TaskService())
                {
                    // Matches the exact, case-sensitive default schedule name in the root folder
                    // only, unlike DeleteSchedule, which ignores case and also searches
                    // subfolders.
                    Task task = service.RootFolder.GetTasks().FirstOrDefault(x => x.Name == GlobalObjects.GetScheduleName());

                    if (task != null)
                    {
                        // Gives only the date, formatted for the current culture, without the time
                        // of day. The result is null if the task is missing or an error occurs.
                        sReturn = task.NextRunTime.ToLongDateString();
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cTaskScheduler GetNextScheduleRun Error : ", ex);
            }

            return sReturn;
        }

        /// <summary>
        /// This method will return the schedule information.
        /// </summary>
        /// <returns></returns>
        public cTaskScheduleSettngs GetScheduleDetails()
        {
            // Stays null when the default schedule is not found in the root folder or an error
            // occurs.
            cTaskScheduleSettngs oReturn = null;
            try
            {
                using (TaskService service = new TaskService())
                {
                    Task task = service.RootFolder.GetTasks().FirstOrDefault(x => x.Name == GlobalObjects.GetScheduleName());

                    if (task != null)
                    {
                        // Only the first trigger is read; any further triggers on the task are
                        // ignored.
                        Trigger oTrigger = task.Definition.Triggers.FirstOrDefault();
                        // An object is returned even when the task has no trigger; in that case
                        // its schedule fields keep their defaults.
                        oReturn = new cTaskScheduleSettngs();
                        if (oTrigger != null)
                        {
                            oReturn.oScheduleType = oTrigger.TriggerType;
                            oReturn.NextTaskRunDetails = oTrigger.ToString();

                            switch (oTrigger.TriggerType)
                            {
                                // Boot, Registration and Logon triggers have no matching field, so
                                // only the type and the text are filled in.
                                case TaskTriggerType.Boot:
                                case TaskTriggerType.Registration:
                                case TaskTriggerType.Logon:
                                    break;
                                case TaskTriggerType.Daily:
                                    // Each cast matches the TriggerType checked in its case, so
                                    // the stored object is the task's own trigger.
                                    oReturn.dailyTrigger = (DailyTrigger)oTrigger;
                                    break;
                                case TaskTriggerType.Time:
                                    oReturn.timeTrigger = (TimeTrigger)oTrigger;
                                    break;
                                case TaskTriggerType.Weekly:
                                    oReturn.weeklyTrigger = (WeeklyTrigger)oTrigger;
                                    break;
                                case TaskTriggerType.Idle:
                                    oReturn.idleTrigger = (IdleTrigger)oTrigger;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cTaskScheduler GetScheduleDetails Error : ", ex);
            }

            return oReturn;
        }

        /// <summary>
        /// This method is to check specific schedule exists in the system.
        /// </summary>
        /// <param name="taskName"></param>
        /// <returns></returns>
        public bool IsSpecificScheduleExists(string taskName)
        {
            // Starts as true, so when an exception occurs (for example, the service is
            // unavailable) the method reports that the task exists.
            bool bReturn = true;

            try
            {
                using (TaskService service = new TaskService())
                {
                    // Searches only the root folder, with case-sensitive name matching.
                    if (service.RootFolder.GetTasks().FirstOrDefault(x => x.Name == taskName) != null)
                    {
                        bReturn = true;
                    }
                    else
                    {
                        bReturn = false;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("cTaskScheduler IsSpecificScheduleExists Error : ", ex);
            }

            return bReturn;
        }
    }
}
