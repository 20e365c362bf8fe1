/*
 * Stand-in for Prism (not served here): regions and navigation. The RegionName attached property
 * makes a ContentControl the region of that name; RequestNavigate shows a registered view in it,
 * asking the view models on both sides as Prism's navigation interfaces describe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        void RequestNavigate(string regionName, string source);
    }

    /// <summary>
    /// In this stub NavigationContext carries nothing; Prism's carries the target URI, the
    /// navigation parameters and the navigation service.
    /// </summary>
    public class NavigationContext
    {
    }

    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);
        bool IsNavigationTarget(NavigationContext navigationContext);
        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IConfirmNavigationRequest : INavigationAware
    {
        void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback);
    }

    public class RegionManager : IRegionManager
    {
        /// <summary>
        /// View model type of each view registered for navigation, by the view's name.
        /// </summary>
        internal static readonly Dictionary<string, Type> ViewModelTypes = new Dictionary<string, Type>();

        private static readonly Dictionary<string, ContentControl> Regions = new Dictionary<string, ContentControl>();

        /// <summary>
        /// The views created in each region, kept for reuse.
        /// </summary>
        private readonly Dictionary<string, List<FrameworkElement>> _views = new Dictionary<string, List<FrameworkElement>>();

        private readonly IUnityContainer _container;

        public RegionManager(IUnityContainer container)
        {
            _container = container;
        }

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached("RegionName",
            typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ContentControl control && e.NewValue is string name)
                Regions[name] = control;
        }

        public void RequestNavigate(string regionName, string source)
        {
            var context = new NavigationContext();

            // Only the current view's data context is asked to confirm here, and below only data
            // contexts answer IsNavigationTarget and the navigated calls; Prism also calls these
            // interfaces on the view itself when it implements them.
            if ((Regions[regionName].Content as FrameworkElement)?.DataContext is IConfirmNavigationRequest confirm)
            {
                confirm.ConfirmNavigationRequest(context, canNavigate =>
                {
                    if (canNavigate)
                        Navigate(regionName, source, context);
                });
                return;
            }

            Navigate(regionName, source, context);
        }

        private void Navigate(string regionName, string source, NavigationContext context)
        {
            var region = Regions[regionName];
            var active = region.Content as FrameworkElement;
            if (!_views.TryGetValue(regionName, out var views))
                _views[regionName] = views = new List<FrameworkElement>();

            var view = views.FirstOrDefault(v => v.GetType().Name == source
                && (v.DataContext as INavigationAware)?.IsNavigationTarget(context) != false);
            if (view == null)
            {
                view = (FrameworkElement)_container.Resolve<object>(source);
                if (ViewModelTypes.TryGetValue(source, out var viewModelType))
                    view.DataContext = _container.Resolve(viewModelType);
                views.Add(view);
            }

            (active?.DataContext as INavigationAware)?.OnNavigatedFrom(context);
            region.Content = view;
            (view.DataContext as INavigationAware)?.OnNavigatedTo(context);
        }
    }
}
