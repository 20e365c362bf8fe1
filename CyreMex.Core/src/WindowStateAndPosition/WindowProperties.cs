/*
 * Plain property bag; the registry provider saves and loads each public property as one value,
 * converting doubles and WindowState back on load.
 */
using System.Windows;

namespace CyreMex.Core.WindowStateAndPosition
{
    public class WindowProperties : IWindowProperties
    {
        public double WindowTop { get; set; }

        public double WindowLeft { get; set; }

        public double WindowHeight { get; set; }

        public double WindowWidth { get; set; }

        public double WindowMinWidth { get; set; }

        public double WindowMinHeight { get; set; }

        public WindowState WindowState { get; set; }
        public double Zoom { get; set; }
    }
}
