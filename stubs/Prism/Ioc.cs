/*
 * Stand-in for Prism (not served here): the container registry and provider that modules and the
 * application see, handing the work on to the Unity container.
 */
using Prism.Regions;
using Unity;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        void RegisterForNavigation<TView, TViewModel>();
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
    }

    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }

        public void Register<TFrom, TTo>() where TTo : TFrom => Instance.RegisterType<TFrom, TTo>();

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => Instance.RegisterSingleton<TFrom, TTo>();

        /// <summary>
        /// The view is registered under its type name, the name that RequestNavigate takes.
        /// </summary>
        public void RegisterForNavigation<TView, TViewModel>()
        {
            Instance.RegisterType(typeof(object), typeof(TView), typeof(TView).Name);
            RegionManager.ViewModelTypes[typeof(TView).Name] = typeof(TViewModel);
        }

        public T Resolve<T>() => Instance.Resolve<T>();
    }
}
