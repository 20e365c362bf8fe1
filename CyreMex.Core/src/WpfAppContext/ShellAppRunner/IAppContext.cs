/*
 * Settings that a hosted module runs under: window title, icon and initial size, bin, server and
 * registry paths, the module and main region view types, an untyped module context,
 * escape-to-close behavior, and the position manager for its window.
 */
using System;
using CyreMex.Core.WindowStateAndPosition;

namespace CyreMex.Core.WpfAppContext.ShellAppRunner
{
    public interface IAppContext
    {
        Type GetMainModule();
        string WindowTitle { get; set; }
        string BinPath { get; set; }
        string ServerPath { get; set; }
        string OtherNcaNet { get; set; }
        string RegistryPath { get; set; }
        object ModuleContext { get; set; }
        string IconPath { get; set; }
        int Width { get; set; }
        int Height { get; set; }

        Type Module { get; set; }

        string MainModule { get; set; }
        Type MainRegionView { get; set; }

        string GetWindowName { get; }
        bool CloseOnEscape { get; }

        IWindowsPositionManager WindowsPositionManager { get; }
    }
}
