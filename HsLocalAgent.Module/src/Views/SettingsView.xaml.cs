/*
 * Loads the settings view and gives it keyboard focus once loaded, in the same way as the main
 * view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HsLocalAgent.Module.Views
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
            Focusable = true;
            Loaded += (s, e) => Keyboard.Focus(this);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
         
        }
    }
}
