using System;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// ScriptCommandEventArgs class.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScriptCommandEventArgs : EventArgs
    {
        private string command;
        private string[] args;

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <value>The command.</value>
        public string Command
        {
            get
            {
                return command;
            }
        }

        /// <summary>
        /// Gets the arguments of command.
        /// </summary>
        /// <value>The arguments.</value>
        public string[] Args
        {
            get
            {
                return args;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptCommandEventArgs"/> class.
        /// </summary>
        /// <param name="command">The command string.</param>
        /// <param name="args">The command argument data.</param>
        public ScriptCommandEventArgs(string command, string[] args)
        {
            this.command = command;
            this.args = args;
        }
    }
}
