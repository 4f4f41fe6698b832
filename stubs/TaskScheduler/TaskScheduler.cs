// Stand-in for the Windows Task Scheduler service and its .NET wrapper (package TaskScheduler),
// used when building on systems other than Windows. It holds only the members that
// ProxySwitch.ScheduleHelper calls. Each registered task is kept as one XML file in a folder under
// the user's local application data, so registering, enabling, disabling, listing and deleting
// last across processes. It runs nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskInstancesPolicy
    {
        Parallel,
        Queue,
        IgnoreNew,
        StopExisting
    }

    public sealed class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get; } = new TaskFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TaskScheduler"));

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        public void Dispose()
        {
        }
    }

    public sealed class TaskFolder
    {
        private readonly string folder;

        internal TaskFolder(string folder)
        {
            this.folder = folder;
        }

        public IEnumerable<Task> Tasks
        {
            get { return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml").Select(file => new Task(file)) : Enumerable.Empty<Task>(); }
        }

        public Task RegisterTaskDefinition(string path, TaskDefinition definition)
        {
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, path + ".xml");
            new XElement("Task", new XAttribute("Name", path), new XAttribute("Enabled", true), definition.ToXml()).Save(file);
            return new Task(file);
        }

        public void DeleteTask(string name)
        {
            File.Delete(Path.Combine(folder, name + ".xml"));
        }
    }

    public sealed class Task
    {
        private readonly string file;

        internal Task(string file)
        {
            this.file = file;
        }

        public string Name
        {
            get { return (string)XElement.Load(file).Attribute("Name"); }
        }

        public bool Enabled
        {
            get { return (bool)XElement.Load(file).Attribute("Enabled"); }
            set
            {
                var xml = XElement.Load(file);
                xml.SetAttributeValue("Enabled", value);
                xml.Save(file);
            }
        }
    }

    public sealed class TaskDefinition
    {
        public RegistrationInfo RegistrationInfo { get; } = new RegistrationInfo();

        public TaskSettings Settings { get; } = new TaskSettings();

        public List<Trigger> Triggers { get; } = new List<Trigger>();

        public List<ExecAction> Actions { get; } = new List<ExecAction>();

        internal IEnumerable<XElement> ToXml()
        {
            yield return new XElement("Description", RegistrationInfo.Description);
            yield return new XElement("Settings",
                new XAttribute("DisallowStartIfOnBatteries", Settings.DisallowStartIfOnBatteries),
                new XAttribute("MultipleInstances", Settings.MultipleInstances),
                new XAttribute("StopIfGoingOnBatteries", Settings.StopIfGoingOnBatteries));
            foreach (var trigger in Triggers)
            {
                yield return trigger.ToXml();
            }
            foreach (var action in Actions)
            {
                yield return new XElement("Exec", new XAttribute("Path", action.Path), new XAttribute("Arguments", action.Arguments));
            }
        }
    }

    public sealed class RegistrationInfo
    {
        public string Description { get; set; }
    }

    /// <summary>
    /// Unset properties keep the C# defaults here: false for both battery flags and Parallel, the
    /// first enum value, for MultipleInstances. In the TaskScheduler library both battery flags
    /// default to true and MultipleInstances to IgnoreNew.
    /// </summary>
    public sealed class TaskSettings
    {
        public bool DisallowStartIfOnBatteries { get; set; }

        public TaskInstancesPolicy MultipleInstances { get; set; }

        public bool StopIfGoingOnBatteries { get; set; }
    }

    public abstract class Trigger : IDisposable
    {
        /// <summary>
        /// A new trigger is disabled here unless Enabled is set, unlike the library, where triggers
        /// start enabled.
        /// </summary>
        public bool Enabled { get; set; }

        internal abstract XElement ToXml();

        public void Dispose()
        {
        }
    }

    public sealed class LogonTrigger : Trigger
    {
        public TimeSpan Delay { get; set; }

        internal override XElement ToXml()
        {
            return new XElement("LogonTrigger", new XAttribute("Enabled", Enabled), new XAttribute("Delay", Delay));
        }
    }

    public sealed class DailyTrigger : Trigger
    {
        /// <summary>
        /// Defaults to 0 in this stub, unlike the library's DailyTrigger, which defaults to every 1
        /// day.
        /// </summary>
        public short DaysInterval { get; set; }

        public RepetitionPattern Repetition { get; } = new RepetitionPattern();

        internal override XElement ToXml()
        {
            return new XElement("DailyTrigger", new XAttribute("Enabled", Enabled), new XAttribute("DaysInterval", DaysInterval),
                new XAttribute("Interval", Repetition.Interval), new XAttribute("Duration", Repetition.Duration));
        }
    }

    public sealed class RepetitionPattern
    {
        public TimeSpan Interval { get; set; }

        public TimeSpan Duration { get; set; }
    }

    public sealed class ExecAction : IDisposable
    {
        public ExecAction(string path, string arguments)
        {
            Path = path;
            Arguments = arguments;
        }

        public string Path { get; }

        public string Arguments { get; }

        public void Dispose()
        {
        }
    }
}
