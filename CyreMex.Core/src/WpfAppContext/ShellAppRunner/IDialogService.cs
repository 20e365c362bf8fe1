/*
 * Shows a dialog described by a context, or an info, warning or error dialog built from title and
 * message; each call returns a bool.
 */
namespace CyreMex.Core.WpfAppContext.ShellAppRunner
{
    public interface IDialogService
    {
        bool ShowDialog(IDialogServiceContext dialogServiceContext);
        bool ShowInfoDialog(IDialogData dialogData);
        bool ShowWarningDialog(IDialogData dialogData);
        bool ShowErrorDialog(IDialogData dialogData);
    }
}
