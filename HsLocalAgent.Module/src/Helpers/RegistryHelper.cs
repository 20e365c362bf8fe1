/*
 * The agent's settings in the registry, under HKEY_CURRENT_USER\SOFTWARE\SelveTec\HsLocalAgent.
 * The flags are stored as "true" or "false"; a missing value reads as "" or false.
 */
using DraveMex.Constants;
using DraveMex.Helpers.ParsingHelpers;
using Microsoft.Win32;

namespace HsLocalAgent.Module.Helpers
{
    /// <summary>
    /// Each call opens the key anew. Reads never create it; writes create it when it is missing.
    /// </summary>
    public static class RegistryHelper
    {
        /// <summary>
        /// Path under HKEY_CURRENT_USER, built from the shared registry root.
        /// </summary>
        private const string AgentKey = GlobalConstants.RegistryRoot + "\\HsLocalAgent";
        private const string IpAddressName = "IpAddress";
        private const string ConnectAutomaticallyName = "ConnectAutomatically";
        private const string ConnectPropojkaClientName = "ConnectPropojkaClient";
        private const string StartAgentAfterStartWindowsStartName = "StartAgentAfterStartWindowsStart";

        public static string ReadIpAddress() => Read(IpAddressName);

        public static void WriteIpAddress(string ip) => Write(IpAddressName, ip);

        /// <summary>
        /// Read through ParseAsBool, so "true" in any casing or "1" gives true, and any other text,
        /// a missing value included, gives false.
        /// </summary>
        public static bool ReadConnectAutomatically() => Read(ConnectAutomaticallyName).ParseAsBool();

        public static void WriteConnectAutomatically(bool value) => Write(ConnectAutomaticallyName, ToText(value));

        public static bool ReadConnectPropojkaClient() => Read(ConnectPropojkaClientName).ParseAsBool();

        public static void WriteConnectPropojkaClient(bool value) => Write(ConnectPropojkaClientName, ToText(value));

        public static bool ReadStartAgentAfterStartWindowsStart() => Read(StartAgentAfterStartWindowsStartName).ParseAsBool();

        public static void WriteStartAgentAfterStartWindowsStart(bool value) => Write(StartAgentAfterStartWindowsStartName, ToText(value));

        /// <summary>
        /// Flags are written as the text constants from GlobalConstants, never as registry numbers.
        /// </summary>
        private static string ToText(bool value) => value ? GlobalConstants.True : GlobalConstants.False;

        /// <summary>
        /// OpenSubKey opens the key read-only. A missing key gives null, and a value that is not a
        /// string gives null through "as string"; both come back as "".
        /// </summary>
        private static string Read(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(AgentKey))
            {
                return key?.GetValue(name) as string ?? string.Empty;
            }
        }

        /// <summary>
        /// CreateSubKey opens the key for writing and creates it if needed. Passing a string stores
        /// the value as REG_SZ.
        /// </summary>
        private static void Write(string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(AgentKey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
