/*
 * Lets a fixed-length serial item's description be edited as rich text, stored on the view model
 * as a XAML string. OnLoad turns the stored string into a FlowDocument for FixedLengthRTB.
 * FixedLengthRTBTextChanged serializes the document back into ItemDescription on every change. The
 * round trip works because one handler reads exactly the markup the other writes. Nothing happens
 * unless DataContext is a FixedLengthSerialItemVM.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using System.IO;
using ScanMaster.SerialNumber.ViewModel;

namespace ScanMaster.SerialNumber.View
{
    /// <summary>
    /// Interaction logic for FixedLengthItemView.xaml
    /// </summary>
    public partial class FixedLengthItemView : UserControl
    {
        public FixedLengthItemView()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            object dataContext = null;
            string itemDescriptionXaml = null;
            FlowDocument descriptionFlowDocument = null;
            dataContext = DataContext;
            // Any other context type, or no context at all, leaves the box untouched.
            if (dataContext != null && dataContext is FixedLengthSerialItemVM)
            {
                switch (dataContext)
                {
                    case FixedLengthSerialItemVM fixedLengthSerialItemVM:
                        itemDescriptionXaml = fixedLengthSerialItemVM.ItemDescription;
                        if (itemDescriptionXaml != null)
                        {
                            // Whitespace-only text counts as empty here, and the box keeps its
                            // default empty document.
                            if (itemDescriptionXaml.Trim().Length > 0)
                            {
                                // Malformed XAML, or a root element other than FlowDocument, makes
                                // this line throw; no handler catches it.
                                descriptionFlowDocument = (FlowDocument)XamlReader.Load(XmlReader.Create(new StringReader(itemDescriptionXaml)));
                                FixedLengthRTB.Document = descriptionFlowDocument;
                            }
                        }

                        break;
                }
            }
        }

        private void FixedLengthRTBTextChanged(object sender, EventArgs e)
        {
            string description = null;
            if (DataContext != null)
            {
                switch (DataContext)
                {
                    case FixedLengthSerialItemVM fixedLengthSerialItemVM:
                        // Each keystroke reserializes the entire document, so ItemDescription
                        // always holds the complete current markup.
                        description = XamlWriter.Save(FixedLengthRTB.Document);
                        fixedLengthSerialItemVM.ItemDescription = description;
                        break;
                }
            }
        }
    }
}
