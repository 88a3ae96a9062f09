/*
 * Carries a script command name and its arguments to CommandReceived handlers, keeping a private
 * copy of the argument array.
 */
using System;

namespace ScanMaster.Extender
{
    public class ScriptCommandReceivedEventArgs : EventArgs
    {
        string command;
        string[] args;
        public string Command { get { return command; } } 
        public string[] Args { get { return args; } }
        public ScriptCommandReceivedEventArgs(string command, string[] args)
        {
            this.command = command;
            // A null args array throws here.
            this.args = new string[args.Length];
            args.CopyTo(this.args, 0);
        }
    }
}
