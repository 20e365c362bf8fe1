/*
 * The module's registrations: its three views for navigation with their view models, and the
 * services they share. The client, the settings and the message stream are singletons, so both
 * view models work with the same ones.
 */
using CyreMex.Services.Interfaces;
using HsLocalAgent.Module.Services;
using HsLocalAgent.Module.ViewModels;
using HsLocalAgent.Module.Views;
using Prism.Ioc;

namespace HsLocalAgent.Module
{
    public partial class HsLocalAgentModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<ModuleShellView, ModuleShellViewViewModel>();
            containerRegistry.RegisterForNavigation<HsLocalAgentMainView, HsLocalAgentMainViewModel>();
            containerRegistry.RegisterForNavigation<SettingsView, SettingsViewModel>();

            containerRegistry.RegisterSingleton<IClientService, ClientServiceProvider>();
            containerRegistry.RegisterSingleton<ISettingsService, RegistrySettingsService>();
            containerRegistry.RegisterSingleton<IMessageService, MessageService>();
            containerRegistry.Register<IMessageConsumer, ObservableCollectionMessageConsumer>();
        }
    }
}
