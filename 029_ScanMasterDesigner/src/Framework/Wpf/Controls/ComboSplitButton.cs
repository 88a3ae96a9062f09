using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using WPF = System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    public sealed class ComboSplitButton : ComboBox, System.Windows.Markup.IComponentConnector
    {
        #region Private Variables

        bool m_bIsInitialized;

        bool m_bIsAction;

        #endregion

        #region public Variables
        public static readonly DependencyProperty ButtonContentTemplateProperty =
                DependencyProperty.Register("ButtonContentTemplate",
                                typeof(DataTemplate),
                                typeof(ComboSplitButton),
                                new UIPropertyMetadata(null));

        public static readonly DependencyProperty DefaultIndexProperty =
                DependencyProperty.Register("DefaultIndex",
                                typeof(int),
                                typeof(ComboSplitButton),
                                new FrameworkPropertyMetadata(default(int),
                                                               FrameworkPropertyMetadataOptions.AffectsArrange,
                                                               new PropertyChangedCallback(OnDefaultIndexPropertyChanged),
                                                               null,
                                                               false,
                                                               UpdateSourceTrigger.PropertyChanged));

        public static readonly DependencyProperty InsideClickCommandProperty =
                DependencyProperty.Register("InsideClickCommand",
                                typeof(ICommand),
                                typeof(ComboSplitButton),
                                new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandProperty =
                DependencyProperty.Register("Command",
                                typeof(ICommand),
                                typeof(ComboSplitButton),
                                new UIPropertyMetadata(null));

        public static readonly DependencyProperty HasMoreThanOneItemProperty =
                DependencyProperty.Register("HasMoreThanOneItem",
                                typeof(bool),
                                typeof(ComboSplitButton),
                                new UIPropertyMetadata(true));

        public static readonly DependencyProperty DropDownPlacementDirectionProperty =
                DependencyProperty.Register("DropDownPlacementDirection",
                                typeof(PlacementMode),
                                typeof(ComboSplitButton),
                                new UIPropertyMetadata(PlacementMode.Bottom));

        public static readonly DependencyProperty ArrowPlacementAndDirectionProperty =
                DependencyProperty.Register("ArrowPlacementAndDirection",
                                typeof(ComboSplitButtonLocationAndDirection),
                                typeof(ComboSplitButton),
                                new UIPropertyMetadata(ComboSplitButtonLocationAndDirection.LocationDownAndDirectionRight));

        public DataTemplate ButtonContentTemplate
        {
            get { return (DataTemplate)GetValue(ButtonContentTemplateProperty); }
            set { SetValue(ButtonContentTemplateProperty, value); }
        }

        public int DefaultIndex
        {
            get { return (int)GetValue(DefaultIndexProperty); }
            set { SetValue(DefaultIndexProperty, value); }
        }

        public ICommand InsideClickCommand
        {
            get { return (ICommand)GetValue(InsideClickCommandProperty); }
            set { SetValue(InsideClickCommandProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public bool HasMoreThanOneItem
        {
            get { return (bool)GetValue(HasMoreThanOneItemProperty); }
            set { SetValue(HasMoreThanOneItemProperty, value); }
        }

        public PlacementMode DropDownPlacementDirection
        {
            get { return (PlacementMode)GetValue(DropDownPlacementDirectionProperty); }
            set { SetValue(DropDownPlacementDirectionProperty, value); }
        }

        public ComboSplitButtonLocationAndDirection ArrowPlacementAndDirection
        {
            get { return (ComboSplitButtonLocationAndDirection)GetValue(ArrowPlacementAndDirectionProperty); }
            set { SetValue(ArrowPlacementAndDirectionProperty, value); }
        }
        #endregion

        #region Constructor

        public ComboSplitButton()
        {
            InitializeComponent();
            InsideClickCommand = new DelegateCommand(OnInsideClickCommand);
        }

        #endregion

        #region Private Functions


        private static void OnDefaultIndexPropertyChanged(DependencyObject sender,
                                                         DependencyPropertyChangedEventArgs e)
        {
            (sender as ComboSplitButton).OnDefaultIndexChanged();
        }

        private void OnDefaultIndexChanged()
        {
            m_bIsAction = true;

            this.SelectedIndex = DefaultIndex;

            MainButtonVM vm = this.DataContext as MainButtonVM;

            if (vm != null && this.Items != null)
            {
                if (DefaultIndex >= 0 &&
                    DefaultIndex < this.Items.Count)
                {
                    ButtonVM temp = this.Items[DefaultIndex] as ButtonVM;

                    if (temp != null)
                    {
                        vm.ToolTipTitle = temp.ToolTipTitle;
                        vm.ToolTipDescription = temp.ToolTipDescription;
                        vm.Caption = temp.Caption;
                        vm.ButtonAction = temp.ButtonAction;
                        vm.ImageUri = temp.ImageUri;
                    }

                    this.SelectedValue = null;
                }
            }
            m_bIsAction = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (!m_bIsAction)
            {
                m_bIsAction = true;

                if (this.SelectedIndex >= 0)
                {
                    ButtonVM selectedItem = this.SelectedItem as ButtonVM;

                    MainButtonVM vm = this.DataContext as MainButtonVM;

                    if (selectedItem != null)
                    {
                        if (vm != null)
                        {
                            vm.ToolTipTitle = selectedItem.ToolTipTitle;
                            vm.ToolTipDescription = selectedItem.ToolTipDescription;
                            vm.Caption = selectedItem.Caption;
                            vm.ButtonAction = selectedItem.ButtonAction;
                            vm.ImageUri = selectedItem.ImageUri;
                        }
                    }

                    base.OnSelectionChanged(e);
                    OnCommand();

                    this.SelectedValue = null;
                }

                m_bIsAction = false;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = false;
        }

        private void OnCommand()
        {
            if (Command != null)
            {
                Command.Execute(null);
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            HasMoreThanOneItem = (this.Items != null &&
                                  this.Items.Count > 1 ? true : false);

            OnDefaultIndexChanged();
        }


        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            if (m_bIsInitialized)
            {
                return;
            }
            m_bIsInitialized = true;
            Uri resourceLocator = new Uri("/IxtadorLibraryWpf;component/controls/comboboxes/comboboxes.xaml", UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this.m_bIsInitialized = true;
        }

        private void OnInsideClickCommand()
        {
            OnCommand();
        }
        #endregion
    }
}
