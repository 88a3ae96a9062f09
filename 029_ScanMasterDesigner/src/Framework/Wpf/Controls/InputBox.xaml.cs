/*
 * A dialog window that gathers validated string inputs and reports whether all of them can be
 * accepted. Callers add items through AddInputBoxDataItem before showing it, and each item's
 * PropertyChanged is relayed as a CanCommit change. Because the window is its own DataContext, the
 * XAML binds straight to the item collection and to CanCommit.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for InputBox.xaml
    /// </summary>
    public partial class InputBox : Window, INotifyPropertyChanged
    {
        public InputBox()
        {
            InitializeComponent();

            InputBoxDataItems = new ObservableCollection<InputBoxDataItem>();

            DataContext = this;
        }

        public ObservableCollection<InputBoxDataItem> InputBoxDataItems { get; private set; }
        /// <summary>
        /// With no items, All returns true, so an empty box can always be committed.
        /// </summary>
        public bool CanCommit => InputBoxDataItems.All(item => string.IsNullOrEmpty(item.Error));

        public InputBoxStringDataItem AddInputBoxDataItem(string labelName, string initialValue, Func<string, string> validationHandler)
        {
            InputBoxStringDataItem inputBoxStringDataItem = null;
            // ValidationHandler is set before Value in the initializer, so the initial value is
            // validated and its Error is filled in at once.
            inputBoxStringDataItem = new InputBoxStringDataItem() { LabelName = labelName, ValidationHandler = validationHandler, Value = initialValue };
            inputBoxStringDataItem.PropertyChanged += inputBoxStringDataItem_PropertyChanged;
            InputBoxDataItems.Add(inputBoxStringDataItem);
            return inputBoxStringDataItem;
        }

        void inputBoxStringDataItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("CanCommit"));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OK accepts the values: the box closes with a true dialog result.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
