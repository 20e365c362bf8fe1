/*
 * The agent's stored settings, read and written one at a time, and the check of an address.
 */
namespace HsLocalAgent.Module.Services
{
    public interface ISettingsService
    {
        void WriteIpAddres(string ip);
        string ReadIpAddres();
        bool ReadConnectAutomatically();
        void WriteConnectAutomatically(bool connectAutomatically);
        bool ValidateIPAddres(string ipAddress);
        void WriteConnectPropojkaClient(bool connectPropojkaClient);
        bool ReadConnectPropojkaClient();
        bool ReadStartAgentAfterStartWindowsStart();
        void WriteStartAgentAfterStartWindowsStart(bool startAgentAfterStartWindowsStart);
    }
}
