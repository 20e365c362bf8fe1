/*
 * Loads a window's saved info by window name and saves it back.
 */
namespace CyreMex.Core.WindowStateAndPosition
{
    public interface IWindowDataProvider
    {
        IWindowInfo Load(string windowName);
        void Save(IWindowInfo windowInfo);
    }
}
