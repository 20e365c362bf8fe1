/*
 * The agent's start: shows the shell and loads the HsLocalAgent module, which fills its regions.
 */
using System.Windows;
using HsLocalAgent.Module;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;

namespace SelveTecAgent
{
    public partial class App : PrismApplication
    {
        protected override Window CreateShell()
        {
            return Container.Resolve<Shell>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            moduleCatalog.AddModule<HsLocalAgentModule>();
        }
    }
}
