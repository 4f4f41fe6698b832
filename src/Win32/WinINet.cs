/*
 * Switches the current user's WinINet proxy by writing the Internet Settings registry values and
 * then calling InternetSetOption with the settings-changed option and then the refresh option, so
 * that WinINet clients take up the change. GetCurrentProxy and ProxyEnabled read the same key
 * back. Every member is static, and the abstract class cannot be instantiated.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using System.Reflection;
using log4net;

namespace Win32
{
    /// <summary>
    /// finally handling dynamic proxy change
    /// </summary>
    public abstract class WinINet
    {
        #region Api Constant
        /// <summary>
        /// option constants from Microsoft's Wininet.h
        /// </summary>
        private const int INTERNET_OPTION_SETTINGS_CHANGED = 39;
        /// <summary>
        /// Both option values are passed to InternetSetOption with no handle and no buffer.
        /// </summary>
        private const int INTERNET_OPTION_REFRESH = 37;
        #endregion

        #region Registry Constants
        /// <summary>
        /// The key is opened under HKEY_CURRENT_USER, so only the current user's settings are read
        /// or changed.
        /// </summary>
        private const string RegKey_SoftwareMicrosoftWindowsCurrentversionInternetSettings =
            "Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings";
        private const string RegValue_ProxyEnable = "ProxyEnable";
        private const string RegValue_ProxyServer = "ProxyServer";
        private const string RegValue_ProxyOverride = "ProxyOverride";
        /// <summary>
        /// This token is appended to the ProxyOverride list when local addresses are to bypass the
        /// proxy.
        /// </summary>
        private const string BypassLocalString = "<local>";
        #endregion

        #region APi Methods
        /// <summary>
        /// Microsoft's Wininet api method, see MSDN for more information
        /// </summary>
        [DllImport("wininet.dll")]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass")]
        private static extern bool InternetSetOption(
            IntPtr hInternet,
            int dwOption,
            IntPtr lpBuffer,
            int dwBufferLength);
        #endregion

        /// <summary>
        /// set the value in registry and activate it via ws
        /// </summary>
        public static bool SetSystemProxy(string proxy, string bypass, bool bypassLocal)
        {
            Log.Debug("Setting system proxy");

            using (var key = Registry.CurrentUser.OpenSubKey(RegKey_SoftwareMicrosoftWindowsCurrentversionInternetSettings, true))
            {
                Log.DebugFormat("opened registry key {0}", RegKey_SoftwareMicrosoftWindowsCurrentversionInternetSettings);
                
                // A null or empty proxy only clears ProxyEnable and leaves the ProxyServer and
                // ProxyOverride values as they were.
                if (string.IsNullOrEmpty(proxy))
                {
                    Log.Debug("disabling proxy");
                    key.SetValue(RegValue_ProxyEnable, 0);
                    Log.Debug("proxy disabled");
                }
                else
                {
                    Log.Debug("setting proxy");
                    key.SetValue(RegValue_ProxyEnable, 1);
                    key.SetValue(RegValue_ProxyServer, proxy);

                    // Contains is a substring test; for example bypass "*.corp" with bypassLocal
                    // true becomes "*.corp;<local>", and an empty bypass becomes ";<local>".
                    if (bypassLocal && !bypass.Contains(BypassLocalString))
                    {
                        bypass += ";" + BypassLocalString;
                    }

                    key.SetValue(RegValue_ProxyOverride, bypass);
                    Log.Debug("proxy set");
                }
            }
            Log.Debug("toggle proxy set and refresh");

            // Both calls run even if the first fails; the settings-changed option is sent before
            // the refresh.
            bool settingsChanged = InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SETTINGS_CHANGED, IntPtr.Zero, 0);
            bool refreshed = InternetSetOption(IntPtr.Zero, INTERNET_OPTION_REFRESH, IntPtr.Zero, 0);

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Proxy {0} set and {1} refreshed", settingsChanged ? "successfully" : "not",
                     refreshed ? "successfully" : "not");
            }

            // True only when both calls succeed; the registry writes stay in place when it returns
            // false.
            return settingsChanged && refreshed;
        }

        /// <summary>
        /// returns actual settings
        /// </summary>
        public static bool GetCurrentProxy(out string proxyAddress, out string bypass)
        {
            Log.Debug("Retrieving current system proxy");

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKey_SoftwareMicrosoftWindowsCurrentversionInternetSettings, true))
            {
                Log.DebugFormat("Opened registry key {0}", RegKey_SoftwareMicrosoftWindowsCurrentversionInternetSettings);

                // Convert.ToString turns a missing value (null) into an empty string, so absent
                // entries come back as "".
                proxyAddress = Convert.ToString(key.GetValue(RegValue_ProxyServer, null));
                bypass = Convert.ToString(key.GetValue(RegValue_ProxyOverride, null));
                // The result is the ProxyEnable flag alone: any nonzero value is true, and a
                // missing value defaults to 0 and gives false, whatever address was read.
                return Convert.ToBoolean(key.GetValue(RegValue_ProxyEnable, 0));
            }
        }

        public static bool ProxyEnabled
        {
            get
            {
                Log.Debug("check enabled system proxy");

                // Any failure, such as opening or reading the key, is logged and reported as a
                // disabled proxy.
                try
                {
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKey_SoftwareMicrosoftWindowsCurrentversionInternetSettings, true))
                    {
                        Log.DebugFormat("Opened registry key {0}", RegKey_SoftwareMicrosoftWindowsCurrentversionInternetSettings);

                        return Convert.ToBoolean(key.GetValue(RegValue_ProxyEnable, 0));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error checking enabled proxy", ex);
                }
                return false;
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
