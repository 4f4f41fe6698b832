/*
 * Drives MainForm through its private controls and checks the list view, the registry proxy
 * values, the tray balloon, the stored list and the ProxyUpdate task. Buttons are pressed with
 * PerformClick. New and Edit open EditProxyForm and block until it closes, so the tests depend on
 * OnDialog arming a timer first. The dialog's message loop then pumps that timer, whose tick fills
 * the dialog and submits or cancels it. Only then does Click return to the assertions.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using NUnit.Framework;

namespace ProxySwitch.Tests
{
    [TestFixture]
    public class MainFormTests : Fixture
    {
        /// <summary>
        /// Created by Open in each test and closed by Fixture's TearDown.
        /// </summary>
        private MainForm form;

        private ListView List
        {
            get { return Field<ListView>(form, "listViewProxy"); }
        }

        /// <summary>
        /// The list is saved before the form is built, because the form's rows come from the saved
        /// list.
        /// </summary>
        private void Open(params ProxySetting[] settings)
        {
            Save(settings);
            form = new MainForm();
            form.Show();
        }

        private void Click(string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        private string[] Row(int index)
        {
            // Columns come out as address, network, bypass, the order the row assertions expect.
            return List.Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(subItem => subItem.Text).ToArray();
        }

        private void AssertBalloon(string text)
        {
            var notifyIcon = Field<NotifyIcon>(form, "notifyIcon");
            Assert.That(notifyIcon.Visible, Is.True);
            Assert.That(notifyIcon.BalloonTipText, Is.EqualTo(text));
            // Mono throws when a balloon is shown while another is still up, so it is dismissed
            // here as its close would.
            notifyIcon.Visible = false;
        }

        /// <summary>
        /// Runs the action on the edit dialog once the button that opens it has shown it.
        /// </summary>
        private static void OnDialog(Action<EditProxyForm> action)
        {
            // A Windows Forms timer ticks on the UI thread only while messages are pumped, here
            // inside the dialog's modal loop.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<EditProxyForm>().FirstOrDefault(form => form.Visible);
                if (dialog != null)
                {
                    // Disposed before the action runs, because an invalid submit leaves the dialog
                    // visible and a later tick would submit it again.
                    timer.Dispose();
                    action(dialog);
                }
            };
            timer.Start();
        }

        private static void Submit(EditProxyForm dialog, string address, string network, string bypass)
        {
            Field<TextBox>(dialog, "textBoxAddress").Text = address;
            Field<TextBox>(dialog, "textBoxNetwork").Text = network;
            Field<TextBox>(dialog, "textBoxBypass").Text = bypass;
            // PerformClick runs buttonOk_Click, so the dialog's own validation decides the
            // outcome.
            Field<Button>(dialog, "buttonOk").PerformClick();
        }

        [Test]
        public void NewAddsARowAndEditChangesItInPlace()
        {
            Open();
            // Must be armed before Click, because Click does not return until the dialog has
            // closed.
            OnDialog(dialog => Submit(dialog, "proxy.corp:8080", "10.0.0.0/8", "*.corp;10.*"));
            Click("buttonNew");
            Assert.That(Row(0), Is.EqualTo(new[] { "proxy.corp:8080", "10.0.0.0/8", "*.corp;10.*" }));

            string shown = null;
            // Edit works on the selected row; shown proves the dialog opened with that row's
            // address.
            List.Items[0].Selected = true;
            OnDialog(dialog =>
            {
                shown = Field<TextBox>(dialog, "textBoxAddress").Text;
                Submit(dialog, "proxy.corp:3128", "10.0.0.0/8", "*.corp");
            });
            Click("buttonEdit");
            Assert.That(shown, Is.EqualTo("proxy.corp:8080"));
            // Still one row, so Edit replaced the row instead of adding one.
            Assert.That(List.Items.Count, Is.EqualTo(1));
            Assert.That(Row(0), Is.EqualTo(new[] { "proxy.corp:3128", "10.0.0.0/8", "*.corp" }));
        }

        /// <summary>
        /// Empty network fails alone; with "*.corp" valid there is one reason. In the second case
        /// /33 exceeds IPv4's 32-bit prefix and "10.*.x" fails the bypass check, giving two
        /// reasons, network first, as buttonOk_Click adds them.
        /// </summary>
        [TestCase("", "*.corp", "'' is an invalid network.")]
        [TestCase("10.0.0.0/33", "*.corp;10.*.x", "'10.0.0.0/33' is an invalid network.", "'10.*.x' is an invalid network mask.")]
        public void AnInvalidFieldKeepsTheDialogOpenWithTheReason(string network, string bypass, params string[] reasons)
        {
            Open();
            bool stayedOpen = false;
            string shown = null;
            OnDialog(dialog =>
            {
                Submit(dialog, "proxy.corp:8080", network, bypass);
                // Read before Cancel: a None result while visible means OK did not close the
                // dialog.
                stayedOpen = dialog.Visible && dialog.DialogResult == DialogResult.None;
                shown = Field<Label>(dialog, "labelError").Text;
                Field<Button>(dialog, "buttonCancel").PerformClick();
            });
            Click("buttonNew");
            Assert.That(stayedOpen, Is.True);
            Assert.That(shown.Split(new[] { Environment.NewLine }, StringSplitOptions.None), Is.EqualTo(reasons));
            // A cancelled New adds no row.
            Assert.That(List.Items, Is.Empty);
        }

        [Test]
        public void DeleteRemovesTheFirstSelectedRow()
        {
            Open(Other, Current);
            List.Items[0].Selected = true;
            List.Items[1].Selected = true;
            // Rows 0 and 1 are both selected, yet only Other at row 0 goes, leaving Current.
            Click("buttonDelete");
            Assert.That(Row(0)[0], Is.EqualTo(Current.Address));
            Assert.That(List.Items.Count, Is.EqualTo(1));
        }

        [Test]
        public void ApplySetsTheSelectedRowAndSchedulesUpdatesOnlyWhenAutoApplyIsChecked()
        {
            Open(Current, Other);
            List.Items[1].Selected = true;
            Click("buttonApplyProxy");
            // The bypass "*.other" is stored with ";<local>" appended, and ProxyEnable is 1.
            AssertProxy(1, "proxy-b:3128", "*.other;<local>");
            AssertBalloon("Proxy set to proxy-b:3128");
            // Auto apply starts checked, since the schedule is enabled without touching the box.
            Assert.That(ScheduledTask.Enabled, Is.True);
            var task = XElement.Load(TaskFile);
            Assert.That((string)task.Element("Exec").Attribute("Path"), Is.EqualTo(typeof(MainForm).Assembly.Location));
            Assert.That((string)task.Element("Exec").Attribute("Arguments"), Is.EqualTo("/applyProxy"));
            // XAttribute writes TimeSpan as xs:duration, so "PT5S" is a 5-second logon delay,
            // "PT5M" a repeat every 5 minutes and "P1D" a repeat span of one day.
            Assert.That((string)task.Element("LogonTrigger").Attribute("Delay"), Is.EqualTo("PT5S"));
            Assert.That((string)task.Element("DailyTrigger").Attribute("Interval"), Is.EqualTo("PT5M"));
            Assert.That((string)task.Element("DailyTrigger").Attribute("Duration"), Is.EqualTo("P1D"));

            Field<CheckBox>(form, "checkBoxAutoApply").Checked = false;
            Click("buttonApplyProxy");
            AssertBalloon("Proxy set to proxy-b:3128");
            // Unchecked, Apply still sets the proxy but leaves the task in place, disabled.
            Assert.That(ScheduledTask.Enabled, Is.False);
        }

        [Test]
        public void DoubleClickAppliesTheRowUnderThePointer()
        {
            Open(Current, Other);
            var bounds = List.Items[1].Bounds;
            // OnMouseDoubleClick is protected, so it is invoked by reflection at a point 40 pixels
            // in and half-way down row 1, which MainForm must map back to that row.
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(List, new object[] { new MouseEventArgs(MouseButtons.Left, 2, bounds.X + 40, bounds.Y + bounds.Height / 2, 0) });
            AssertProxy(1, "proxy-b:3128", "*.other;<local>");
            AssertBalloon("Proxy set to proxy-b:3128");
        }

        [Test]
        public void SaveAndClosingStoreTheList()
        {
            Open(Current);
            // Added straight to the view, bypassing the dialog, to show that Save reads the view's
            // rows.
            List.Items.Add(new ProxyListViewItem(Other));
            Click("buttonSave");
            Assert.That(StoredAddresses(), Is.EqualTo(new[] { Current.Address, Other.Address }));

            List.Items.RemoveAt(0);
            // Closing the form also saves, without Save being clicked.
            form.Close();
            Assert.That(StoredAddresses(), Is.EqualTo(new[] { Other.Address }));
        }

        [Test]
        public void SaveAndApplyAppliesTheCheckedRowOfTheCurrentNetworkAndSchedulesUpdates()
        {
            var checkedCurrent = new ProxySetting("proxy-c:80", "0.0.0.0/0", "");
            Open(Current, Other, checkedCurrent);
            Assert.That(List.CheckBoxes, Is.True);
            List.Items[1].Checked = true;
            List.Items[2].Checked = true;
            Field<CheckBox>(form, "checkBoxAutoApply").Checked = false;
            Click("buttonSaveApply");
            AssertProxy(1, "proxy-c:80", ";<local>");
            AssertBalloon("Proxy set to proxy-c:80");
            // Enabled although auto apply was unchecked, so Save and Apply schedules updates
            // regardless of the box.
            Assert.That(ScheduledTask.Enabled, Is.True);
            // All three rows are stored, checked or not.
            Assert.That(StoredAddresses().Count(), Is.EqualTo(3));
        }
    }
}
