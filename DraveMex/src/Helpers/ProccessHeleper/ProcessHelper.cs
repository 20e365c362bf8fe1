/*
 * Runs a batch file elevated (the runas verb asks Windows for administrator rights). Windows only.
 */
using System.Diagnostics;
using System.Linq;

namespace DraveMex.Helpers.ProccessHeleper
{
    public static class ProcessHelper
    {
        /// <summary>
        /// args[0] is the batch file; the other elements are passed to it as quoted arguments.
        /// </summary>
        public static void RunBatchASAdmin(bool waitForExit, string[] args)
        {
            var startInfo = new ProcessStartInfo(args[0])
            {
                Arguments = string.Join(" ", args.Skip(1).Select(a => "\"" + a + "\"")),
                UseShellExecute = true,
                Verb = "runas",
                WindowStyle = ProcessWindowStyle.Hidden
            };

            using (var process = Process.Start(startInfo))
            {
                if (waitForExit)
                    process?.WaitForExit();
            }
        }
    }
}
