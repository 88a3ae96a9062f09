/*
 * Ribbon item data for a check box. Content and IsChecked live in the inherited property store,
 * and setting IsChecked also runs an optional command so that owners can react to toggles.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System.Windows;
    using System.Windows.Controls;
    using DevComponents.DotNetBar;
    using System.Windows.Threading;
    using System.ComponentModel.DataAnnotations;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMaster.Data;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Interactivity;
    using Ixtador.Framework;

    public class RibbonCheckBoxData : RibbonItemData
    {
        public RibbonCheckBoxData()
        {

        }

        /// <summary>
        /// A plain field, not part of the store; while it is null, setting IsChecked runs nothing
        /// extra.
        /// </summary>
        private DelegateCommand<object> m_IsCheckedChangedCommand;

        public DelegateCommand<object> IsCheckedChangedCommand
        {
            get { return m_IsCheckedChangedCommand; }
            set { m_IsCheckedChangedCommand = value; }
        }

        [PropertyStore("Content")]
        public string Content
        {
            get { return GetFromStore(() => this.Content); }
            set { SetToStore(() => this.Content, value); }
        }

        [PropertyStore("IsChecked")]
        public bool IsChecked
        {
            get { return GetFromStore(() => this.IsChecked); }
            set
            {
                // The command runs after every assignment, whatever SetToStore returns, and
                // receives the value assigned, e.g. true when the box is checked.
                var isSet = SetToStore(() => this.IsChecked, value);
                if (this.IsCheckedChangedCommand != null)
                    this.IsCheckedChangedCommand.Execute(value);
            }
        }
    }
}
