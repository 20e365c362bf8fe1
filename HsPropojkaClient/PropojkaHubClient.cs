/*
 * The agent's connection ("Propojka") to the SignalR hub of the server at the configured address.
 * Every change of state is published through the message service with the parameters
 * { "StateChanged", ClientState }, which the main view model turns into the shown state.
 */
using System;
using System.Threading.Tasks;
using CyreMex.Services.Interfaces;
using Microsoft.AspNetCore.SignalR.Client;

namespace HsPropojkaClient
{
    public class PropojkaHubClient : IClientService
    {
        public const int Port = 9001;
        public const string HubPath = "propojka";

        private HubConnection _connection;
        private IMessageService _messageService;
        private string _address;

        /// <summary>
        /// pars[0] is the server address; pars[1], when given, the message service to publish
        /// through. A connection made before is stopped; the next start connects to the new address.
        /// </summary>
        public void Configure(params object[] pars)
        {
            _address = (string)pars[0];
            if (pars.Length > 1)
            {
                _messageService = (IMessageService)pars[1];
            }

            if (_connection != null)
            {
                // Detached first, so the old connection's end is not published as the new state.
                _connection.Reconnecting -= OnReconnecting;
                _connection.Reconnected -= OnReconnected;
                _connection.Closed -= OnClosed;
                _connection.DisposeAsync().AsTask().GetAwaiter().GetResult();
                _connection = null;
            }
        }

        public async Task<bool> StartClientAsync()
        {
            PublishState($"Připojuji se k serveru {_address}...", MessageType.Info, ClientState.Connecting);
            try
            {
                // Made here, so an address that makes no URL (none stored yet) ends as Broken.
                _connection ??= CreateConnection();
                await _connection.StartAsync();
            }
            catch (Exception e)
            {
                PublishState(e.Message, MessageType.Error, ClientState.Broken);
                return false;
            }

            PublishState($"Připojeno k serveru {_address}.", MessageType.Info, ClientState.Connected);
            return true;
        }

        public void StopService()
        {
            PublishState("Odpojuji...", MessageType.Info, ClientState.Disconnecting);
            _connection?.StopAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Starts again without waiting for the connection, so a caller on the UI thread is not held.
        /// </summary>
        public void RestartService()
        {
            StopService();
            _ = StartClientAsync();
        }

        private HubConnection CreateConnection()
        {
            var connection = new HubConnectionBuilder()
                .WithUrl($"http://{_address}:{Port}/{HubPath}")
                .WithAutomaticReconnect()
                .Build();
            connection.Reconnecting += OnReconnecting;
            connection.Reconnected += OnReconnected;
            connection.Closed += OnClosed;
            return connection;
        }

        private Task OnReconnecting(Exception error)
        {
            PublishState("Spojení se serverem bylo přerušeno, obnovuji...", MessageType.Warning, ClientState.Disconnected);
            return Task.CompletedTask;
        }

        private Task OnReconnected(string connectionId)
        {
            PublishState($"Připojeno k serveru {_address}.", MessageType.Info, ClientState.Connected);
            return Task.CompletedTask;
        }

        private Task OnClosed(Exception error)
        {
            PublishState("Odpojeno...", MessageType.Info, ClientState.Broken);
            return Task.CompletedTask;
        }

        private void PublishState(string text, MessageType type, ClientState state)
        {
            _messageService?.PublishMessage(text, type, new object[] { "StateChanged", state });
        }
    }
}
