/*
 * Registers the module's start-up navigation and supplies a composite client service. When Prism
 * initializes the module, it fills two regions: the shell view goes into the content region and
 * the agent main view into the agent region. ClientServiceProvider passes every IClientService
 * call on to each client it holds, here a single PropojkaHubClient, and can also be enumerated to
 * reach those clients.
 */
using CyreMex.Core;
using HsLocalAgent.Module.Services;
using HsLocalAgent.Module.Views;
using HsPropojkaClient;
using CyreMex.Services.Interfaces;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace HsLocalAgent.Module
{
    public partial class HsLocalAgentModule : IModule
    {
        private readonly IRegionManager _regionManager;

        public HsLocalAgentModule(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            _regionManager.RequestNavigate(RegionNames.ContentRegion, nameof(ModuleShellView));
            _regionManager.RequestNavigate("AgentContentRegion", nameof(HsLocalAgentMainView));
        }

        public class ClientServiceProvider : IEnumerable<IClientService>, IClientService
        {
            /// <summary>
            /// Fixed at construction; Configure, RestartService, StopService and StartClientAsync
            /// go to these clients in list order.
            /// </summary>
            private readonly List<IClientService> _clientServices = new List<IClientService>()
            {
                new PropojkaHubClient()
            };

            public void Configure(params object[] pars)
            {
                _clientServices.ForEach(s => s.Configure(pars));
            }

            public void RestartService()
            {
                _clientServices.ForEach(s => s.RestartService());
            }

            public async Task<bool> StartClientAsync()
            {
                // Starts all clients at the same time and returns true only when every one of them
                // returned true; a single false makes the whole result false.
                return (await Task.WhenAll(_clientServices.Select(s => s.StartClientAsync()))).All(r => r == true);
            }

            public void StopService()
            {
                _clientServices.ForEach(s => s.StopService());
            }

            public IEnumerator<IClientService> GetEnumerator()
            {
                return _clientServices.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _clientServices.GetEnumerator();
            }
        }
    }

}
