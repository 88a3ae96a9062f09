namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    /// <summary>
    /// An item the user placed on the ribbon's quick access toolbar, as the ribbon manager reads
    /// the toolbar and the project type preferences keep it.
    /// </summary>
    public class RibbonQatItem
    {
        public RibbonQatItem()
        {
        }

        /// <summary>
        /// The command name of the ribbon item the toolbar entry stands for.
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// A copy of the entry, as the 2D project type's preferences keep the items they load.
        /// </summary>
        public RibbonQatItem Clone()
        {
            return new RibbonQatItem { CommandName = this.CommandName };
        }
    }
}
