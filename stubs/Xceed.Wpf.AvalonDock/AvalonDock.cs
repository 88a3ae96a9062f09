// Stand-in for Xceed.Wpf.AvalonDock (docking windows; not served by NuGet here): only the members
// that 024_ScanMaster and 029_ScanMasterDesigner call. The dock manager is a dock panel that shows
// the items of its DocumentsSource as tabs that fill it and the items of its AnchorablesSource as
// tabs at its right, each tab's view chosen by LayoutItemTemplateSelector and its tab styled by
// LayoutItemContainerStyleSelector; nothing floats or is dragged. The layout serializer writes the
// manager's panes (kind, ContentId, title, selection) as XML and reads them back: the panes it
// names come first, in its order, with its selection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Xceed.Wpf.AvalonDock.Controls;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>The control that holds the docked panes.</summary>
    public class DockingManager : DockPanel
    {
        public static readonly DependencyProperty DocumentsSourceProperty = DependencyProperty.Register(
            "DocumentsSource", typeof(IEnumerable), typeof(DockingManager), new FrameworkPropertyMetadata(null, OnSourceChanged));

        public static readonly DependencyProperty AnchorablesSourceProperty = DependencyProperty.Register(
            "AnchorablesSource", typeof(IEnumerable), typeof(DockingManager), new FrameworkPropertyMetadata(null, OnSourceChanged));

        public static readonly DependencyProperty ActiveContentProperty = DependencyProperty.Register(
            "ActiveContent", typeof(object), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActiveContentChanged));

        public static readonly DependencyProperty LayoutItemTemplateSelectorProperty = DependencyProperty.Register(
            "LayoutItemTemplateSelector", typeof(DataTemplateSelector), typeof(DockingManager), new FrameworkPropertyMetadata(null, OnItemSettingChanged));

        public static readonly DependencyProperty LayoutItemContainerStyleSelectorProperty = DependencyProperty.Register(
            "LayoutItemContainerStyleSelector", typeof(StyleSelector), typeof(DockingManager), new FrameworkPropertyMetadata(null, OnItemSettingChanged));

        public static readonly DependencyProperty DocumentHeaderTemplateProperty = DependencyProperty.Register(
            "DocumentHeaderTemplate", typeof(DataTemplate), typeof(DockingManager), new FrameworkPropertyMetadata(null, OnItemSettingChanged));

        private readonly TabControl anchorablePane = new TabControl { Width = 250 };
        private readonly TabControl documentPane = new TabControl();
        private bool updating;

        public DockingManager()
        {
            SetDock(anchorablePane, Dock.Right);
            Children.Add(anchorablePane);
            Children.Add(documentPane);
            anchorablePane.SelectionChanged += OnPaneSelectionChanged;
            documentPane.SelectionChanged += OnPaneSelectionChanged;
        }

        /// <summary>The panes, tool windows and documents, in layout order.</summary>
        internal List<LayoutContent> Contents { get; } = new List<LayoutContent>();

        public IEnumerable DocumentsSource
        {
            get { return (IEnumerable)GetValue(DocumentsSourceProperty); }
            set { SetValue(DocumentsSourceProperty, value); }
        }

        public IEnumerable AnchorablesSource
        {
            get { return (IEnumerable)GetValue(AnchorablesSourceProperty); }
            set { SetValue(AnchorablesSourceProperty, value); }
        }

        /// <summary>The document shown: choosing a document's tab sets it, setting it shows its tab.</summary>
        public object ActiveContent
        {
            get { return GetValue(ActiveContentProperty); }
            set { SetValue(ActiveContentProperty, value); }
        }

        public DataTemplateSelector LayoutItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(LayoutItemTemplateSelectorProperty); }
            set { SetValue(LayoutItemTemplateSelectorProperty, value); }
        }

        public StyleSelector LayoutItemContainerStyleSelector
        {
            get { return (StyleSelector)GetValue(LayoutItemContainerStyleSelectorProperty); }
            set { SetValue(LayoutItemContainerStyleSelectorProperty, value); }
        }

        /// <summary>The template of a document's tab header; its data is the document's pane.</summary>
        public DataTemplate DocumentHeaderTemplate
        {
            get { return (DataTemplate)GetValue(DocumentHeaderTemplateProperty); }
            set { SetValue(DocumentHeaderTemplateProperty, value); }
        }

        /// <summary>Replaces the panes with those of a layout read back, then joins the sources' items to them.</summary>
        internal void Load(List<LayoutContent> contents)
        {
            Contents.Clear();
            Contents.AddRange(contents);
            UpdatePanes();
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            INotifyCollectionChanged oldItems = e.OldValue as INotifyCollectionChanged;
            if (oldItems != null)
            {
                oldItems.CollectionChanged -= manager.OnSourceCollectionChanged;
            }
            INotifyCollectionChanged newItems = e.NewValue as INotifyCollectionChanged;
            if (newItems != null)
            {
                newItems.CollectionChanged += manager.OnSourceCollectionChanged;
            }
            manager.UpdatePanes();
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdatePanes();
        }

        /// <summary>A new selector or template makes each pane's tab again.</summary>
        private static void OnItemSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = (DockingManager)d;
            foreach (LayoutContent content in manager.Contents)
            {
                content.Item = null;
            }
            manager.UpdatePanes();
        }

        private static void OnActiveContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).ShowActiveContent();
        }

        /// <summary>
        /// Brings the panes in line with the sources (a pane whose item left its source goes, an item
        /// no pane shows gets a pane at the end) and lays out the tabs again.
        /// </summary>
        private void UpdatePanes()
        {
            MatchSource(AnchorablesSource, false);
            MatchSource(DocumentsSource, true);
            updating = true;
            try
            {
                ShowPanes(anchorablePane, false);
                ShowPanes(documentPane, true);
            }
            finally
            {
                updating = false;
            }
            ShowActiveContent();
        }

        private void MatchSource(IEnumerable source, bool documents)
        {
            List<object> items = new List<object>();
            if (source != null)
            {
                foreach (object item in source)
                {
                    items.Add(item);
                }
            }
            Contents.RemoveAll(content => content.IsDocument == documents && content.Content != null && !items.Contains(content.Content));
            foreach (object item in items)
            {
                if (!Contents.Exists(content => content.Content == item))
                {
                    LayoutContent content = new LayoutContent(documents ? LayoutContent.DocumentKind : LayoutContent.AnchorableKind, null);
                    content.Content = item;
                    Contents.Add(content);
                }
            }
        }

        /// <summary>Fills a pane with the tabs of its panes that have content, selecting the one marked selected.</summary>
        private void ShowPanes(TabControl pane, bool documents)
        {
            pane.Items.Clear();
            foreach (LayoutContent content in Contents)
            {
                if (content.IsDocument == documents && content.Content != null)
                {
                    if (content.Item == null)
                    {
                        content.Item = documents ? new LayoutItem(content, this) : new LayoutAnchorableItem(content, this);
                    }
                    pane.Items.Add(content.Item);
                    if (content.IsSelected)
                    {
                        pane.SelectedItem = content.Item;
                    }
                }
            }
        }

        private void ShowActiveContent()
        {
            foreach (LayoutItem item in documentPane.Items)
            {
                if (item.Model == ActiveContent)
                {
                    documentPane.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// A tab chosen marks its pane selected; a document's tab chosen in place of another makes
        /// its document the active content (a pane taking its first tab by itself does not).
        /// Selections inside the panes' views are not the panes' own.
        /// </summary>
        private void OnPaneSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != sender || updating)
            {
                return;
            }
            TabControl pane = (TabControl)sender;
            foreach (LayoutItem item in pane.Items)
            {
                item.LayoutElement.IsSelected = item == pane.SelectedItem;
            }
            if (pane == documentPane && documentPane.SelectedItem != null && e.RemovedItems.Count > 0)
            {
                SetCurrentValue(ActiveContentProperty, ((LayoutItem)documentPane.SelectedItem).Model);
            }
        }
    }
}

namespace Xceed.Wpf.AvalonDock.Controls
{
    /// <summary>The panel that lays out the tabs of a document pane.</summary>
    public class DocumentPaneTabPanel : Panel
    {
    }

    /// <summary>
    /// A pane's tab: its content is the pane's item, shown through the manager's template selector
    /// in a presenter of its own, so the view and its data stay while another tab is chosen; the
    /// tab's own data is itself, so a style binds the item as Model.
    /// </summary>
    public class LayoutItem : TabItem
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(LayoutItem), new FrameworkPropertyMetadata(null, OnTitleChanged));

        public static readonly DependencyProperty ContentIdProperty = DependencyProperty.Register(
            "ContentId", typeof(string), typeof(LayoutItem), new FrameworkPropertyMetadata(null, OnContentIdChanged));

        internal LayoutItem(LayoutContent layoutElement, DockingManager manager)
        {
            LayoutElement = layoutElement;
            Model = layoutElement.Content;
            DataContext = this;
            Content = new ContentPresenter { Content = Model, ContentTemplateSelector = manager.LayoutItemTemplateSelector };
            if (layoutElement.IsDocument)
            {
                Header = layoutElement;
                HeaderTemplate = manager.DocumentHeaderTemplate;
            }
            else
            {
                Header = layoutElement.Title;
            }
            if (manager.LayoutItemContainerStyleSelector != null)
            {
                Style = manager.LayoutItemContainerStyleSelector.SelectStyle(Model, this);
            }
        }

        internal LayoutContent LayoutElement { get; }

        /// <summary>The item of the source that the pane shows.</summary>
        public object Model { get; }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string ContentId
        {
            get { return (string)GetValue(ContentIdProperty); }
            set { SetValue(ContentIdProperty, value); }
        }

        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LayoutItem item = (LayoutItem)d;
            item.LayoutElement.Title = (string)e.NewValue;
            if (!item.LayoutElement.IsDocument)
            {
                item.Header = e.NewValue;
            }
        }

        private static void OnContentIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LayoutItem)d).LayoutElement.ContentId = (string)e.NewValue;
        }
    }

    /// <summary>A tool window's tab.</summary>
    public class LayoutAnchorableItem : LayoutItem
    {
        internal LayoutAnchorableItem(LayoutContent layoutElement, DockingManager manager) : base(layoutElement, manager)
        {
        }
    }
}

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>A pane of a layout, a tool window or a document, known by its ContentId.</summary>
    public class LayoutContent
    {
        internal const string AnchorableKind = "LayoutAnchorable";
        internal const string DocumentKind = "LayoutDocument";

        internal LayoutContent(string kind, string contentId)
        {
            Kind = kind;
            ContentId = contentId;
        }

        /// <summary>The name of the pane's XML element.</summary>
        internal string Kind { get; }

        internal bool IsDocument
        {
            get { return Kind == DocumentKind; }
        }

        internal bool IsClosed { get; private set; }

        internal LayoutItem Item { get; set; }

        public string ContentId { get; set; }

        internal string Title { get; set; }

        public object Content { get; set; }

        internal bool IsSelected { get; set; }

        /// <summary>Takes the pane out of the layout.</summary>
        public void Close()
        {
            IsClosed = true;
        }
    }
}

namespace Xceed.Wpf.AvalonDock.Layout.Serialization
{
    /// <summary>Raised for each pane read from a layout, so the caller can give it its content.</summary>
    public class LayoutSerializationCallbackEventArgs : EventArgs
    {
        public LayoutSerializationCallbackEventArgs(LayoutContent model, object previousContent)
        {
            Model = model;
            Content = previousContent;
        }

        public LayoutContent Model { get; }

        public object Content { get; set; }
    }

    /// <summary>Writes a DockingManager's panes as XML and reads them back.</summary>
    public class XmlLayoutSerializer
    {
        private const string RootName = "LayoutRoot";
        private const string IdName = "ContentId";
        private const string TitleName = "Title";
        private const string SelectedName = "IsSelected";
        private readonly DockingManager manager;

        public XmlLayoutSerializer(DockingManager manager)
        {
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
        }

        public event EventHandler<LayoutSerializationCallbackEventArgs> LayoutSerializationCallback;

        /// <summary>Writes one element a pane, in layout order: its kind, ContentId, title and selection.</summary>
        public void Serialize(TextWriter writer)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement(RootName);
            document.AppendChild(root);
            foreach (LayoutContent content in manager.Contents)
            {
                XmlElement element = document.CreateElement(content.Kind);
                if (content.ContentId != null)
                {
                    element.SetAttribute(IdName, content.ContentId);
                }
                if (content.Title != null)
                {
                    element.SetAttribute(TitleName, content.Title);
                }
                if (content.IsSelected)
                {
                    element.SetAttribute(SelectedName, bool.TrueString);
                }
                root.AppendChild(element);
            }
            document.Save(writer);
        }

        /// <summary>
        /// Replaces the manager's panes with those the XML names: each element with a ContentId,
        /// given its content by the callback. A pane that the callback closes is left out; the
        /// manager's source items that no pane names follow the others.
        /// </summary>
        public void Deserialize(TextReader reader)
        {
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            List<LayoutContent> contents = new List<LayoutContent>();
            foreach (XmlElement element in document.SelectNodes("//*[@" + IdName + "]"))
            {
                LayoutContent content = new LayoutContent(element.LocalName, element.GetAttribute(IdName));
                if (element.HasAttribute(TitleName))
                {
                    content.Title = element.GetAttribute(TitleName);
                }
                content.IsSelected = element.GetAttribute(SelectedName) == bool.TrueString;
                LayoutSerializationCallbackEventArgs args = new LayoutSerializationCallbackEventArgs(content, null);
                LayoutSerializationCallback?.Invoke(this, args);
                if (!content.IsClosed)
                {
                    content.Content = args.Content;
                    contents.Add(content);
                }
            }
            manager.Load(contents);
        }
    }
}
