// Stand-in for Xceed.Wpf.AvalonDock (docking windows; not served by NuGet here): only the members
// that 024_ScanMaster and 029_ScanMasterDesigner call. WPF does not run here, so nothing is docked
// or drawn; the dock manager keeps the panes that a saved layout names, and the layout serializer
// reads and writes them as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Xml;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>The control that holds the docked panes.</summary>
    public class DockingManager : Control
    {
        internal List<LayoutContent> Contents { get; } = new List<LayoutContent>();
    }
}

namespace Xceed.Wpf.AvalonDock.Controls
{
    /// <summary>The panel that lays out the tabs of a document pane.</summary>
    public class DocumentPaneTabPanel : Panel
    {
    }
}

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>A pane of a layout, known by its ContentId.</summary>
    public class LayoutContent
    {
        internal LayoutContent(string kind, string contentId)
        {
            Kind = kind;
            ContentId = contentId;
        }

        /// <summary>The name of the XML element the pane was read from.</summary>
        internal string Kind { get; }

        internal bool IsClosed { get; private set; }

        internal object Content { get; set; }

        public string ContentId { get; set; }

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
        private readonly DockingManager manager;

        public XmlLayoutSerializer(DockingManager manager)
        {
            this.manager = manager ?? throw new ArgumentNullException(nameof(manager));
        }

        public event EventHandler<LayoutSerializationCallbackEventArgs> LayoutSerializationCallback;

        public void Serialize(TextWriter writer)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement(RootName);
            document.AppendChild(root);
            foreach (LayoutContent content in manager.Contents)
            {
                XmlElement element = document.CreateElement(content.Kind);
                element.SetAttribute(IdName, content.ContentId);
                root.AppendChild(element);
            }
            document.Save(writer);
        }

        /// <summary>
        /// Replaces the manager's panes with those the XML names: each element with a ContentId.
        /// A pane that the callback closes is left out.
        /// </summary>
        public void Deserialize(TextReader reader)
        {
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            manager.Contents.Clear();
            foreach (XmlElement element in document.SelectNodes("//*[@" + IdName + "]"))
            {
                LayoutContent content = new LayoutContent(element.LocalName, element.GetAttribute(IdName));
                LayoutSerializationCallbackEventArgs args = new LayoutSerializationCallbackEventArgs(content, null);
                LayoutSerializationCallback?.Invoke(this, args);
                if (!content.IsClosed)
                {
                    content.Content = args.Content;
                    manager.Contents.Add(content);
                }
            }
        }
    }
}
