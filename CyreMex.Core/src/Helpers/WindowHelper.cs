/*
 * Static helpers for the shell's main window and for other processes. They bring another process's
 * main window forward through user32 calls, place a window offset from the main window, hide the
 * main window and pass results to it through properties found by reflection, and close windows of
 * a given type. The sizing helpers find the content through WindowPositionManager.GetChildOfType
 * and briefly shrink the first DataGrid, so that its height does not inflate the measured size.
 * All members work through Application.Current; one overload reaches the UI thread through a
 * dispatcher.
 */
using CyreMex.Core.WindowStateAndPosition;
using CyreMex.Core.WpfAppContext.ShellAppRunner;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CyreMex.Core.Helpers
{
    public static class WindowHelper
    {
        /// <summary>
        /// Show command that restores a minimized window to its previous size and position.
        /// </summary>
        private const int SW_RESTORE = 9;

        [DllImport("User32.dll")]
        private static extern Boolean SetForegroundWindow(IntPtr handle);

        [DllImport("User32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        public static void BringProcessToFront(Process process)
        {
            var handle = process.MainWindowHandle;
            // A minimized window is restored first, because bringing it to the foreground alone
            // would leave it iconic.
            if (IsIconic(handle))
            {
                ShowWindow(handle, SW_RESTORE);
            }

            SetForegroundWindow(handle);
        }

        /// <summary>
        /// Offsets the window 50 units right and down from the main window's corner and keeps it
        /// topmost. For example, a main window at (100, 200) puts it at (150, 250). With no
        /// application, no window or no main window, it does nothing.
        /// </summary>
        public static void SetWindowPositionInsideParent(Window window)
        {
            if (Application.Current == null || window == null)
                return;

            var win = Application.Current.MainWindow;
            if (win != null)
            {
                window.Topmost = true;
                window.Top = win.Top + 50;
                window.Left = win.Left + 50;
            }
        }


        /// <summary>
        /// Hides the main window rather than closing it, so the window and its state stay alive.
        /// </summary>
        public static void Close()
        {
            if (Application.Current.MainWindow != null)
                Application.Current.MainWindow.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hides the main window, then hands it the dialog result and the text result. Any
        /// exception is logged as fatal and not rethrown, so callers get no sign of failure.
        /// </summary>
        public static void Close(bool dialogResult, String appResult)
        {
            try
            {
                if (Application.Current.MainWindow != null)
                    Application.Current.MainWindow.Visibility = Visibility.Hidden;

                SetDialogResult(dialogResult);
                SetAppResult(appResult);
            }
            catch (Exception e)
            {
                Log.Fatal(e);
            }
        }

        /// <summary>
        /// Looks up a DialogResultFromShell property on the main window's runtime type by
        /// reflection. If that type has no such property, the result is dropped without notice.
        /// </summary>
        public static void SetDialogResult(bool result)
        {
            if (Application.Current.MainWindow != null)
            {
                var propertyInfo = Application.Current.MainWindow.GetType().GetProperty("DialogResultFromShell");
                if (propertyInfo != null)
                    propertyInfo.SetValue(Application.Current.MainWindow, result);
            }
        }

        /// <summary>
        /// Uses the same reflection pattern for an AppResult property, whose setter must accept a
        /// string for SetValue to succeed.
        /// </summary>
        public static void SetAppResult(String result)
        {
            if (Application.Current.MainWindow != null)
            {
                var propertyInfo = Application.Current.MainWindow.GetType().GetProperty("AppResult");
                if (propertyInfo != null)
                    propertyInfo.SetValue(Application.Current.MainWindow, result);
            }
        }

        /// <summary>
        /// Same as the outer SetDialogResult, except that it expects Application.Current.MainWindow
        /// to be set.
        /// </summary>
        public static class SetDialogResultHelper
        {
            public static void SetDialogResult(bool result)
            {
                var propertyInfo = Application.Current.MainWindow.GetType().GetProperty("DialogResultFromShell");
                if (propertyInfo != null)
                {
                    propertyInfo.SetValue(Application.Current.MainWindow, result);
                }
            }
        }
        /// <summary>
        /// Logger named after WindowHelper; Close uses it to record caught exceptions.
        /// </summary>
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase
                .GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Closes every open window whose exact runtime type equals windowType. Subclasses do not
        /// match, and if nothing matches, nothing happens.
        /// </summary>
        public static void CloseDialog(Type windowType)
        {
            foreach (Window window in Application.Current.Windows)
                if (window.GetType() == windowType)
                    window.Close();
        }

        /// <summary>
        /// Sets the main window's minimum size to the size its content needs and skips maximized
        /// windows. The content is the first visual child of the first ContentPresenter found.
        /// </summary>
        public static void SizeToContentIfWindowIsSmaller(UserControl control)
        {
            var window = Application.Current.MainWindow;
            if (window.WindowState == WindowState.Maximized)
                return;

            var contentPresenter = WindowPositionManager.GetChildOfType<ContentPresenter>(window);
            // Needs a ContentPresenter with at least one visual child, so the window's template
            // must already be applied.
            var child = (FrameworkElement)VisualTreeHelper.GetChild(contentPresenter, 0);

            DataGrid dataGrid = null;
            var height = 0.0;
            if (child != null)
            {
                // Get correct datagrid height
                dataGrid = WindowPositionManager.GetChildOfType<DataGrid>(child);
                if (dataGrid != null)
                {
                    height = dataGrid.Height;
                    // The DataGrid is pinned to 75 units while measuring so that its rows do not
                    // raise the desired height. Its previous Height, which is NaN when sized
                    // automatically, is kept for restoring.
                    dataGrid.Height = 75;
                }
            }

            // Check window size
            window.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            // Measuring with infinite space gives the content's natural size. For example, a
            // desired 640 by 480 becomes the minimum, so the window cannot be shrunk below what
            // the content needs.
            var desidedWidth = window.DesiredSize.Width;
            var desidedheight = window.DesiredSize.Height;

            window.MinWidth = desidedWidth;
            window.MinHeight = desidedheight;
            // Measures again against the window's real size so that layout is no longer based on
            // infinite space.
            window.Measure(new Size(window.Width, window.Height));

            if (dataGrid != null && height != Double.NaN)
            {
                // Puts the DataGrid back to the height it had before measuring.
                dataGrid.Height = height;
            }
        }

        /// <summary>
        /// Does the same job by letting WPF fit the window to its content once. The work runs on a
        /// new thread that only marshals it back through dispatcher.Invoke, so the caller returns
        /// before the resize happens, and that thread blocks until the UI thread finishes.
        /// </summary>
        public static void SizeToContentIfWindowIsSmaller(System.Windows.Threading.Dispatcher dispatcher)
        {
            var startUpThread = new System.Threading.Thread(new System.Threading.ThreadStart(delegate
           {
               dispatcher.Invoke((Action)delegate
               {
                   // get the window dimensions
                   var window = Application.Current.MainWindow;

                   var contentPresenter = WindowPositionManager.GetChildOfType<ContentPresenter>(window);
                   var child = (FrameworkElement)VisualTreeHelper.GetChild(contentPresenter, 0);

                   DataGrid dataGrid = null;
                   var height = 0.0;
                   if (child != null)
                   {
                       // Get correct datagrid height
                       dataGrid = WindowPositionManager.GetChildOfType<DataGrid>(child);
                       if (dataGrid != null)
                       {
                           height = dataGrid.Height;
                           dataGrid.Height = 75;
                       }
                   }

                   // Check window size
                   var width = window.Width;
                   // The current size is saved so it can be restored below; the old minimums are
                   // replaced, not restored.
                   var windowHeight = window.Height;
                   var winMinWidth = window.MinWidth;
                   var winMinHeight = window.MinHeight;

                   // temporarily set minimum window dimensions to zero
                   window.MinWidth = 0;
                   // The minimums are cleared so that fitting can shrink the window below its old
                   // minimum as well as grow it.
                   window.MinHeight = 0;

                   // size the window to content using Manual sizing
                   window.SizeToContent = SizeToContent.WidthAndHeight;
                   // Setting WidthAndHeight and then Manual lets WPF fit the window to its content
                   // and then leaves the size free to change.
                   window.SizeToContent = SizeToContent.Manual;

                   // set the MinWidth and MinHeight to the current width and height of the window after sizing to content
                   window.MinWidth = window.Width;
                   // The fitted size becomes the floor; content that fits 500 by 300 means the
                   // window can never go below 500 by 300.
                   window.MinHeight = window.Height;

                   // restore the old window dimensions if these are larger than the the measured dimensions
                   if (width > window.Width)
                       window.Width = width;
                   if (windowHeight > window.Height)
                       window.Height = windowHeight;

                   if (dataGrid != null && height != Double.NaN)
                   {
                       dataGrid.Height = height;
                   }

               });
           }));

            // The thread is a foreground thread, so the process stays alive until its dispatcher
            // call returns.
            startUpThread.Start();
        }
    }
}
