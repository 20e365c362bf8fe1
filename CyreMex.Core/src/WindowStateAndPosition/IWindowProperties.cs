/*
 * Values kept for a window: position, size, minimum size, WPF window state and a zoom factor, all
 * doubles except the state.
 */
using System.Windows;

namespace CyreMex.Core.WindowStateAndPosition
{
    public interface IWindowProperties
    {
        double WindowTop { get; set; }
        double WindowLeft { get; set; }
        double WindowHeight { get; set; }
        double WindowWidth { get; set; }
        double Zoom { get; set; }
        WindowState WindowState { get; set; }
        double WindowMinWidth { get; set; }
        double WindowMinHeight { get; set; }
    }
}
