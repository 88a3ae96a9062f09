using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using System.IO;

namespace ScanMaster.Customize
{
    /// <summary>        
    /// Interaction logic for SerialNumberDescriptionDisplayView.xaml        
    /// </summary>        
    public partial class SerialNumberDescriptionDisplayView : Window
    {
        public SerialNumberDescriptionDisplayView()
        {
            InitializeComponent();
        }

        /// <summary>        
        /// Update the rich text box with the previously saved document        
        /// </summary>        
        public void UpdateRichTextBox(String rtBoxContent)
        {
            string xamlString = rtBoxContent;

            // The XAML root must be a FlowDocument, or the cast throws; malformed markup throws
            // while parsing, and a null string fails in the StringReader.
            FlowDocument flowDocument = (FlowDocument)XamlReader.Load(XmlReader.Create(new StringReader(xamlString)));
            // Assigning replaces the whole previous document, not appending to it.
            richTextBox.Document = flowDocument;
        }
    }
}
