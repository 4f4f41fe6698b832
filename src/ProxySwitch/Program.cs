/*
 * Starts the proxy switcher in one of two modes, with a named mutex allowing only one instance to
 * do the work. With no arguments it shows MainForm, turning the scheduled task off while the
 * window is open. With /applyProxy it deserializes the saved proxy list, applies the entry for the
 * current network, and then blocks on a tray balloon until it closes. A second instance does not
 * repeat that work: it brings the running window to the front when one exists and reports through
 * the exit code and console.
 */
using log4net;
using log4net.Config;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace ProxySwitch
{
    internal static class Program
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [STAThread]
        private static void Main(string[] args)
        {
            // The logging config path is built from the executable's folder, so it is found
            // whatever the working directory is, and ConfigureAndWatch reloads it when the file
            // changes.
            XmlConfigurator.ConfigureAndWatch(new FileInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "log4net.config")));

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.ThreadException += Application_ThreadException;
            Application.ApplicationExit += Application_ApplicationExit;

            // After Upgrade copies values from the earlier user settings, the flag is cleared and
            // saved so that later starts skip this step.
            if (Properties.Settings.Default.UpgradeNeeded)
            {
                Log.Debug("Upgrading settings file");
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeNeeded = false;
                Properties.Settings.Default.Save();
                Log.Debug("Settings file upgraded");
            }

            Log.Debug("Preparing application");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Log.Debug("Check for running instance");
            // The assembly's GUID names the mutex, so the window mode and the /applyProxy mode
            // share one name and exclude each other.
            var id = ((GuidAttribute)Attribute.GetCustomAttribute(typeof(Program).Assembly, typeof(GuidAttribute))).Value;
            bool first;
            // The mutex is created unowned; only whether it already existed matters, and first is
            // true just for the process that created it. Disposing it at the end of the using lets
            // a later start become first again.
            using (new Mutex(false, id, out first))
            {
                Log.DebugFormat("Current is {0} first the instance", first ? "the" : "not the");
                if (first)
                {
                    Log.Debug("Checking arguments");
                    // Only args[0] is examined. The match against /applyProxy ignores case, and
                    // any other first argument prints usage and sets exit code 2.
                    if (args.Length == 0)
                    {
                        Log.Debug("Running window mode");
                        // The scheduled task is disabled while the window is open and enabled
                        // again once Run returns after MainForm closes.
                        ScheduleHelper.DisableSchedule();
                        Application.Run(new MainForm());
                        ScheduleHelper.EnableSchedule();
                    }
                    else if (string.Compare(args[0], "/applyProxy", true) == 0)
                    {
                        Log.Debug("Running apply proxy mode");
                        Log.Debug("Applying proxy for current network");
                        try
                        {
                            // The ProxySettings setting holds the XML of a List<ProxySetting>. A
                            // failure while deserializing or applying is logged here, and the exit
                            // code is left at its default of 0.
                            var settings = XmlSerializer<List<ProxySetting>>.Deserialize(Properties.Settings.Default.ProxySettings);
                            Log.DebugFormat("Deserialized {0} settings", settings.Count);

                            // The balloon appears only when a proxy was actually applied; a false
                            // result ends the run silently.
                            if (Network.SetProxyForCurrentNetwork(settings))
                            {
                                Log.Debug("Proxy applied");
                                ShowNotifyIconAndWait();
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error on apply settings", ex);
                        }
                    }
                    else
                    {
                        Log.Debug("Error: Printing usage");
                        Console.WriteLine("Usage: ProxySwitch.exe /applyProxy");
                        Environment.ExitCode = 2;
                    }
                }
                else
                {
                    Log.Debug("Getting running process");
                    var currentProcess = Process.GetCurrentProcess();
                    // The other instance is found by matching process name with a different
                    // process id.
                    var runningInstance = Process.GetProcessesByName(currentProcess.ProcessName).FirstOrDefault(process => process.Id != currentProcess.Id);

                    // Only the window app has a main window; the headless run has none.
                    if (runningInstance.MainWindowHandle != IntPtr.Zero)
                    {
                        Log.Debug("Process is running window app");
                        try
                        {
                            Log.Debug("Try to focus main window");
                            // The return value of SetForegroundWindow is not checked, so exit code
                            // 0 only means no exception was thrown.
                            SetForegroundWindow(runningInstance.MainWindowHandle);
                            Environment.ExitCode = 0;
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Error", ex);
                            MessageBox.Show("Error: Application is running but main window couln't be opened.\n\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            Environment.ExitCode = 1;
                        }
                    }

                    // Runs with arguments, such as the scheduled /applyProxy, print "Still
                    // running" so the console shows why nothing was applied.
                    if (args.Length > 0)
                    {
                        Log.Debug("App is still running");
                        Console.WriteLine("Still running");
                    }
                }
            }
            Log.DebugFormat("Closing Application; ExitCode={0}", Environment.ExitCode);
        }

        /// <summary>
        /// Blocks the calling thread until BalloonTipClosed or BalloonTipClicked fires; a click
        /// closes the balloon without BalloonTipClosed. Nothing else sets the event.
        /// </summary>
        private static void ShowNotifyIconAndWait()
        {
            Log.Debug("Creating NotifyIcon");
            // The balloon text reads Network.ProxyEnabled and Network.SystemProxy after the proxy
            // has been applied. Disposing the icon at the end of the using removes it from the
            // tray.
            using (var notifyIcon = new NotifyIcon
            {
                Visible = true,
                Icon = Properties.Resources.Globe,
                BalloonTipIcon = ToolTipIcon.Info,
                BalloonTipText = "Proxy " + (Network.ProxyEnabled ? "set to " + Network.SystemProxy.Address : "disabled"),
                BalloonTipTitle = "Simple Proxy Switch",
                Text = "Simple Proxy Switch"
            })
            {
                Log.Debug("NotifyIcon initialized");

                using (var balloonClosed = new ManualResetEvent(false))
                {
                    // The handlers are attached before ShowBalloonTip, so an early close cannot be
                    // missed.
                    notifyIcon.BalloonTipClosed += (sender, evtArgs) => balloonClosed.Set();
                    notifyIcon.BalloonTipClicked += (sender, evtArgs) => balloonClosed.Set();

                    // The BalloonTipShown handler is attached only when debug logging is on,
                    // because all it does is log.
                    if (Log.IsDebugEnabled)
                    {
                        notifyIcon.BalloonTipShown += (sender, evtArgs) => Log.Debug("BalloonTip shown");
                    }

                    Log.Debug("Showing NotifyIcon");
                    // The timeout is given in milliseconds, so 10 seconds becomes 10000.
                    notifyIcon.ShowBalloonTip((int)TimeSpan.FromSeconds(10).TotalMilliseconds);

                    // The close arrives as a window message, so messages are processed while
                    // waiting.
                    while (!balloonClosed.WaitOne(100))
                    {
                        // Each 100 ms wait that times out is followed by one pass of pending
                        // messages, and the loop ends as soon as either balloon handler sets the
                        // event.
                        Application.DoEvents();
                    }
                    Log.Debug("NotifyIcon closed");
                }
            }
        }

        /// <summary>
        /// This calls into user32 to bring the running instance's main window to the front, using
        /// the handle found by process lookup.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Handling this event keeps WinForms from showing its default error dialog for UI-thread
        /// exceptions; they are only logged.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.Error("Error", e.Exception);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // IsTerminating tells whether the runtime will end the process. ExceptionObject may
            // not be an Exception, in which case the cast gives null and only the message is
            // logged.
            Log.Error(string.Format("Error an is terminating: {0}", e.IsTerminating), e.ExceptionObject as Exception);
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            Log.Debug("Application exit");
        }
    }
}
