/*
 * Edits the agent settings in memory and applies them only on OK. The constructor loads the stored
 * values into bindable properties. OK validates the address and writes all four values. It then
 * brings the scheduled start task in line with the chosen option, reconfigures and restarts the
 * client with the new address, and returns to the main view, which reads the address again. Cancel
 * returns without writing. The Task Scheduler library checks whether the task exists, but a batch
 * file run as administrator creates or removes it.
 */
using HsLocalAgent.Module.Helpers;
using HsLocalAgent.Module.Services;
using CyreMex.Core.Mvvm;
using CyreMex.Services.Interfaces;
using Microsoft.Win32.TaskScheduler;
using Prism.Commands;
using Prism.Regions;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using TaskService = Microsoft.Win32.TaskScheduler.TaskService;

namespace HsLocalAgent.Module.ViewModels
{
    public class SettingsViewModel : RegionViewModelBase
    {
        private readonly ISettingsService _settingsService;
        private readonly IClientService _clientService;

        public SettingsViewModel(IRegionManager regionManager, ISettingsService settingsService, IClientService clientService): base(regionManager)
        {
            _settingsService = settingsService;
            _clientService = clientService;
            IpAddr = _settingsService.ReadIpAddres();
            ConnectAutomatically = _settingsService.ReadConnectAutomatically();
            ConnectPropojkaClient = _settingsService.ReadConnectPropojkaClient();
            StartAgentAfterStartWindowsStart = _settingsService.ReadStartAgentAfterStartWindowsStart();
        }

        private bool _startAgentAfterStartWindowsStart;

        public bool StartAgentAfterStartWindowsStart
        {
            get { return _startAgentAfterStartWindowsStart; }
            set { SetProperty(ref _startAgentAfterStartWindowsStart, value); }
        }

        private string _ipAddr;

        public string IpAddr
        {
            get { return _ipAddr; }
            set { SetProperty(ref _ipAddr, value); }
        }

        private bool _connectAutomatically;

        public bool ConnectAutomatically
        {
            get { return _connectAutomatically; }
            set { SetProperty(ref _connectAutomatically, value); }
        }

        private bool _connectPropojkaClient;

        public bool ConnectPropojkaClient
        {
            get { return _connectPropojkaClient; }
            set { SetProperty(ref _connectPropojkaClient, value); }
        }

        private DelegateCommand _okCmd;
        public DelegateCommand OkCmd =>
            _okCmd ?? (_okCmd = new DelegateCommand(ExecuteOkCmd, CanExecuteOkCmd));

        private void ExecuteOkCmd()
        {
            // An invalid address stops here, before anything is written, and the user stays on
            // this view.
            if (!_settingsService.ValidateIPAddres(IpAddr))
            {
                MessageBox.Show("Ip adresa není zadána správně.");
                return;
            }

            _settingsService.WriteIpAddres(IpAddr);
            _settingsService.WriteConnectAutomatically(ConnectAutomatically);
            _settingsService.WriteConnectPropojkaClient(ConnectPropojkaClient);
            _settingsService.WriteStartAgentAfterStartWindowsStart(StartAgentAfterStartWindowsStart);

            ScheduleStartAgentAfterWindowsStart(StartAgentAfterStartWindowsStart);

            // Only the address is passed here, and then every client is restarted through
            // RestartService.
            _clientService.Configure(IpAddr);
            _clientService.RestartService();

            RegionManager.RequestNavigate("AgentContentRegion", nameof(Views.HsLocalAgentMainView));
        }

        private bool CanExecuteOkCmd()
        {
            return true;
        }

        private DelegateCommand _stornoCmd;
        public DelegateCommand StornoCmd =>
            _stornoCmd ?? (_stornoCmd = new DelegateCommand(ExecuteStornoCmd, CanExecuteStornoCmd));

        private void ExecuteStornoCmd()
        {
            // Leaves without writing, so edits made on this view are not saved.
            RegionManager.RequestNavigate("AgentContentRegion", nameof(Views.HsLocalAgentMainView));
        }

        private bool CanExecuteStornoCmd()
        {
            return true;
        }

        private DelegateCommand _openTaskSchedulerCmd;
        public DelegateCommand OpenTaskSchedulerCmd =>
            _openTaskSchedulerCmd ?? (_openTaskSchedulerCmd = new DelegateCommand(ExecuteOpenTaskSchedulerCmd, CanExecuteOpenTaskSchedulerCmd));

        void ExecuteOpenTaskSchedulerCmd()
        {
            using (TaskService ts = new TaskService())
            {
                // Opens the Windows Task Scheduler console; the TaskService is disposed right
                // after.
                ts.StartSystemTaskSchedulerManager();
            }
        }

        bool CanExecuteOpenTaskSchedulerCmd()
        {
            return true;
        }


        private DelegateCommand _openRDPCmd;
        public DelegateCommand OpenRDPCmd =>
            _openRDPCmd ?? (_openRDPCmd = new DelegateCommand(ExecuteOpenRDPCmd, CanExecuteOpenRDPCmd));

        void ExecuteOpenRDPCmd()
        {
            // Starts mstsc with no address; the main view does not track this process.
            Process.Start("mstsc");
        }

        bool CanExecuteOpenRDPCmd()
        {
            return true;
        }


        private void ScheduleStartAgentAfterWindowsStart(bool startAgentAfterStartWindowsStart)
        {
            // Compares the wanted state with the real one. Enabled and missing creates the task.
            // Disabled and present removes it. In the two matching cases nothing happens, so
            // pressing OK again does not create the task twice.
            var taskIsScheduled = CheckTaskIsScheduled(taskName);

            if (startAgentAfterStartWindowsStart)
            {
                if (!taskIsScheduled)
                {
                    ScheduleTask(taskName);
                }
            }
            else
            {
                if (taskIsScheduled)
                {
                    UnscheduleTask(taskName);
                }
            }
        }

        private void UnscheduleTask(string taskName)
        {
            // Paths are built from the program's folder; for example, C:\Agent gives
            // C:\Agent\SelveTecAgent.exe as the executable passed to the batch file.
            var cd = GetCurrentDirectory();
            var bat = $"{cd}\\ScheduleStartupTask.bat";
            var procPath = $"{cd}SelveTecAgent.exe";

            // Runs the batch file elevated with the executable path, the task name and a mode
            // argument; only the mode differs from ScheduleTask.
            DraveMex.Helpers.ProccessHeleper.ProcessHelper.RunBatchASAdmin(true, new string[] { bat, procPath, taskName, "d" });
        }

        private void ScheduleTask(string taskName)
        {
            var cd = GetCurrentDirectory();
            var bat = $"{cd}\\ScheduleStartupTask.bat";
            var procPath = $"{cd}SelveTecAgent.exe";

            // Same call as UnscheduleTask, with the other mode argument.
            DraveMex.Helpers.ProccessHeleper.ProcessHelper.RunBatchASAdmin(true, new string[] { bat, procPath, taskName, "c" });
        }

        private string GetCurrentDirectory()
        {
            // The program's folder, whatever the working directory a startup task or shortcut
            // gives; its trailing separator lets callers append file names directly.
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// One name shared by the check, create and remove steps, so all three address the same
        /// task.
        /// </summary>
        const string taskName = "StartAgent";


        private bool CheckTaskIsScheduled(string taskName)
        {
            using (TaskService ts = new TaskService())
            {
                // Matches a task whose trimmed name equals the given name exactly and
                // case-sensitively; the TaskService is disposed before returning in either case.
                if (ts.RootFolder.AllTasks.Any(t => t.Name.Trim() == taskName) == false)
                {
                    return false;
                }
            }

            return true;
        }

    }
}
