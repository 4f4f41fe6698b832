/*
 * Dialog that edits one proxy's address, network and bypass list. The setting constructor copies
 * an existing setting into the three text boxes. OK runs all three Validator checks on the box
 * text and collects every failure instead of stopping at the first. On any failure the messages
 * go, one per line, into the red error label and the dialog stays open. Otherwise a new
 * ProxySetting built from the text is stored in Setting and DialogResult becomes OK. Cancel closes
 * the dialog through the DialogResult set on its button.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace ProxySwitch
{
    /// <summary>
    /// Edits one proxy setting. OK closes the dialog only when Validator accepts every field;
    /// otherwise the reasons are shown and the dialog stays open.
    /// </summary>
    public partial class EditProxyForm : Form
    {
        /// <summary>
        /// Stays null until OK passes validation, so callers read it only after an OK result.
        /// </summary>
        public ProxySetting Setting
        {
            get;
            private set;
        }

        public EditProxyForm()
        {
            Log.Debug("Initializing components");
            InitializeComponent();
            Log.Debug("Initialized");
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the text boxes exist before they are
        /// filled; a null setting throws when its Address is read.
        /// </summary>
        public EditProxyForm(ProxySetting setting) : this()
        {
            Log.DebugFormat("Editing {0} {1} {2}", setting.Address, setting.Network, setting.Bypass);
            textBoxAddress.Text = setting.Address;
            textBoxNetwork.Text = setting.Network;
            textBoxBypass.Text = setting.Bypass;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Log.Debug("Validating setting");
            var errors = new List<string>();
            if (!Validator.IsValidUri(textBoxAddress.Text))
            {
                errors.Add(string.Format("'{0}' is an invalid proxy address.", textBoxAddress.Text));
            }
            if (!Validator.IsValidNetworkMask(textBoxNetwork.Text))
            {
                errors.Add(string.Format("'{0}' is an invalid network.", textBoxNetwork.Text));
            }
            var bypassErrors = new List<string>();
            // Bypass messages come back through their own list, so several bad entries each add a
            // line after any address or network message.
            if (!Validator.IsValidBypassList(textBoxBypass.Text, bypassErrors))
            {
                errors.AddRange(bypassErrors);
            }

            if (errors.Count > 0)
            {
                Log.DebugFormat("{0} invalid fields", errors.Count);
                labelError.Text = string.Join(Environment.NewLine, errors);
                // Returning without setting DialogResult keeps a modal dialog open for correction.
                return;
            }

            // Setting is assigned before DialogResult, so it is already filled when ShowDialog
            // returns OK.
            Setting = new ProxySetting(textBoxAddress.Text, textBoxNetwork.Text, textBoxBypass.Text);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A static initializer, so Log is ready before either constructor's first Debug call.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
