/*
 * Code-behind of the module shell view; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace HsLocalAgent.Module.Views
{
    /// <summary>
    /// Interaction logic for ModuleShellView.xaml
    /// </summary>
    public partial class ModuleShellView : UserControl
    {
        public ModuleShellView()
        {
            InitializeComponent();
        }

    }
}
