/*
 * DialogData carries a message and a title. DialogServiceContext bundles a DialogData with a
 * DialogType and an icon path.
 */
namespace CyreMex.Core.WpfAppContext.ShellAppRunner
{
    public class DialogData : IDialogData
    {
        public DialogData(string message, string title)
        {
            Message = message;
            Title = title;
        }

        public string Message { get; set; }

        public string Title { get; set; }
    }

    public class DialogServiceContext : IDialogServiceContext
    {
        /// <summary>
        /// Both constructors set the same fixed pack URI icon; this one leaves DialogData null and
        /// DialogType at its default value.
        /// </summary>
        public DialogServiceContext()
        {
            this.IconPath = "pack://application:,,,/NetShell;component/Resources/icons8-downloading-updates-40.png";
        }
        public DialogServiceContext(IDialogData dialogData, DialogType dialogType)
        {
            DialogData = dialogData;
            DialogType = dialogType;
            this.IconPath = "pack://application:,,,/NetShell;component/Resources/icons8-downloading-updates-40.png";
        }

        public string IconPath { get; set; }

        public IDialogData DialogData { get; set; }

        public DialogType DialogType { get; set; }
    }

}
