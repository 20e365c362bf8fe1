/*
 * Text shown in a dialog: a title and a message.
 */
namespace CyreMex.Core.WpfAppContext.ShellAppRunner
{
    public interface IDialogData
    {
        string Message { get; set; }
        string Title { get; set; }
    }
}
