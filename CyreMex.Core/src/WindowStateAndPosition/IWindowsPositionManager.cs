/*
 * Adds operations on a live window to loading and saving: reading a window into a window info,
 * applying stored values, keeping it in view, fitting it, placing child windows, filling defaults
 * from the app context, and scaling.
 */
using System.Windows;
using CyreMex.Core.WpfAppContext.ShellAppRunner;

namespace CyreMex.Core.WindowStateAndPosition
{
    public interface IWindowsPositionManager : IWindowDataProvider
    {
        public IWindowInfo WindowInfo { get; }
        void MoveIntoView();
        void SizeToFit();
        void SetWindowPositionInsideParent(Window window);
        IWindowInfo ExtractWindowPropertiesFromWindow(Window window);
        void AssignPropertiesToWindow(Window window);
        void SetDefaultValuesIfIsNull(IAppContext appContext);
        /// <summary>
        /// scaleInfo is passed by ref, so the caller's point is updated in place.
        /// </summary>
        void Scale(ref Point scaleInfo, FrameworkElement root, double delta, double minScale, double maxScale,
            IAppContext appContext);
        bool Scaling { get; }
        void RecoverWindowPosition(Window window);
    }
}
