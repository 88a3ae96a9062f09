using Xceed.Wpf.AvalonDock.Controls;

namespace ScanMasterDesigner.Framework.Wpf.Controls.Docking
{
    using System.Xml;
    using System.Xml.XPath;
    using System.Windows;
    using System.IO;
    using System.Globalization;

    public static class DockControlUtil
    {
        /// <summary>
        /// Deletes the layout document nodes.
        /// </summary>
        /// <param name="dockLayoutSettings">The dock layout settings.</param>
        public static string DeleteLayoutDocumentNodes(string dockLayoutSettings)
        {
            /**
             * We have to parse the given xml string and filter out the Layout document nodes
             */
            var doc = new XmlDocument();
            doc.LoadXml(dockLayoutSettings);

            //All Layoutdocument nodes
            XmlNodeList nodeList = doc.GetElementsByTagName("LayoutDocument");

            // Walks backwards because the node list is live; removing forward would shift later
            // nodes down and skip every other one.
            for (int nodeIndex = nodeList.Count - 1; nodeIndex >= 0; nodeIndex--)
            {
                // Each node is removed from its own parent, so documents nested at any depth are
                // dropped.
                var reslut = nodeList[nodeIndex].ParentNode.RemoveChild(nodeList[nodeIndex]);
            }

            StringWriter sw;
            XmlTextWriter xw;

            // Invariant culture keeps the written layout text the same whatever the machine's
            // locale.
            sw = new StringWriter(CultureInfo.InvariantCulture);
            xw = new XmlTextWriter(sw);
            doc.WriteTo(xw);
            return sw.ToString();
        }
    }
}
