/*
 * Saved record for one window: its name, its position values and a default flag.
 */
namespace CyreMex.Core.WindowStateAndPosition
{
    public interface IWindowInfo
    {
        IWindowProperties WindowProperties { get; set; }
        string WindowName { get; set; }
        bool IsDefault { get; set; }
    }

}
