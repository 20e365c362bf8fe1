/*
 * Lets a view expose a zoom factor that can be read and set.
 */
namespace CyreMex.Core.WindowStateAndPosition
{
    public interface IZoomable
    {
        double Zoom { get; set; }
    }
}
