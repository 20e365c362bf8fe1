/*
 * Attached property that, when set to true on a Window, creates a WindowPositionManager for it
 * with a RegistryWindowDataProvider of WindowInfo; setting it to false, or on anything other than
 * a Window, does nothing.
 */
using System.Windows;

namespace CyreMex.Core.WindowStateAndPosition.Behavior
{
    public class WindowPositionPersistorBehavior : DependencyObject
    {
        public static readonly DependencyProperty SaveProperty = DependencyProperty.RegisterAttached("Save", typeof(bool), typeof(WindowPositionPersistorBehavior),
            new FrameworkPropertyMetadata(OnSaveInvalidated));

        public static void SetSave(DependencyObject dependencyObject, bool enabled) => dependencyObject.SetValue(SaveProperty, enabled);

        private static void OnSaveInvalidated(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is Window win && (bool)e.NewValue)
            {
                // The new manager is not kept in any field here.
                new WindowPositionManager(new RegistryWindowDataProvider<WindowInfo>(), win);
            }
        }
    }
}
