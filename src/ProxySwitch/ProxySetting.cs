/*
 * Holds one proxy rule: the proxy address, the network it applies to, and its bypass list. The
 * public parameterless constructor and public get/set properties let XmlSerializer write and read
 * each value as a child element, which is how the list is kept in the application settings.
 */
using log4net;

using System;
using System.Reflection;
using System.Xml.Serialization;

namespace ProxySwitch
{
    [Serializable]
    public class ProxySetting
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        [XmlElement]
        public string Network
        {
            get;
            set;
        }

        [XmlElement]
        public string Bypass
        {
            get;
            set;
        }

        [XmlElement]
        public string Address
        {
            get;
            set;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public ProxySetting()
        {
        }

        /// <summary>
        /// The values are stored exactly as given, without validation.
        /// </summary>
        public ProxySetting(string address, string network, string bypass)
        {
            Log.DebugFormat("Initializing with {0} {1} {2}", address, network, bypass);
            Address = address;
            Network = network;
            Bypass = bypass;
            Log.Debug("Initialized");
        }
    }
}
