/*
 * Stand-in for Prism (not served here): the application base. On start-up it builds the Unity
 * container, registers the services, creates and shows the shell, then initializes each module of
 * the catalog.
 */
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void ConfigureModuleCatalog(IModuleCatalog moduleCatalog);

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var unity = new UnityContainer();
            var container = new UnityContainerExtension(unity);
            Container = container;
            unity.RegisterInstance<IContainerProvider>(container);
            unity.RegisterSingleton<IEventAggregator, EventAggregator>();
            unity.RegisterSingleton<IRegionManager, RegionManager>();
            RegisterTypes(container);

            MainWindow = CreateShell();
            MainWindow.Show();

            var catalog = new ModuleCatalog();
            ConfigureModuleCatalog(catalog);
            foreach (var moduleType in catalog.ModuleTypes)
            {
                var module = (IModule)unity.Resolve(moduleType);
                module.RegisterTypes(container);
                module.OnInitialized(container);
            }
        }
    }
}
