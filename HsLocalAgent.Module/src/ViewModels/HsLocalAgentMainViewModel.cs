/*
 * Drives the main agent screen. It starts or re-focuses the remote-desktop client for the stored
 * address and shows the connection client's messages and state. Construction reads the settings,
 * may open the session at once, configures the client, subscribes to message events and binds the
 * consumer to Messages. Messages come from background threads and are moved to the UI thread,
 * where they either update ClientState or only join the list. An invalid address sends the user to
 * settings, and a flag makes the return navigation finish the launch.
 */
using HsLocalAgent.Module.Infrastructure;
using HsLocalAgent.Module.Services;
using CyreMex.Core.Helpers;
using CyreMex.Core.Mvvm;
using CyreMex.Services.Interfaces;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace HsLocalAgent.Module.ViewModels
{
    public class HsLocalAgentMainViewModel : RegionViewModelBase
    {
        private readonly IClientService _clientService;
        private readonly ISettingsService _settingsService;
        private readonly IMessageService _messageService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMessageConsumer _consumer;
        private bool _returningFromSettings;
        private ClientStateHolder _clientState;

        public ObservableCollection<IMessage> Messages { get; set; }

        public HsLocalAgentMainViewModel(IRegionManager regionManager,
            IClientService clientService,
            ISettingsService settingsService,
            IMessageService messageService,
            IEventAggregator eventAggregator,
            IMessageConsumer consumer) : base(regionManager)
        {
            Messages = new ObservableCollection<IMessage>();
            _clientService = clientService;
            _settingsService = settingsService;
            _messageService = messageService;
            _eventAggregator = eventAggregator;
            _consumer = consumer;

            IpAddress = _settingsService.ReadIpAddres();

            // Runs before the client is configured or subscribed. With an invalid address it only
            // sets the return flag and navigates to the settings view.
            if (SettingsService.ReadConnectAutomatically())
            {
                RunRdpCmd.Execute();
            }

            _clientService.Configure(IpAddress, _messageService);

            _eventAggregator.GetEvent<MessageEvent>().Subscribe(OnIncommingMessage);

            consumer.Init(Messages);

            if (settingsService.ReadConnectPropojkaClient())
            {
                // Started on a pool thread, so construction does not wait for the client to
                // connect.
                Task.Factory.StartNew(StartClientService);
            }
            else
            {
                // With the client off, a Broken state in element 1 gives ConnectionStateText the
                // Broken-case text, so ChangeClientStateCmd will start the client.
                ClientState = new ClientStateHolder("Odpojeno...", MessageType.Info, new object[] { "", CyreMex.Services.Interfaces.ClientState.Broken });
            }
        }

        public ISettingsService SettingsService { get { return _settingsService; } }

        public string IpAddress { get; set; }

        public ClientStateHolder ClientState
        {
            get { return _clientState; }
            set { SetProperty(ref _clientState, value); }
        }

        private void OnIncommingMessage(IMessage message)
        {
            // Publishers may run on worker threads, such as the countdown task, and both Messages
            // and ClientState are bound to the UI. The work is therefore run on the dispatcher,
            // synchronously.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // A message counts as a state change when element 0 of its Pars reads
                // "StateChanged"; it is still added to the message list afterwards.
                if (message.Pars?.Length > 0 && message.Pars[0].ToString() == "StateChanged")
                {
                    HandleStateChanged(message);
                }

                _consumer.ConsumeMessage(message);
            });
        }

        private void HandleStateChanged(IMessage message)
        {
            ClientState = new ClientStateHolder(message.Text, message.MessageType, message.Pars);
        }

        private void StartClientService()
        {
            _clientService.StartClientAsync().GetAwaiter().GetResult();
        }

        private DelegateCommand _settingsCmd;
        public DelegateCommand SettingsCmd =>
            _settingsCmd ?? (_settingsCmd = new DelegateCommand(ExecuteSettingsCmd, CanExecuteSettingsCmd));

        private void ExecuteSettingsCmd()
        {
            RegionManager.RequestNavigate("AgentContentRegion", nameof(Views.SettingsView));
        }

        private bool CanExecuteSettingsCmd()
        {
            return true;
        }

        private DelegateCommand _runRdpCmd;
        public DelegateCommand RunRdpCmd =>
            _runRdpCmd ?? (_runRdpCmd = new DelegateCommand(ExecuteRunRdpCmd, CanExecuteRunRdpCmd));

        private void ExecuteRunRdpCmd()
        {
            if (_mstsc == null)
            {
                // On the first launch an already running mstsc process, if there is one, is
                // adopted, so it is re-focused instead of started again.
                _mstsc = Process.GetProcessesByName("mstsc").FirstOrDefault();
            }

            if (!_settingsService.ValidateIPAddres(IpAddress))
            {
                // The flag is set first, so when the settings view returns here, OnNavigatedTo
                // completes the launch.
                _returningFromSettings = true;
                RegionManager.RequestNavigate("AgentContentRegion", nameof(Views.SettingsView));
                return;
            }

            HandleRDPProcess();
        }

        private bool CanExecuteRunRdpCmd()
        {
            return true;
        }

        Process _mstsc;

        private DelegateCommand _changeClientStateCmd;
        public DelegateCommand ChangeClientStateCmd =>
            _changeClientStateCmd ?? (_changeClientStateCmd = new DelegateCommand(ExecuteChangeClientStateCmd, CanExecuteChangeClientStateCmd));

        private void ExecuteChangeClientStateCmd()
        {
            // The action follows the label chosen by ClientStateHolder. The Broken-case text
            // starts the client. The Connected/Connecting and Disconnected/Disconnecting texts
            // stop it. Any other value, or no state yet, does nothing.
            if (ClientState?.ConnectionStateText == "Připoji_t...")
            {
                Task.Factory.StartNew(StartClientService);
                return;
            }

            if (ClientState?.ConnectionStateText == "Přeruši_t..." || ClientState?.ConnectionStateText == "Odpoji_t...")
            {
                _clientService.StopService();
            }
        }

        private bool CanExecuteChangeClientStateCmd()
        {
            return true;
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Read again because the settings view may have saved a new address.
            IpAddress = _settingsService.ReadIpAddres();

            if (_returningFromSettings)
            {
                // Cleared before launching, so later navigations back to this view do not launch
                // again.
                _returningFromSettings = false;
                HandleRDPProcess();
            }
        }

        private void HandleRDPProcess()
        {
            // If the address is still invalid after settings, the user is told and sent back; the
            // return flag is already cleared at this point.
            if (!_settingsService.ValidateIPAddres(IpAddress))
            {
                MessageBox.Show("Ip adresa není zadána správně.");
                RegionManager.RequestNavigate("AgentContentRegion", nameof(Views.SettingsView));
                return;
            }

            if (_mstsc == null || _mstsc.HasExited)
            {
                _mstsc = Process.Start("mstsc", $"/v:{IpAddress}");
            }
            else
            {
                WindowHelper.BringProcessToFront(_mstsc);

            }
        }

        /// <summary>
        /// Snapshot of the client state for binding: the message text and type, plus a command
        /// label derived from the ClientState value in element 1 of pars.
        /// </summary>
        public class ClientStateHolder
        {
            public ClientStateHolder(string text, MessageType type, object[] pars)
            {
                this.ClientStateInfo = text;
                this.ClientStateType = type;

                // With fewer than two parameters ConnectionStateText stays null, which matches
                // none of ChangeClientStateCmd's cases.
                if (pars.Length < 2)
                {
                    return;
                }

                switch ((CyreMex.Services.Interfaces.ClientState)pars[1])
                {
                    case CyreMex.Services.Interfaces.ClientState.Disconnected:
                    case CyreMex.Services.Interfaces.ClientState.Disconnecting:
                        ConnectionStateText = "Odpoji_t...";
                        break;

                    case CyreMex.Services.Interfaces.ClientState.Connected:
                    case CyreMex.Services.Interfaces.ClientState.Connecting:
                        ConnectionStateText = "Přeruši_t...";
                        break;

                    case CyreMex.Services.Interfaces.ClientState.Broken:
                        ConnectionStateText = "Připoji_t...";
                        break;

                    default:
                        break;
                }
            }

            public string ClientStateInfo { get; set; }

            public MessageType ClientStateType { get; set; }

            public string ConnectionStateText { get; set; }
        }
    }
}
