/*
 * Manages the Windows Task Scheduler task named "ProxyUpdate" in the root folder through the
 * TaskScheduler managed wrapper. CreateSchedule replaces any existing task with one that runs this
 * executable with /applyProxy at logon and every five minutes, while the other methods switch that
 * task on or off or delete it. Each method opens and disposes its own TaskService, and the class
 * is abstract with only static members, so it is never instantiated.
 */
using log4net;
using Microsoft.Win32.TaskScheduler;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace ProxySwitch
{
    public abstract class ScheduleHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void EnableSchedule()
        {
            Log.Debug("Enabling schedule");
            SetScheduleState(true);
        }

        public static void DisableSchedule()
        {
            Log.Debug("Disabling schedule");
            SetScheduleState(false);
        }

        /// <summary>
        /// The task is looked up by its exact name; when it does not exist, nothing changes and no
        /// error is raised.
        /// </summary>
        private static void SetScheduleState(bool enabled)
        {
            Log.InfoFormat("Enabling schedule: {0}", enabled);
            using (var taskService = new TaskService())
            {
                var task = taskService.RootFolder.Tasks.FirstOrDefault(t => t.Name == "ProxyUpdate");
                if (task != null)
                {
                    Log.DebugFormat("Task found; {0} it", enabled ? "enabling" : "disabling");
                    task.Enabled = enabled;
                }
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public static void CreateSchedule()
        {
            Log.Debug("Creating new schedule");
            using (var taskService = new TaskService())
            {
                Log.Info("Triggering delete og old task");
                // DeleteSchedule opens its own TaskService, so the old task is gone before the new
                // definition is registered under the same name.
                DeleteSchedule();

                Log.Debug("Creating task definition");
                var task = taskService.NewTask();
                task.RegistrationInfo.Description = "Schedules proxy update";
                // Both battery settings are off, so the task starts and keeps running on battery
                // power.
                task.Settings.DisallowStartIfOnBatteries = false;
                // IgnoreNew skips a trigger that fires while an earlier run is still going, so
                // /applyProxy runs never overlap.
                task.Settings.MultipleInstances = TaskInstancesPolicy.IgnoreNew;
                task.Settings.StopIfGoingOnBatteries = false;

                Log.Debug("Creating trigger");
                // The logon trigger waits 5 seconds after the user signs in before it starts the
                // task.
                using (var logonTrigger = new LogonTrigger { Delay = TimeSpan.FromSeconds(5) })
                {
                    logonTrigger.Enabled = true;
                    task.Triggers.Add(logonTrigger);

                    // A daily trigger that repeats every 5 minutes for a duration of 1 day fires
                    // all day long, which is 24 × 60 / 5 = 288 runs per day.
                    using (var dailyTrigger = new DailyTrigger { DaysInterval = 1 })
                    {
                        dailyTrigger.Enabled = true;
                        dailyTrigger.Repetition.Interval = TimeSpan.FromMinutes(5);
                        dailyTrigger.Repetition.Duration = TimeSpan.FromDays(1);
                        task.Triggers.Add(dailyTrigger);

                        Log.Debug("Creating action");
                        // The action points at the executing assembly's path, so moving the
                        // executable requires creating the schedule again.
                        using (var action = new ExecAction(Assembly.GetExecutingAssembly().Location, "/applyProxy"))
                        {
                            task.Actions.Add(action);

                            Log.Debug("Adding schedule");
                            taskService.RootFolder.RegisterTaskDefinition("ProxyUpdate", task);
                        }
                    }
                }
            }

            Log.Info("Schedule created");
        }

        /// <summary>
        /// If no task has the name "ProxyUpdate", this only logs the fact.
        /// </summary>
        public static void DeleteSchedule()
        {
            Log.Debug("Deleting schedule");
            using (var taskService = new TaskService())
            {
                var task = taskService.RootFolder.Tasks.FirstOrDefault(t => t.Name == "ProxyUpdate");
                if (task != null)
                {
                    Log.Debug("Task found; deleting");
                    taskService.RootFolder.DeleteTask(task.Name);
                }
                else
                {
                    Log.Debug("No task found");
                }
            }
        }
    }
}
