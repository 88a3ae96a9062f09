/*
 * Ribbon combo box data: ItemList holds the choices and SelectedItemText holds the current text,
 * both in the inherited property store. Assigning SelectedItemText runs
 * SelectedItemChangedCommand, except inside UpdateSelectedValue, which lets code set the text
 * without triggering the command. RibbonComboItemData is a simple Text and Tag pair stored the
 * same way.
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
    using System.Collections.ObjectModel;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Interactivity;
    using Ixtador.Framework;

    public class RibbonComboBoxData : RibbonItemData
    {
        public RibbonComboBoxData()
        {
            ItemList = new ObservableCollection<object>();
        }

        /// <summary>
        /// This is the operation that will be called when the selected
        /// item in the combo box changes.
        /// </summary>
        private DelegateCommand<object> m_SelectedItemChangedCommand;
        public DelegateCommand<object> SelectedItemChangedCommand
        {
            get { return m_SelectedItemChangedCommand; }
            set { m_SelectedItemChangedCommand = value; }
        }

        [PropertyStore("ItemList")]
        public ObservableCollection<object> ItemList
        {
            get { return GetFromStore(() => this.ItemList); }
            // Private setter: the list created in the constructor is the one callers add to.
            private set { SetToStore(() => this.ItemList, value); }
        }

        [PropertyStore("SelectedItemText")]
        public string SelectedItemText
        {
            get { return GetFromStore(() => this.SelectedItemText); }
            set
            {
                var isSet = SetToStore(() => this.SelectedItemText, value);
                // Passes the text read back from the store after SetToStore, not the raw argument.
                if (!m_internalUpdate && this.SelectedItemChangedCommand != null)
                    this.SelectedItemChangedCommand.Execute(this.SelectedItemText);
            }
        }

        /// <summary>
        /// True only for the duration of the assignment inside UpdateSelectedValue.
        /// </summary>
        private bool m_internalUpdate = false;
        public void UpdateSelectedValue(string value)
        {
            // The flag is raised before the assignment so the setter skips the command. It is then
            // cleared so that later changes run the command again.
            m_internalUpdate = true;
            this.SelectedItemText = value;
            m_internalUpdate = false;
        }
    }

    public class RibbonComboItemData : PropertyStoreViewModelBase
    {
        public RibbonComboItemData()
        {

        }

        [PropertyStore("Text")]
        public string Text { get { return GetFromStore(() => this.Text); } set { SetToStore(() => this.Text, value); } }

        [PropertyStore("Tag")]
        public object Tag { get { return GetFromStore(() => this.Tag); } set { SetToStore(() => this.Tag, value); } }
    }
}
