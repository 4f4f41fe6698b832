/*
 * Shared NUnit base whose tests act on state outside the test process: the current user's registry
 * proxy values, the application's saved user settings and the task store. SetUp undoes each
 * earlier test through the same paths the program uses. TearDown closes every open form. Helpers
 * round-trip the stored list through XmlSerializer, compare the three registry values, look up the
 * ProxyUpdate task and read private fields such as designer controls by name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using NUnit.Framework;

namespace ProxySwitch.Tests
{
    /// <summary>
    /// Every test starts with the Internet Settings key present and the proxy off, no ProxyUpdate
    /// task and an empty saved list.
    /// </summary>
    public abstract class Fixture
    {
        // 0.0.0.0/0 holds every address of this machine; the reserved 240.0.0.0/4 holds none.
        protected static readonly ProxySetting Current = new ProxySetting("proxy-a:8080", "0.0.0.0/0", "*.corp");
        protected static readonly ProxySetting Other = new ProxySetting("proxy-b:3128", "240.0.0.0/4", "*.other");

        private const string InternetSettings = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";

        [SetUp]
        public void ResetState()
        {
            // CreateSubKey opens the key or creates it, so AssertProxy's OpenSubKey later finds it
            // even on a fresh profile.
            using (var key = Registry.CurrentUser.CreateSubKey(InternetSettings))
            {
                // An int is stored as a DWORD and read back as an int, which is what AssertProxy's
                // enabled argument is compared with.
                key.SetValue("ProxyEnable", 0);
                key.SetValue("ProxyServer", "");
                key.SetValue("ProxyOverride", "");
            }
            ScheduleHelper.DeleteSchedule();
            Save();
        }

        [TearDown]
        public void CloseWindows()
        {
            // Copied first, because each Close removes the form from OpenForms and would break a
            // live enumeration.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
        }

        protected static void Save(params ProxySetting[] settings)
        {
            // With no arguments this stores an empty list rather than nothing, so a test's Open()
            // starts with no rows.
            Properties.Settings.Default.ProxySettings = XmlSerializer<List<ProxySetting>>.Serialize(settings.ToList());
            Properties.Settings.Default.Save();
        }

        protected static IEnumerable<string> StoredAddresses()
        {
            // Reload drops the in-memory values, so the result is what the code under test
            // actually wrote.
            Properties.Settings.Default.Reload();
            return XmlSerializer<List<ProxySetting>>.Deserialize(Properties.Settings.Default.ProxySettings).Select(setting => setting.Address);
        }

        protected static void AssertProxy(int enabled, string server, string bypass)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(InternetSettings))
            {
                Assert.That(key.GetValue("ProxyEnable"), Is.EqualTo(enabled));
                Assert.That(key.GetValue("ProxyServer"), Is.EqualTo(server));
                Assert.That(key.GetValue("ProxyOverride"), Is.EqualTo(bypass));
            }
        }

        protected static Task ScheduledTask
        {
            get { return new TaskService().RootFolder.Tasks.SingleOrDefault(task => task.Name == "ProxyUpdate"); }
        }

        protected static string TaskFile
        {
            // Built the same way as the stub's RootFolder plus the task name and ".xml", so it
            // names the file RegisterTaskDefinition writes.
            get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "TaskScheduler", "ProxyUpdate.xml"); }
        }

        protected static T Field<T>(object owner, string name)
        {
            // Searches only instance non-public fields of the object's own type; a misspelt name
            // returns null from GetField and fails here with a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
