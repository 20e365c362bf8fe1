/*
 * Stand-in for Prism (not served here): modules and the catalog the application fills.
 */
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
        void OnInitialized(IContainerProvider containerProvider);
    }

    public interface IModuleCatalog
    {
        void AddModule<T>() where T : IModule;
    }

    public class ModuleCatalog : IModuleCatalog
    {
        public List<Type> ModuleTypes { get; } = new List<Type>();

        public void AddModule<T>() where T : IModule => ModuleTypes.Add(typeof(T));
    }
}
