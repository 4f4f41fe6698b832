/*
 * Runs the application's private static Program.Main inside the test process through reflection,
 * and once as a separate process, to check its modes. With no argument Main shows MainForm. A
 * one-shot Application.Idle handler inspects that form and closes it, which lets Main return. With
 * /applyProxy Main applies the saved setting for the current network. Timers poll the open forms
 * for the balloon window, whose title starts with "Proxy", to read or click it.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace ProxySwitch.Tests
{
    [TestFixture]
    public class ProgramTests : Fixture
    {
        private static void Main(params string[] args)
        {
            // The args array is wrapped as the single element of the argument array, because Main
            // takes one string[] parameter.
            typeof(MainForm).Assembly.GetType("ProxySwitch.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }

        [Test]
        public void WindowShowsTheSavedListAndPausesTheScheduleWhileOpen()
        {
            Save(Current, Other);
            // Both are set first so the test can see Main clear the upgrade flag and pause, then
            // restore, an enabled schedule.
            Properties.Settings.Default.UpgradeNeeded = true;
            ScheduleHelper.CreateSchedule();
            int rows = -1;
            bool? enabledWhileOpen = null;
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                // Removed on its first call so later idle events, including those raised while
                // closing, do not run it again.
                Application.Idle -= idle;
                var form = Application.OpenForms.OfType<MainForm>().Single();
                rows = Field<ListView>(form, "listViewProxy").Items.Count;
                enabledWhileOpen = ScheduledTask.Enabled;
                form.Close();
            };
            Application.Idle += idle;

            Main();

            Assert.That(rows, Is.EqualTo(2));
            Assert.That(enabledWhileOpen, Is.False);
            Assert.That(ScheduledTask.Enabled, Is.True);
            Assert.That(Properties.Settings.Default.UpgradeNeeded, Is.False);
        }

        [Test]
        public void ApplyProxyAppliesTheSettingOfTheCurrentNetworkAndShowsTheBalloonUntilItCloses()
        {
            Save(Other, Current);
            string balloon = null;
            var timer = new Timer { Interval = 500 };
            // The ?? keeps the first title found; ticks occur only while Main is pumping messages.
            timer.Tick += (sender, e) => balloon = balloon ?? Application.OpenForms.Cast<Form>().Select(form => form.Text).FirstOrDefault(text => text.StartsWith("Proxy"));
            timer.Start();
            var watch = Stopwatch.StartNew();

            Main("/applyProxy");

            timer.Dispose();
            AssertProxy(1, "proxy-a:8080", "*.corp;<local>");
            Assert.That(balloon, Is.EqualTo("Proxy set to proxy-a:8080"));
            // With nobody clicking, Main returns only after the balloon has closed by itself,
            // which takes over 9 seconds.
            Assert.That(watch.Elapsed, Is.GreaterThan(TimeSpan.FromSeconds(9)));
        }

        /// <summary>
        /// The 20-second timeout stops the run if clicking the balloon fails to end Main.
        /// </summary>
        [Test, Timeout(20000)]
        public void ApplyProxyEndsWhenTheBalloonIsClicked()
        {
            Save(Current);
            var timer = new Timer { Interval = 500 };
            timer.Tick += (sender, e) =>
            {
                foreach (var balloon in Application.OpenForms.Cast<Form>().Where(form => form.Text.StartsWith("Proxy")).ToList())
                {
                    // OnMouseDown is protected, so a left click at (5, 5) is simulated by
                    // reflection; the list is copied first because a click may close the form.
                    typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(balloon, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                }
            };
            timer.Start();
            var watch = Stopwatch.StartNew();

            Main("/applyProxy");

            timer.Dispose();
            // Under 5 seconds against the unclicked case's 9, so the click ended Main early.
            Assert.That(watch.Elapsed, Is.LessThan(TimeSpan.FromSeconds(5)));
        }

        [Test]
        public void ApplyProxyChangesNothingWhenNoNetworkMatches()
        {
            Save(Other);
            var watch = Stopwatch.StartNew();

            Main("/applyProxy");

            // The registry keeps the values ResetState wrote, and Main returns quickly because no
            // balloon is shown.
            AssertProxy(0, "", "");
            Assert.That(watch.Elapsed, Is.LessThan(TimeSpan.FromSeconds(5)));
        }

        [Test]
        public void AnyOtherArgumentPrintsUsageAndExitsWith2()
        {
            // Runs the built executable as its own process so its output and exit code can be
            // read; redirecting output requires UseShellExecute false.
            var start = new ProcessStartInfo(typeof(MainForm).Assembly.Location, "/bad") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, which avoids both sides waiting if
                // the pipe fills.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.That(output.Trim(), Is.EqualTo("Usage: ProxySwitch.exe /applyProxy"));
                Assert.That(process.ExitCode, Is.EqualTo(2));
            }
        }
    }
}
