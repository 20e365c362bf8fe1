/*
 * Flags that separately switch saving and restoring of a window's position on or off.
 */
namespace CyreMex.Core.WindowStateAndPosition
{
    public interface IWindowPositionPersistable
    {
        public bool CanPersist { get; set; }
        public bool CanRestore { get; set; }
    }
}
