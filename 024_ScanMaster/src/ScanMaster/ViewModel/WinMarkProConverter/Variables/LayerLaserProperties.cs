/*
 * Keeps one layer's shapes and commands in two lists that the constructor creates empty and the
 * add methods grow. Name is looked up on each get rather than stored, and ReplaceLastCommand
 * overwrites an existing command by position.
 */
using A;
using ScanMaster.Internal;

namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    public class LayerLaserProperties
    {
        private System.Collections.Generic.List<ICommand> commands;
        private System.Collections.Generic.List<IShape> shapes;

        public LayerLaserProperties()
        {
            this.commands = new System.Collections.Generic.List<ICommand>();
            this.shapes = new System.Collections.Generic.List<IShape>();
        }

        public string Name
        {
            get { return EncryptedStrings.Get(184255); }
        }

        /// <summary>
        /// Returns the live list, so changes made by callers are visible to the layer.
        /// </summary>
        public System.Collections.Generic.List<IShape> Shapes
        {
            get { return this.shapes; }
        }

        public void AddIShape(IShape iS)
        {
            this.shapes.Add(iS);
        }

        public void AddICommand(ICommand _iCommand)
        {
            this.commands.Add(_iCommand);
        }

        internal void ReplaceLastCommand(ICommand command)
        {
            // The index is Count minus a stored offset; if commands is empty or the result falls
            // outside the list, this throws ArgumentOutOfRangeException.
            this.commands[this.commands.Count - EncryptedNumbers.GetInt(38047)] = command;
        }
    }
}
