using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using EC1000ScriptAssistant.Logging;

[assembly: InternalsVisibleTo("Tests")]

namespace EC1000ScriptAssistant
{
    internal static class ScriptAssistant
    {
        /// <summary>
        /// The designer starts the program with the port as its one argument. Closing the log
        /// window ends it.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            LogManager.OnClosed += (sender, e) => Environment.Exit(0);
            new SessionListener().Listen(int.Parse(args[0], CultureInfo.InvariantCulture));
        }
    }
}
