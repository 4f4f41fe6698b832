using log4net;

using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;

using Win32;

using IPNetwork = System.Net.IPNetwork2;

namespace ProxySwitch
{
    /// <summary>
    /// Reads and sets the current user's system proxy through WinINet, and picks the setting whose
    /// network holds one of this machine's addresses.
    /// </summary>
    public abstract class Network
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static bool ProxyEnabled
        {
            get { return WinINet.ProxyEnabled; }
        }

        public static ProxySetting SystemProxy
        {
            get
            {
                string address, bypass;
                WinINet.GetCurrentProxy(out address, out bypass);
                return new ProxySetting(address, null, bypass);
            }
        }

        /// <summary>
        /// Local names always bypass the proxy. An empty address disables the proxy.
        /// </summary>
        public static void SetProxy(ProxySetting setting)
        {
            Log.DebugFormat("Setting system proxy to {0} {1}", setting.Address, setting.Bypass);
            WinINet.SetSystemProxy(setting.Address, setting.Bypass, true);
        }

        /// <summary>
        /// Applies the first setting whose network contains an IPv4 address of an interface that is
        /// up. Returns false, changing nothing, when none does.
        /// </summary>
        public static bool SetProxyForCurrentNetwork(IEnumerable<ProxySetting> settings)
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up)
                .SelectMany(networkInterface => networkInterface.GetIPProperties().UnicastAddresses)
                .Select(unicast => unicast.Address)
                .Where(address => address.AddressFamily == AddressFamily.InterNetwork)
                .ToList();
            Log.DebugFormat("Current addresses: {0}", string.Join(", ", addresses));

            foreach (var setting in settings)
            {
                IPNetwork network;
                if (IPNetwork.TryParse(setting.Network, out network) && addresses.Any(address => network.Contains(address)))
                {
                    Log.DebugFormat("Network {0} is current", setting.Network);
                    SetProxy(setting);
                    return true;
                }
            }

            Log.Debug("No setting for the current network");
            return false;
        }
    }
}
