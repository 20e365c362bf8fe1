/*
 * Starts a hosted app from its context, optionally with a waitForAnotherApp flag, and exposes its
 * dialog and text results.
 */
namespace CyreMex.Core.WpfAppContext.ShellAppRunner
{
    public interface IShellAppRunner
    {
        void RunApp(IAppContext context);
        void RunApp(IAppContext context, bool waitForAnotherApp);

        bool DialogResult { get; }
        string AppResult { get; }
    }
}
