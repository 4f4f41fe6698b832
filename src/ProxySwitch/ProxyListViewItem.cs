/*
 * A ListView row that shows one ProxySetting: its address in the first column and its network and
 * bypass list in sub-items 1 and 2. UpdateSetting rewrites those cells from a new setting, or
 * removes the row from its list when given null.
 */
using log4net;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;

namespace ProxySwitch
{
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    public class ProxyListViewItem : ListViewItem
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ProxySetting Setting
        {
            get;
            private set;
        }

        /// <summary>
        /// The item already starts with one sub-item holding Text, so AddRange puts Network at
        /// index 1 and Bypass at index 2, which are the indexes UpdateSetting writes to.
        /// </summary>
        public ProxyListViewItem(ProxySetting setting)
        {
            Log.Debug("Initializing");
            Setting = setting;
            Text = setting.Address;
            SubItems.AddRange(new string[] { setting.Network, setting.Bypass });
            Log.DebugFormat("Initialized with {0} {1} {2}", setting.Address, setting.Network, setting.Bypass);
        }

        public void UpdateSetting(ProxySetting setting)
        {
            Log.Debug("Updating setting");
            // A null setting detaches the row from its owning ListView, if it has one, and leaves
            // Setting at its previous value.
            if (setting == null)
            {
                Log.Debug("Setting == null; removing item");
                if (ListView != null)
                {
                    ListView.Items.Remove(this);
                }

                return;
            }

            Tag = setting;
            Setting = setting;
            Text = setting.Address;
            SubItems[1].Text = setting.Network;
            SubItems[2].Text = setting.Bypass;
            Log.DebugFormat("updated with {0} {1} {2}", setting.Address, setting.Network, setting.Bypass);
        }
    }
}
