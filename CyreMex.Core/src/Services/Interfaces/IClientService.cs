/*
 * A client that can be configured, started, stopped and restarted; what Configure takes depends
 * on the client.
 */
using System.Threading.Tasks;

namespace CyreMex.Services.Interfaces
{
    public interface IClientService
    {
        void Configure(params object[] pars);
        Task<bool> StartClientAsync();
        void StopService();
        void RestartService();
    }
}
