/*
 * Stand-in for Prism (not served here): DelegateCommand, an ICommand over an action and a
 * can-execute function.
 */
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        // Nothing here changes whether a command can run, so the event is never raised.
        event EventHandler ICommand.CanExecuteChanged { add { } remove { } }

        public void Execute() => _executeMethod();

        void ICommand.Execute(object parameter) => Execute();

        bool ICommand.CanExecute(object parameter) => _canExecuteMethod();
    }
}
