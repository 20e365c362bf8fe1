/*
 * Tests the agent module's message flow and rules without a UI. MessageService publishes
 * MessageEvent through the stub EventAggregator, whose subscribers run on the publishing thread,
 * so every message has been seen by the time a call returns. The first class records published
 * texts and checks plain, updated and countdown messages. The second checks IP validation, the
 * connect button label of ClientStateHolder, and that the main view model's command does nothing
 * before any state message.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyreMex.Services.Interfaces;
using HsLocalAgent.Module.Infrastructure;
using HsLocalAgent.Module.Model;
using HsLocalAgent.Module.Services;
using HsLocalAgent.Module.ViewModels;
using Prism.Events;
using Xunit;
using ClientStateHolder = HsLocalAgent.Module.ViewModels.HsLocalAgentMainViewModel.ClientStateHolder;

namespace SelveTecAgent.Tests
{
    public class MessageServiceTests
    {
        /// <summary>
        /// Each test gets a new aggregator, so subscriptions never carry over between tests.
        /// </summary>
        private readonly EventAggregator _aggregator = new EventAggregator();
        private readonly MessageService _service;
        private readonly List<string> _published = new List<string>();

        public MessageServiceTests()
        {
            _service = new MessageService(_aggregator);
            _aggregator.GetEvent<MessageEvent>().Subscribe(m => _published.Add(m.Text));
        }

        [Fact]
        public void Consumer_AppendsNewMessagesAndReplacesUpdatedOnesInPlace()
        {
            // Joined as HsLocalAgentMainViewModel joins them.
            var messages = new ObservableCollection<IMessage>();
            // Init binds the consumer to the collection; subscribing ConsumeMessage then routes
            // every published message into it.
            var consumer = new ObservableCollectionMessageConsumer();
            consumer.Init(messages);
            _aggregator.GetEvent<MessageEvent>().Subscribe(consumer.ConsumeMessage);

            // PublishMessage returns the message object. After its Text changes, UpdateMessage
            // republishes it, and the consumer is expected to replace it in place: two items, with
            // the same object still first.
            var first = _service.PublishMessage("první", MessageType.Info, new object[] { "x" });
            _service.PublishMessage("druhá", MessageType.Warning);
            first.Text = "první znovu";
            _service.UpdateMessage(first);

            Assert.Equal(new[] { "první znovu", "druhá" }, messages.Select(m => m.Text));
            Assert.Same(first, messages[0]);
        }

        [Fact]
        public async Task CountDown_PublishesEachStepDownToZero()
        {
            // Pars is a token source, a start of 3, a step of 1 and two nulls. The text is
            // formatted with the current count, so 3 counting down by 1 publishes 3, 2, 1 and 0.
            // Pars[1] ends at 0.
            var message = await _service.PublishMessageAsync("Zbývá {0} s", MessageType.Info,
                new object[] { new CancellationTokenSource(), 3, 1, null, null });

            Assert.IsType<CountDownMessage>(message);
            Assert.Equal(new[] { "Zbývá 3 s", "Zbývá 2 s", "Zbývá 1 s", "Zbývá 0 s" }, _published);
            Assert.Equal(0, message.Pars[1]);
        }

        [Fact]
        public async Task CountDown_EndsEarlyOnCancel()
        {
            var source = new CancellationTokenSource();
            // Publishing is synchronous, so the cancel happens while "2" is being published,
            // before the next step; "1" is never published and the returned message still reads
            // "2".
            _aggregator.GetEvent<MessageEvent>().Subscribe(m => { if (m.Text == "2") source.Cancel(); });

            var message = await _service.PublishMessageAsync("{0}", MessageType.Info, new object[] { source, 3, 1, null, null });

            Assert.Equal("2", message.Text);
            Assert.Equal(new[] { "3", "2" }, _published);
        }

        [Fact]
        public async Task CountDown_WithoutTokenSourceGivesNull()
        {
            // The first element is an int, not a CancellationTokenSource, so no countdown starts:
            // the result is null and nothing is published.
            Assert.Null(await _service.PublishMessageAsync("{0}", MessageType.Info, new object[] { 3, 3, 1, null, null }));
            Assert.Empty(_published);
        }
    }

    public class AgentRulesTests
    {
        /// <summary>
        /// The cases expect four dotted parts, each 0 to 255: three parts fail, 256 is out of
        /// range, and empty input fails.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1", true)]
        [InlineData("127.0.1", false)]
        [InlineData("127.0.0.256", false)]
        [InlineData("", false)]
        public void ValidateIPAddres(string address, bool valid)
        {
            Assert.Equal(valid, new RegistrySettingsService().ValidateIPAddres(address));
        }

        /// <summary>
        /// The label is taken from Pars[1] after "StateChanged": Connecting and Connected share one
        /// label, Disconnecting and Disconnected another, and Broken a third.
        /// </summary>
        [Theory]
        [InlineData(ClientState.Connecting, "Přeruši_t...")]
        [InlineData(ClientState.Connected, "Přeruši_t...")]
        [InlineData(ClientState.Disconnecting, "Odpoji_t...")]
        [InlineData(ClientState.Disconnected, "Odpoji_t...")]
        [InlineData(ClientState.Broken, "Připoji_t...")]
        public void ClientStateHolder_LabelFollowsTheState(ClientState state, string label)
        {
            Assert.Equal(label, new ClientStateHolder("", MessageType.Info, new object[] { "StateChanged", state }).ConnectionStateText);
        }

        [Fact]
        public void ClientStateHolder_NoLabelWithoutState()
        {
            // Without a state element the label stays null.
            Assert.Null(new ClientStateHolder("", MessageType.Info, new object[] { "StateChanged" }).ConnectionStateText);
        }

        /// <summary>
        /// Fixed answers; the write methods ignore their input.
        /// </summary>
        private class StoredSettings : ISettingsService
        {
            public string ReadIpAddres() => "127.0.0.1";
            public bool ReadConnectAutomatically() => false;
            public bool ReadConnectPropojkaClient() => true;
            public bool ReadStartAgentAfterStartWindowsStart() => false;
            public bool ValidateIPAddres(string ipAddress) => true;
            public void WriteIpAddres(string ip) { }
            public void WriteConnectAutomatically(bool connectAutomatically) { }
            public void WriteConnectPropojkaClient(bool connectPropojkaClient) { }
            public void WriteStartAgentAfterStartWindowsStart(bool startAgentAfterStartWindowsStart) { }
        }

        /// <summary>
        /// Counts StopService calls, so the test can see whether the command stopped the client.
        /// </summary>
        private class CountingClient : IClientService
        {
            public int Stops;
            public void Configure(params object[] pars) { }
            public Task<bool> StartClientAsync() => Task.FromResult(true);
            public void StopService() => Stops++;
            public void RestartService() { }
        }

        [Fact]
        public void ChangeClientState_BeforeAnyStateMessageDoesNothing()
        {
            var aggregator = new EventAggregator();
            var client = new CountingClient();
            var viewModel = new HsLocalAgentMainViewModel(null, client, new StoredSettings(), new MessageService(aggregator),
                aggregator, new ObservableCollectionMessageConsumer());

            // In the Prism stub Execute runs the action without consulting the can-execute
            // function, so this tests the action's own guard: with no state message yet, the
            // client must not be stopped.
            viewModel.ChangeClientStateCmd.Execute();

            Assert.Equal(0, client.Stops);
        }
    }
}
