/*
 * Keeps a list of proxy settings in a list view and stores them as an XML string in the
 * application's user settings. OnLoad deserializes the stored string into list rows, and OnClosing
 * and the two save buttons serialize the rows back. A single click handler serves all five buttons
 * and picks a branch by comparing the sender with each button field. A proxy is applied through
 * Network from the selected row (Apply, double-click) or from every checked row (Save & Apply),
 * and each apply shows a tray balloon. Apply creates or disables the schedule according to the
 * auto-apply checkbox, while Save & Apply always creates it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace ProxySwitch
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            Log.Debug("Initializing components");
            InitializeComponent();
            Log.Debug("Initialized");
        }

        protected override void OnLoad(EventArgs e)
        {
            Log.Debug("Loading last setting");

            // A null or empty stored string means nothing is loaded, so the list starts empty and
            // the count is not logged.
            if (!String.IsNullOrEmpty(Properties.Settings.Default.ProxySettings))
            {
                // Any exception, whether from deserializing or from adding rows, is logged and
                // shown in a message box instead of stopping the load; rows added before the
                // failure stay in the list.
                try
                {
                    var settings = XmlSerializer<List<ProxySetting>>.Deserialize(Properties.Settings.Default.ProxySettings);
                    foreach (var setting in settings)
                    {
                        listViewProxy.Items.Add(new ProxyListViewItem(setting));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error loading settings", ex);
                    MessageBox.Show(ex.Message, "Error loading settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Log.DebugFormat("Initialized with {0} settings", listViewProxy.Items.Count);
            }
        }

        /// <summary>
        /// A button wired to this handler without a matching sender branch does nothing except log.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            // The guard skips looking up the control name when debug logging is off.
            if (Log.IsDebugEnabled)
            {
                var control = sender as Control;
                Log.DebugFormat("Handling click event of {0}", control != null ? control.Name : "no control");
            }
            if (sender == buttonNew)
            {
                Log.Debug("Adding new Proxy");
                using (var editForm = new EditProxyForm())
                {
                    Log.Debug("Showing proxy edit form");
                    if (editForm.ShowDialog(this) == DialogResult.OK)
                    {
                        Log.Debug("Proxy edir form successfully closed");
                        // The dialog's Setting becomes a new row appended at the end of the list.
                        listViewProxy.Items.Add(new ProxyListViewItem(editForm.Setting));
                    }
                    else
                    {
                        Log.Debug("Proxy edit canceled");                        
                    }
                }
            }
            else if (sender == buttonEdit)
            {
                Log.Debug("Editing current proxy setting");

                if (listViewProxy.SelectedItems != null)
                {
                    // Only the first selected row is edited when several are selected, and
                    // FirstOrDefault gives null when none is selected, which skips the dialog;
                    // Cast throws InvalidCastException if a row is not a ProxyListViewItem.
                    var item = listViewProxy.SelectedItems.Cast<ProxyListViewItem>().FirstOrDefault();

                    if (item != null)
                    {
                        Log.DebugFormat("Current selected proxy is {0} {1} {2}", item.Setting.Address, item.Setting.Network, item.Setting.Bypass);
                        using (EditProxyForm editForm = new EditProxyForm(item.Setting))
                        {
                            Log.Debug("Opening edit form");
                            if (editForm.ShowDialog(this) == DialogResult.OK)
                            {
                                Log.Debug("Edit proxy finished");
                                // The row is updated in place, so its position in the list is
                                // kept.
                                item.UpdateSetting(editForm.Setting);
                            }
                            else
                            {
                                Log.Debug("Edit proxy canceled");
                            }
                        }
                    }
                }
                else
                {
                    Log.Debug("No setting selected");
                }
            }
            else if (sender == buttonDelete)
            {
                Log.Debug("Deleting selected setting");
                if (listViewProxy.SelectedItems != null)
                {
                    var item = listViewProxy.SelectedItems.Cast<ProxyListViewItem>().FirstOrDefault();
                    if (item != null)
                    {
                        Log.DebugFormat("Deleting setting {0} {1} {2}", item.Setting.Address, item.Setting.Network, item.Setting.Bypass);
                        // Removal only affects the list view; the stored settings change on the
                        // next save or when the form closes.
                        listViewProxy.Items.Remove(item);
                    }
                }
            }
            else if (sender == buttonApplyProxy)
            {
                Log.Debug("applying proxy");

                SetProxyToCurrentSelection();

                // The checkbox state at the time of the click decides whether the schedule is
                // created or disabled.
                if (checkBoxAutoApply.Checked)
                {
                    ScheduleHelper.CreateSchedule();
                }
                else
                {
                    ScheduleHelper.DisableSchedule();
                }
            }
            else if (sender == buttonSaveApply || sender == buttonSave)
            {
                Log.Debug("Applying and saving setting");

                // Saving comes first, so the stored list matches what Save & Apply then applies.
                SaveCurrentSettings();

                if (sender == buttonSaveApply)
                {
                    Log.Debug("Applying setting");
                    // Every checked row is passed, whatever the selection; with no checked rows an
                    // empty sequence is passed.
                    Network.SetProxyForCurrentNetwork(listViewProxy.Items.Cast<ProxyListViewItem>().Where(item => item.Checked).Select(item => item.Setting));
                    ShowBalloonTip();
                    // The schedule is created here whatever the auto-apply checkbox says.
                    ScheduleHelper.CreateSchedule();
                }
            }
            Log.Debug("Event handled");
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            Log.Debug("Form is closing");
            // Closing writes the whole list, including edits that were never saved with a button.
            SaveCurrentSettings();
        }

        private void notifyIcon_BalloonTipClosed(object sender, EventArgs e)
        {
            // Hiding the icon once the balloon closes keeps the tray icon visible only while a
            // balloon is shown.
            notifyIcon.Visible = false;
        }

        private void ShowBalloonTip()
        {
            notifyIcon.Visible = true;
            // The text is read back from Network after the change, giving for example "Proxy set
            // to " plus the system proxy address, or "Proxy disabled".
            notifyIcon.BalloonTipText = string.Format("Proxy {0}", Network.ProxyEnabled ? "set to " + Network.SystemProxy.Address : "disabled");
            // Fifteen seconds converts to 15000 milliseconds for the balloon timeout.
            notifyIcon.ShowBalloonTip((int)TimeSpan.FromSeconds(15).TotalMilliseconds);
        }

        private void SetProxyToCurrentSelection()
        {
            Log.Debug("Setting proxy to current selection");
            var item = listViewProxy.SelectedItems.Cast<ProxyListViewItem>().FirstOrDefault();
            if (item != null)
            {
                SetProxy(item);
            }
            else
            {
                Log.Debug("No item selected");
            }
        }

        private void SetProxy(ProxyListViewItem item)
        {
            Log.DebugFormat("Setting proxy to {0} {1} {2}", item.Setting.Address, item.Setting.Network, item.Setting.Bypass);
            Network.SetProxy(item.Setting);
            ShowBalloonTip();
        }

        private void SaveCurrentSettings()
        {
            Log.Debug("Saving current setting");
            // Rows are saved in their list order.
            var settings = listViewProxy.Items.Cast<ProxyListViewItem>().Select(item => item.Setting).ToList();

            Properties.Settings.Default.ProxySettings = XmlSerializer<List<ProxySetting>>.Serialize(settings);
            Properties.Settings.Default.Save();
            Log.Debug("setting saved");
        }

        private void listViewProxy_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // GetItemAt returns null when the double-click lands on empty space, which then does
            // nothing.
            var item = listViewProxy.GetItemAt(e.Location.X, e.Location.Y);
            if (item != null)
            {
                var proxyItem = item as ProxyListViewItem;
                if (proxyItem != null)
                {
                    // Double-click applies the row at once, without saving or touching the
                    // schedule.
                    SetProxy(proxyItem);
                }
            }
        }

        /// <summary>
        /// The logger is named after the declaring type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
