/*
 * Stores the agent settings through RegistryHelper, with one read and one write per setting, and
 * checks address text.
 */
using HsLocalAgent.Module.Helpers;
using System.Linq;

namespace HsLocalAgent.Module.Services
{
    public class RegistrySettingsService : ISettingsService
    {
        public void WriteIpAddres(string ip)
        {
            RegistryHelper.WriteIpAddress(ip);
        }

        public string ReadIpAddres()
        {
            return RegistryHelper.ReadIpAddress();
        }

        public bool ReadConnectAutomatically()
        {
            return RegistryHelper.ReadConnectAutomatically();
        }

        public void WriteConnectAutomatically(bool connectAutomatically)
        {
            RegistryHelper.WriteConnectAutomatically(connectAutomatically);
        }

        public bool ValidateIPAddres(string ipAddress)
        {
            // Null, empty and whitespace-only text is rejected before it is split.
            if (string.IsNullOrWhiteSpace(ipAddress))
            {
                return false;
            }

            var array = ipAddress.Split('.');

            if (array.Length != 4)
            {
                return false;
            }

            // Each part is parsed on its own; All stops at the first part that fails.
            return array.All(r => byte.TryParse(r, out _));
        }

        public void WriteConnectPropojkaClient(bool connectPropojkaClient)
        {
            RegistryHelper.WriteConnectPropojkaClient(connectPropojkaClient);
        }

        public bool ReadConnectPropojkaClient()
        {
            return RegistryHelper.ReadConnectPropojkaClient();
        }

        public bool ReadStartAgentAfterStartWindowsStart()
        {
            return RegistryHelper.ReadStartAgentAfterStartWindowsStart();
        }

        public void WriteStartAgentAfterStartWindowsStart(bool startAgentAfterStartWindowsStart)
        {
            RegistryHelper.WriteStartAgentAfterStartWindowsStart(startAgentAfterStartWindowsStart);
        }
    }
}
