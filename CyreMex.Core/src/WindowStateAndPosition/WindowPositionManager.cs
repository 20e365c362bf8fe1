/*
 * Keeps a window's size, position, state, minimum size and zoom between runs, and scales a
 * window's content. The constructor that takes a Window hooks that window's ContentRendered and
 * Closing events. On first render it loads the stored info by the window type's name, fills unset
 * fields from the window, clamps the size to the virtual screen, moves the window into view and
 * applies the result. On closing it reads the window back, saves it and unhooks.
 * RecoverWindowPosition follows the same load, fill, clamp and apply path, but takes its defaults
 * from the app context. Every method reads and writes the shared _windowInfo, so Load must run
 * before the fill, clamp, extract and assign methods.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

using CyreMex.Core.Helpers;
using CyreMex.Core.Infrastructure;
using CyreMex.Core.WpfAppContext.ShellAppRunner;

namespace CyreMex.Core.WindowStateAndPosition
{
    /// <summary>
    /// Implements IWindowDataProvider itself by passing Load and Save on to the wrapped provider,
    /// which lets subclasses override them.
    /// </summary>
    public class WindowPositionManager : IWindowsPositionManager, IWindowDataProvider
    {
        /// <summary>
        /// The store that Load and Save delegate to.
        /// </summary>
        private readonly IWindowDataProvider _windowDataProvider;
        /// <summary>
        /// Replaced by Load; null in the Window path until the first ContentRendered.
        /// </summary>
        protected IWindowInfo _windowInfo;
        private readonly IAppContext _appContext;
        /// <summary>
        /// Set by Scale when a step would push the window past the work area; while it is set,
        /// Scale ignores positive deltas, and any delta of zero or less clears it.
        /// </summary>
        private bool _windowSizeLimitedByScreen;
        /// <summary>
        /// False until the first Scale call. That call only applies the transform and leaves the
        /// window's size alone.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Tracked only by the second constructor; set to null on closing.
        /// </summary>
        private Window _window;

        /// <summary>
        /// Used to recover window positions for views
        /// </summary>
        public WindowPositionManager(
            IWindowDataProvider windowDataProvider,
            IWindowInfo windowProperties,
            IAppContext appContext)
        {
            _windowDataProvider = windowDataProvider;
            _windowInfo = windowProperties;
            _appContext = appContext;
        }

        /// <summary>
        /// Used to handle positions and size of shell (main window & subshells)
        /// </summary>
        public WindowPositionManager(
            IWindowDataProvider windowDataProvider,
            Window window)
        {
            _windowDataProvider = windowDataProvider;
            _window = window;

            Attach();
        }
        public IWindowInfo WindowInfo => _windowInfo;

        /// <summary>
        /// True only while the FrameworkElement overload of Scale is resizing the main window.
        /// </summary>
        public bool Scaling { get; private set; }

        private void Attach()
        {
            _window.Closing += _window_Closing;
            _window.ContentRendered += _window_ContentRendered;
        }

        private void _window_ContentRendered(object sender, System.EventArgs e)
        {
            // Stored entries are keyed by the window's runtime type name, so a subclass of a
            // window gets its own entry.
            _windowInfo = Load(_window.GetType().Name);

            // Zero fields are filled from the window first, so that with nothing stored the window
            // keeps its own size and position. Size is clamped before the move, because
            // MoveIntoView uses the clamped width and height.
            SetDefaultValuesIfIsNull();
            SizeToFit();
            MoveIntoView();
            AssignPropertiesToWindow(_window);
        }

        private void _window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // ExtractWindowPropertiesFromWindow changes the loaded info in place and returns it,
            // so this assignment keeps the same object.
            _windowInfo = ExtractWindowPropertiesFromWindow(_window);
            Save(_windowInfo);

            // Unhooking and dropping the reference stops the handlers from running again, and the
            // manager stops holding the closed window.
            _window.Closing -= _window_Closing;
            _window.ContentRendered -= _window_ContentRendered;
            _window = null;
        }

        public virtual IWindowInfo Load(string windowName)
        {
            _windowInfo = _windowDataProvider.Load(windowName);
            return _windowInfo;
        }

        public virtual void Save(IWindowInfo windowInfo)
        {
            _windowDataProvider.Save(windowInfo);
        }

        public virtual void SetWindowPositionInsideParent(Window window)
        {
            WindowHelper.SetWindowPositionInsideParent(window);
        }

        /// <summary>
        /// The virtual screen covers all monitors together. For example, a stored width of 4000 on
        /// a 3840-wide virtual screen becomes 3840.
        /// </summary>
        public virtual void SizeToFit()
        {
            if (_windowInfo.WindowProperties.WindowHeight > SystemParameters.VirtualScreenHeight)
                _windowInfo.WindowProperties.WindowHeight = SystemParameters.VirtualScreenHeight;
            if (_windowInfo.WindowProperties.WindowWidth > SystemParameters.VirtualScreenWidth)
                _windowInfo.WindowProperties.WindowWidth = SystemParameters.VirtualScreenWidth;
        }

        /// <summary>
        /// A window counts as out of view once its centre passes the right or bottom edge, and it
        /// is then set flush with that edge. For example, virtual height 1080, top 900 and height
        /// 400 give 900 + 200 = 1100 &gt; 1080, so top becomes 680. Negative top or left values are
        /// then set to 0.
        /// </summary>
        public virtual void MoveIntoView()
        {
            if (_windowInfo.WindowProperties.WindowTop + _windowInfo.WindowProperties.WindowHeight / 2 > SystemParameters.VirtualScreenHeight)
                _windowInfo.WindowProperties.WindowTop = SystemParameters.VirtualScreenHeight - _windowInfo.WindowProperties.WindowHeight;
            if (_windowInfo.WindowProperties.WindowLeft + _windowInfo.WindowProperties.WindowWidth / 2 > SystemParameters.VirtualScreenWidth)
                _windowInfo.WindowProperties.WindowLeft = SystemParameters.VirtualScreenWidth - _windowInfo.WindowProperties.WindowWidth;

            if (_windowInfo.WindowProperties.WindowTop < 0)
                _windowInfo.WindowProperties.WindowTop = 0;
            if (_windowInfo.WindowProperties.WindowLeft < 0)
                _windowInfo.WindowProperties.WindowLeft = 0;
        }

        /// <summary>
        /// Writes into the current _windowInfo rather than a new object, so Load must have run. A
        /// minimized window is stored as Normal, so it does not reopen minimized.
        /// </summary>
        public virtual IWindowInfo ExtractWindowPropertiesFromWindow(Window window)
        {
            _windowInfo.WindowProperties.WindowTop = window.Top;
            _windowInfo.WindowProperties.WindowLeft = window.Left;
            _windowInfo.WindowProperties.WindowWidth = window.Width;
            _windowInfo.WindowProperties.WindowHeight = window.Height;
            _windowInfo.WindowProperties.WindowMinWidth = window.MinWidth;
            _windowInfo.WindowProperties.WindowMinHeight = window.MinHeight;

            if (window is IZoomable)
                _windowInfo.WindowProperties.Zoom = (window as IZoomable).Zoom;

            _windowInfo.WindowProperties.WindowState = window.WindowState != WindowState.Minimized
                    ? window.WindowState
                    : WindowState.Normal;

            return _windowInfo;
        }

        /// <summary>
        /// When the info is flagged IsDefault, the startup location is also set to CenterScreen.
        /// </summary>
        public virtual void AssignPropertiesToWindow(Window window)
        {
            if (window is IZoomable)
                (window as IZoomable).Zoom = _windowInfo.WindowProperties.Zoom;
            window.Top = _windowInfo.WindowProperties.WindowTop;
            window.Left = _windowInfo.WindowProperties.WindowLeft;
            window.WindowState = _windowInfo.WindowProperties.WindowState;
            window.Width = _windowInfo.WindowProperties.WindowWidth;
            window.Height = _windowInfo.WindowProperties.WindowHeight;
            window.MinWidth = _windowInfo.WindowProperties.WindowMinWidth;
            window.MinHeight = _windowInfo.WindowProperties.WindowMinHeight;
            if (_windowInfo.IsDefault)
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// A zero value counts as not set. Width and height come from the app context, and the
        /// minimum size is set to the same values, so the window cannot be made smaller than its
        /// default. Top and left are not filled here. A zero zoom becomes 100.
        /// </summary>
        public void SetDefaultValuesIfIsNull(IAppContext appContext)
        {
            if (_windowInfo.WindowProperties.WindowWidth == 0)
                _windowInfo.WindowProperties.WindowWidth = appContext.Width;
            if (_windowInfo.WindowProperties.WindowHeight == 0)
                _windowInfo.WindowProperties.WindowHeight = appContext.Height;
            if (_windowInfo.WindowProperties.WindowMinWidth == 0)
                _windowInfo.WindowProperties.WindowMinWidth = appContext.Width;
            if (_windowInfo.WindowProperties.WindowMinHeight == 0)
                _windowInfo.WindowProperties.WindowMinHeight = appContext.Height;
            if (_windowInfo.WindowProperties.Zoom == 0)
                _windowInfo.WindowProperties.Zoom = 100;
        }
        /// <summary>
        /// Same as the overload above, but takes values from the tracked window and also fills top
        /// and left. A stored top or left of exactly 0 is treated as not set and replaced by the
        /// window's current value.
        /// </summary>
        public void SetDefaultValuesIfIsNull()
        {
            if (_windowInfo.WindowProperties.WindowWidth == 0)
                _windowInfo.WindowProperties.WindowWidth = _window.Width;
            if (_windowInfo.WindowProperties.WindowHeight == 0)
                _windowInfo.WindowProperties.WindowHeight = _window.Height;
            if (_windowInfo.WindowProperties.WindowMinWidth == 0)
                _windowInfo.WindowProperties.WindowMinWidth = _window.Width;
            if (_windowInfo.WindowProperties.WindowMinHeight == 0)
                _windowInfo.WindowProperties.WindowMinHeight = _window.Height;
            if (_windowInfo.WindowProperties.WindowTop == 0)
                _windowInfo.WindowProperties.WindowTop = _window.Top;
            if (_windowInfo.WindowProperties.WindowLeft == 0)
                _windowInfo.WindowProperties.WindowLeft = _window.Left;
            if (_windowInfo.WindowProperties.Zoom == 0)
                _windowInfo.WindowProperties.Zoom = 100;
        }

        /// <summary>
        /// scaleInfo is passed by ref, so the caller's value changes even when the method returns
        /// early. Both axes move by the same delta and are clamped to [minScale, maxScale]. For
        /// example, 1.0 with a delta of 0.1 and a maximum of 1.5 gives 1.1.
        /// </summary>
        public void Scale(ref Point scaleInfo,
                 FrameworkElement root,
                  double delta,
                  double minScale,
                  double maxScale,
                 IAppContext appContext)
        {
            if (_windowSizeLimitedByScreen && delta > 0)
                return;
            _windowSizeLimitedByScreen = false;
            var oldPointInfo = scaleInfo;
            scaleInfo.X += delta;
            scaleInfo.Y += delta;
            if (scaleInfo.X > maxScale)
                scaleInfo.X = maxScale;
            if (scaleInfo.Y > maxScale)
                scaleInfo.Y = maxScale;

            if (scaleInfo.X < minScale)
                scaleInfo.X = minScale;
            if (scaleInfo.Y < minScale)
                scaleInfo.Y = minScale;

            // Predicts the window size by proportion. A width of 1000 at scale 1.0 becomes 1100 at
            // 1.1; with a work area 1080 wide, the old scale is restored and the limit flag is
            // set. The resize below still runs with the old scale.
            if (_initialized)
            {
                var nw = Application.Current.MainWindow.Width / oldPointInfo.X * scaleInfo.X;
                var nh = Application.Current.MainWindow.Height / oldPointInfo.Y * scaleInfo.Y;
                if (nw > SystemParameters.WorkArea.Width)
                {
                    scaleInfo = oldPointInfo;
                    _windowSizeLimitedByScreen = true;
                }
                if (nh > SystemParameters.WorkArea.Height)
                {
                    scaleInfo = oldPointInfo;
                    _windowSizeLimitedByScreen = true;
                }
            }

            // Reads the non-public ItemsHost property through reflection, so root must derive from
            // MultiSelector. The first Grid below that panel, searched depth-first, is the part
            // that gets scaled.
            var grid = GetChildOfType<Grid>(typeof(MultiSelector)
                          .InvokeMember("ItemsHost",
                          System.Reflection.BindingFlags.NonPublic
                          | System.Reflection.BindingFlags.Instance
                          | System.Reflection.BindingFlags.GetProperty,
                          null, root, null) as Panel);
            // When no Grid is found, the method stops before setting _initialized, and the next
            // call is still treated as the first.
            if (grid == null) return;
            // An existing ScaleTransform is reused. One is only created when the Grid has none or
            // has another kind of transform.
            var scaleTransform = grid.LayoutTransform as ScaleTransform;
            if (scaleTransform == null)
            {
                scaleTransform = new ScaleTransform(scaleInfo.X, scaleInfo.Y);
                grid.LayoutTransform = scaleTransform;
            }
            var dataGridControl = GetChildOfType<DataGrid>(grid);
            double datagridHeight = 0;
            // The data grid is shrunk to 75 while the window is sized to its content, and its
            // height is restored at the end, so the window is not sized around the grid's current
            // height.
            if (dataGridControl != null && _initialized)
            {
                datagridHeight = dataGridControl.Height;
                dataGridControl.Height = 75;
            }
            if (scaleTransform != null)
            {
                scaleTransform.ScaleX = scaleInfo.X;
                scaleTransform.ScaleY = scaleInfo.Y;
                // Passing null removes any running animation on the property. A running animation
                // would otherwise override the values just set.
                scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, null);
                scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, null);
            }

            if (!_initialized)
            {
                _initialized = true;
                return;
            }

            // The window is set to Normal and its minimums are cleared so it can shrink.
            // SizeToContent snaps it to the scaled content and is then set back to Manual so the
            // user can resize again. The new size becomes the minimum.
            Scaling = true;
            System.Windows.Application.Current.MainWindow.WindowState = WindowState.Normal;
            System.Windows.Application.Current.MainWindow.MinWidth = 0;
            System.Windows.Application.Current.MainWindow.MinHeight = 0;
            System.Windows.Application.Current.MainWindow.SizeToContent = SizeToContent.WidthAndHeight;
            System.Windows.Application.Current.MainWindow.SizeToContent = SizeToContent.Manual;
            System.Windows.Application.Current.MainWindow.MinWidth = System.Windows.Application.Current.MainWindow.Width;
            System.Windows.Application.Current.MainWindow.MinHeight = System.Windows.Application.Current.MainWindow.Height;
            // Pulls the window back when its right or bottom edge passes the work area. For
            // example, work width 1920, left 1000 and width 1100 move left to 820.
            if (System.Windows.Application.Current.MainWindow.Left + System.Windows.Application.Current.MainWindow.Width > SystemParameters.WorkArea.Width)
                System.Windows.Application.Current.MainWindow.Left = SystemParameters.WorkArea.Width - System.Windows.Application.Current.MainWindow.Width;
            if (System.Windows.Application.Current.MainWindow.Top + System.Windows.Application.Current.MainWindow.Height > SystemParameters.WorkArea.Height)
                System.Windows.Application.Current.MainWindow.Top = SystemParameters.WorkArea.Height - System.Windows.Application.Current.MainWindow.Height;
            Scaling = false;

            if (dataGridControl != null)
                dataGridControl.Height = datagridHeight;
        }

        /// <summary>
        /// Same steps as the overload above, but applied to the given window. It does not set
        /// Scaling. The scaled element is the first visual child of the window's first
        /// ContentPresenter.
        /// </summary>
        public void Scale(ref Point scaleInfo,
                         Window root,
                          double delta,
                          double minScale,
                          double maxScale)
        {
            if (_windowSizeLimitedByScreen && delta > 0)
                return;
            _windowSizeLimitedByScreen = false;
            var oldPointInfo = scaleInfo;
            scaleInfo.X += delta;
            scaleInfo.Y += delta;
            if (scaleInfo.X > maxScale)
                scaleInfo.X = maxScale;
            if (scaleInfo.Y > maxScale)
                scaleInfo.Y = maxScale;

            if (scaleInfo.X < minScale)
                scaleInfo.X = minScale;
            if (scaleInfo.Y < minScale)
                scaleInfo.Y = minScale;

            if (_initialized)
            {
                var nw = root.Width / oldPointInfo.X * scaleInfo.X;
                var nh = root.Height / oldPointInfo.Y * scaleInfo.Y;
                if (nw > SystemParameters.WorkArea.Width)
                {
                    scaleInfo = oldPointInfo;
                    _windowSizeLimitedByScreen = true;
                }
                if (nh > SystemParameters.WorkArea.Height)
                {
                    scaleInfo = oldPointInfo;
                    _windowSizeLimitedByScreen = true;
                }
            }
            var grid = VisualTreeHelper.GetChild(GetChildOfType<ContentPresenter>(root), 0) as FrameworkElement;
            if (grid == null) return;
            var scaleTransform = grid.LayoutTransform as ScaleTransform;

            if (scaleTransform == null)
            {
                scaleTransform = new ScaleTransform(scaleInfo.X, scaleInfo.Y);
                grid.LayoutTransform = scaleTransform;
            }
            var dataGridControl = GetChildOfType<DataGrid>(grid);
            double datagridHeight = 0;
            if (dataGridControl != null && _initialized)
            {
                datagridHeight = dataGridControl.Height;
                dataGridControl.Height = 75;
            }

            if (scaleTransform != null)
            {
                scaleTransform.ScaleX = scaleInfo.X;
                scaleTransform.ScaleY = scaleInfo.Y;
                scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, null);
                scaleTransform.BeginAnimation(ScaleTransform.ScaleYProperty, null);
            }

            if (!_initialized)
            {
                _initialized = true;
                return;
            }

            root.WindowState = WindowState.Normal;
            root.MinWidth = 0;
            root.MinHeight = 0;
            root.SizeToContent = SizeToContent.WidthAndHeight;
            root.SizeToContent = SizeToContent.Manual;
            root.MinWidth = root.Width;
            root.MinHeight = root.Height;
            if (root.Left + root.Width > SystemParameters.WorkArea.Width)
                root.Left = SystemParameters.WorkArea.Width - root.Width;
            if (root.Top + root.Height > SystemParameters.WorkArea.Height)
                root.Top = SystemParameters.WorkArea.Height - root.Height;
            if (dataGridControl != null)
                dataGridControl.Height = datagridHeight;
        }

        /// <summary>
        /// Depth-first search: each child is checked and then searched in full before its next
        /// sibling. Returns the first match, or null when there is none or depObj is null.
        /// </summary>
        public static T GetChildOfType<T>(DependencyObject depObj) where T : class
        {
            if (depObj == null) return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);

                var result = (child as T) ?? GetChildOfType<T>(child);
                if (result != null) return result;
            }
            return null;
        }

        /// <summary>
        /// Needs the constructor that takes an app context. The window's size, truncated to int
        /// (800.7 becomes 800), becomes the default size. The window must implement IShell.
        /// </summary>
        public void RecoverWindowPosition(Window window)
        {
            _appContext.Width = (int)window.Width;
            _appContext.Height = (int)window.Height;

            (window as IShell).AppContext = _appContext;

            // Stored info is only applied once the application has a main window.
            if (Application.Current.MainWindow != null)
            {
                Load(_appContext.GetWindowName);

                SetDefaultValuesIfIsNull(_appContext);
                SizeToFit();
                MoveIntoView();
                AssignPropertiesToWindow(window);
            }
        }
    }
}
