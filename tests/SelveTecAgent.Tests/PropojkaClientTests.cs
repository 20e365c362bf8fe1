using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using CyreMex.Services.Interfaces;
using HsLocalAgent.Module;
using HsLocalAgent.Module.Infrastructure;
using HsLocalAgent.Module.Services;
using Microsoft.AspNetCore.Builder;
using Prism.Events;
using Xunit;

namespace SelveTecAgent.Tests
{
    /// <summary>
    /// The client always talks to port 9001; the tests of one class run one at a time, so they share it.
    /// </summary>
    public class PropojkaClientTests : IAsyncLifetime
    {
        private readonly ConcurrentQueue<ClientState> _states = new ConcurrentQueue<ClientState>();
        private readonly HsLocalAgentModule.ClientServiceProvider _client = new HsLocalAgentModule.ClientServiceProvider();
        private WebApplication _hub;

        public Task InitializeAsync()
        {
            var aggregator = new EventAggregator();
            aggregator.GetEvent<MessageEvent>().Subscribe(m =>
            {
                // Only messages whose first element is "StateChanged" and that carry a state
                // count.
                if (m.Pars.Length > 1 && m.Pars[0].ToString() == "StateChanged")
                    _states.Enqueue((ClientState)m.Pars[1]);
            });
            _client.Configure("127.0.0.1", new MessageService(aggregator));
            return Task.CompletedTask;
        }

        public async Task DisposeAsync()
        {
            _client.StopService();
            if (_hub != null)
                await _hub.DisposeAsync();
        }

        private async Task StartHub()
        {
            // The hub listens where the client connects; the logging argument cuts the server
            // output down to warnings.
            _hub = PropojkaHubServer.Build(new[] { "--urls", "http://127.0.0.1:9001", "--Logging:LogLevel:Default=Warning" });
            await _hub.StartAsync();
        }

        private async Task WaitForLastState(ClientState state)
        {
            // State changes after a stop or a lost hub arrive asynchronously, so this polls up to
            // 100 times at 100 ms, about ten seconds, before asserting.
            for (var i = 0; i < 100 && _states.LastOrDefault() != state; i++)
                await Task.Delay(100);
            Assert.Equal(state, _states.LastOrDefault());
        }

        [Fact]
        public async Task StartConnectsAndStopEndsBroken()
        {
            await StartHub();

            Assert.True(await _client.StartClientAsync());
            // Both states are expected to be reported before StartClientAsync returns, so no
            // waiting is needed here.
            Assert.Equal(new[] { ClientState.Connecting, ClientState.Connected }, _states);

            _client.StopService();
            // A stop requested by the client is expected to end in Broken, while a hub that stops
            // ends in Disconnected (see 843).
            await WaitForLastState(ClientState.Broken);
        }

        [Fact]
        public async Task StartWithNoHubFailsBroken()
        {
            Assert.False(await _client.StartClientAsync());
            Assert.Equal(new[] { ClientState.Connecting, ClientState.Broken }, _states);
        }

        [Fact]
        public async Task StartWithNoAddressFailsBroken()
        {
            // The empty address replaces the one from InitializeAsync, so the start must fail
            // before any hub is involved.
            _client.Configure("");

            Assert.False(await _client.StartClientAsync());
            Assert.Equal(new[] { ClientState.Connecting, ClientState.Broken }, _states);
        }

        [Fact]
        public async Task LostHubGivesDisconnected()
        {
            await StartHub();
            Assert.True(await _client.StartClientAsync());

            await _hub.StopAsync();

            await WaitForLastState(ClientState.Disconnected);
        }
    }
}
