/*
 * Empty bindable view model for the module shell view.
 */
using Prism.Mvvm;

namespace HsLocalAgent.Module.ViewModels
{
    public class ModuleShellViewViewModel : BindableBase
    {
        public ModuleShellViewViewModel()
        {
        }
    }
}
