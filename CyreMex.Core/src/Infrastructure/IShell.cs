/*
 * Contract for the shell: it carries a replaceable app context and exposes a read-only window
 * position manager.
 */
using System;
using CyreMex.Core.WindowStateAndPosition;
using CyreMex.Core.WpfAppContext.ShellAppRunner;

namespace CyreMex.Core.Infrastructure
{
    public interface IShell
    {
        IAppContext AppContext { get; set; }
        IWindowsPositionManager WindowsPositionManager { get; }
    }
}
