/*
 * Static checks for user-entered proxy values: network masks or network notation, URIs, and
 * semicolon-separated bypass lists. IsValidBypassList splits the list and runs IsValidBypass on
 * each entry, collecting one message for each entry that fails. IPNetwork here is an alias for
 * IPNetwork2.
 */
using log4net;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;

using IPNetwork = System.Net.IPNetwork2;

namespace ProxySwitch
{
    public abstract class Validator
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static bool IsValidNetworkMask(string networkMask)
        {
            Log.DebugFormat("Checking if network mask {0} is valid", networkMask);
            IPAddress ipAddr;
            if (IPAddress.TryParse(networkMask, out ipAddr))
            {
                Log.Debug("Parsed network mask; checking validity");
                return IPNetwork.ValidNetmask(ipAddr);
            }

            IPNetwork ipNetwork;
            if (IPNetwork.TryParse(networkMask, out ipNetwork))
            {
                return true;
            }

            Log.DebugFormat("Network mask {0} invalid", networkMask);
            return false;
        }

        /// <summary>
        /// Because relative references are allowed, most plain host names and paths are accepted.
        /// </summary>
        public static bool IsValidUri(string uri)
        {
            Log.DebugFormat("Try to parse uri {0}", uri);
            Uri theUri;
            return Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out theUri);
        }

        /// <summary>
        /// errors is cleared first, so it holds only this call's messages. Empty entries from ";;"
        /// or a trailing ";" are dropped, which means an empty list is valid.
        /// </summary>
        public static bool IsValidBypassList(string bypassList, IList<string> errors)
        {
            errors.Clear();

            Log.Debug("Splitting patterns");
            var patterns = bypassList.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            Log.Debug("Processing patterns");
            string error;
            foreach (var pattern in patterns)
            {
                if (!IsValidBypass(pattern, out error))
                {
                    errors.Add(error);
                }
            }

            Log.DebugFormat("{0} Error", errors.Count);
            return errors.Count == 0;
        }

        public static bool IsValidBypass(string bypass, out string error)
        {
            Log.DebugFormat("Checking if {0} is valid", bypass);
            var filledUp = bypass;

            if (Regex.IsMatch(bypass, @"^\d{1,3}\.(\*|\d{1,3})", RegexOptions.Singleline))
            {
                Log.Debug("Pattern is IP");
                while (filledUp.Count(c => c == '.') < 3)
                {
                    filledUp += ".255";
                }
                var filledUpWithReplacedGlobs = filledUp.Replace("*", "255");

                // The logged value is taken before "*" is replaced, so it can still contain globs.
                Log.DebugFormat("Filled up to {0}", filledUp);
                Log.Debug("Try parse network mask");
                IPAddress address;
                if (!IPAddress.TryParse(filledUpWithReplacedGlobs, out address))
                {
                    error = string.Format("'{0}' is an invalid network mask.", bypass);
                    Log.ErrorFormat("Error parsing network mask {0}", error);
                    return false;
                }
            }
            else
            {
                Log.Debug("Guessing it's an uri");
                // Replace removes every "*." in the string, not only the leading one; for example,
                // "*.example.com" becomes "example.com" before the URI check.
                if (bypass.StartsWith("*."))
                {
                    filledUp = filledUp.Replace("*.", string.Empty);
                }

                Log.DebugFormat("Filled up to {0}", filledUp);
                Log.Debug("Trying to parse uri");
                Uri uri;
                if (!Uri.TryCreate(filledUp, UriKind.RelativeOrAbsolute, out uri))
                {
                    error = string.Format("'{0}' is an invalid uri.", bypass);
                    Log.ErrorFormat("Error parsing network mask {0}", error);
                    return false;
                }
            }

            Log.Debug("Network mask is valid");
            // On success error is null, so callers add a message only on failure.
            error = null;
            return true;
        }
    }
}
