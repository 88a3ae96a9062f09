/*
 * Shows and edits a number serial item's description as rich text in NumberSerialRTB, with the
 * view model holding it as XAML. OnLoad reads ItemDescription and, if it has content, parses it
 * into a FlowDocument for the box. NumberSerialRTBTextChanged does the reverse on every edit and
 * saves the whole document as XAML. Both handlers act only for a NumberSerialItemVM context.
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
    /// Interaction logic for NumberSerialItemView.xaml
    /// </summary>
    public partial class NumberSerialItemView : UserControl
    {
        public NumberSerialItemView()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, RoutedEventArgs e)
        {
            object dataContext = null;
            string itemDescriptionXaml = null;
            FlowDocument descriptionFlowDocument = null;
            dataContext = DataContext;
            if (dataContext != null)
            {
                switch (dataContext)
                {
                    case NumberSerialItemVM fixedLengthSerialItemVM:
                        itemDescriptionXaml = fixedLengthSerialItemVM.ItemDescription;
                        if (itemDescriptionXaml != null)
                        {
                            // Trimming means a description of only spaces is treated like none,
                            // and the default document stays.
                            if (itemDescriptionXaml.Trim().Length > 0)
                            {
                                // The cast needs a FlowDocument root; other markup or XAML that is
                                // not well-formed throws out of this handler.
                                descriptionFlowDocument = (FlowDocument)XamlReader.Load(XmlReader.Create(new StringReader(itemDescriptionXaml)));
                                NumberSerialRTB.Document = descriptionFlowDocument;
                            }
                        }

                        break;
                }
            }
        }

        private void NumberSerialRTBTextChanged(object sender, EventArgs e)
        {
            string description = null;

            if (DataContext != null)
            {
                switch (DataContext)
                {
                    case NumberSerialItemVM fixedLengthSerialItemVM:
                        // Serializing the full document keeps formatting as well as text, and the
                        // result is the form OnLoad parses.
                        description = XamlWriter.Save(NumberSerialRTB.Document);
                        fixedLengthSerialItemVM.ItemDescription = description;
                        break;
                }
            }
        }
    }
}
