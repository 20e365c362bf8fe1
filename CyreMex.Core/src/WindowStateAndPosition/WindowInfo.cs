/*
 * Pairs a window name and default flag with properties, creating WindowProperties in the
 * constructor so loading can fill it.
 */
namespace CyreMex.Core.WindowStateAndPosition
{
    public class WindowInfo : IWindowInfo
    {
        public WindowInfo()
        {
            WindowProperties = new WindowProperties();
        }

        public string WindowName { get; set; }

        public bool IsDefault { get; set; }

        public IWindowProperties WindowProperties { get; set; }
    }
}
