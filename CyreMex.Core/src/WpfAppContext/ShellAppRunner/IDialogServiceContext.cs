/*
 * Describes a dialog to show: its text, its icon path and its kind, where the kind selects info,
 * warning or error.
 */
namespace CyreMex.Core.WpfAppContext.ShellAppRunner
{
    public interface IDialogServiceContext
    {
        string IconPath { get; set; }
        IDialogData DialogData { get; set; }
        DialogType DialogType { get; set; }
    }

    public enum DialogType
    {
        Info,
        Warning,
        Error
    }
}
