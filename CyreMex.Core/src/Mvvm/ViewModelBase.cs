/*
 * Abstract base that gives view models Prism property-change notification and an empty,
 * overridable Destroy hook.
 */
using Prism.Mvvm;
using Prism.Navigation;

namespace CyreMex.Core.Mvvm
{
    public abstract class ViewModelBase : BindableBase, IDestructible
    {
        protected ViewModelBase()
        {
        }

        public virtual void Destroy()
        {}
    }
}
