/*
 * Describes the module a WPF shell hosts: its type, window size, title, paths and whether Escape
 * closes it, plus a window position manager. Two constructors build that manager from the registry
 * provider and a fresh WindowInfo, passing this context in. The third constructor takes a manager
 * from the caller. AppResult carries a single string result.
 */
using System;
using CyreMex.Core.WindowStateAndPosition;

namespace CyreMex.Core.WpfAppContext.ShellAppRunner
{
    public class AppContext : IAppContext
    {
        public AppContext(Type mainModule)
        {
            // Only the short type name is kept, without the namespace, and it serves as the window
            // name when no main region view is set.
            MainModule = mainModule.Name;
            Module = mainModule;
            Width = 850;
            Height = 600;
            CloseOnEscape = true;
            // In the two-type constructor, MainRegionView is assigned only after this runs, so the
            // manager receives a context whose view is still null.
            WindowsPositionManager = new WindowPositionManager(new RegistryWindowDataProvider<WindowInfo>(),
                                                               new WindowInfo(), this);
        }

        public AppContext(Type mainModule, Type mainRegionView)
            : this(mainModule)
        {
            CloseOnEscape = true;
            MainRegionView = mainRegionView;
        }

        /// <summary>
        /// Width and Height are not set here and stay 0 unless the caller assigns them.
        /// </summary>
        public AppContext(Type mainModule, IWindowsPositionManager windowsPositionManager)
        {
            MainModule = mainModule.Name;
            Module = mainModule;
            CloseOnEscape = true;
            WindowsPositionManager = windowsPositionManager;
        }

        public object ModuleContext { get; set; }

        public string IconPath { get; set; }

        public string WindowTitle { get; set; }

        public string BinPath { get; set; }

        public string ServerPath { get; set; }

        public string OtherNcaNet { get; set; }

        public string RegistryPath { get; set; }

        public Type Module { get; set; }

        public string MainModule { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public Type MainRegionView { get; set; }

        public virtual string GetWindowName => GetOrCreateWindowName();

        public IWindowsPositionManager WindowsPositionManager { get; }

        public bool CloseOnEscape { get; set; }

        private string GetOrCreateWindowName()
        {
            // A main region view's type name takes precedence over the module name.
            if (MainRegionView != null)
                return MainRegionView.Name;
            return MainModule;
        }

        public Type GetMainModule()
        {
            return Module;
        }
    }

    public class AppResult
    {
        public AppResult()
        {

        }
        public string Result { get; set; }
    }
}
