/*
 * Edits a date code item's description as rich text while the view model keeps it as a XAML
 * string. When the control loads, OnLoad parses that string into a FlowDocument and shows it in
 * DateCodeRTB. After each text change, DateCodeRTBTextChanged writes the whole document back as
 * XAML. Both handlers act only when DataContext is a DateCodeItemVM; a null or other context is
 * ignored.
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
    /// Interaction logic for DateCodeItemView.xaml
    /// </summary>
    public partial class DateCodeItemView : UserControl
    {
        public DateCodeItemView()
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
                    case DateCodeItemVM dateCodeSerialItemVM:
                        itemDescriptionXaml = dateCodeSerialItemVM.ItemDescription;
                        if (itemDescriptionXaml != null)
                        {
                            // A null, empty or whitespace-only description leaves the box's
                            // default document in place, so blank text never reaches the XAML
                            // parser.
                            if (itemDescriptionXaml.Trim().Length > 0)
                            {
                                // Markup that is not well-formed throws from XamlReader.Load, and
                                // a root that is not a FlowDocument throws at the cast; neither is
                                // caught here.
                                descriptionFlowDocument = (FlowDocument)XamlReader.Load(XmlReader.Create(new StringReader(itemDescriptionXaml)));
                                DateCodeRTB.Document = descriptionFlowDocument;
                            }
                        }

                        break;
                }
            }
        }

        private void DateCodeRTBTextChanged(object sender, EventArgs e)
        {
            string description = null;
            if (DataContext != null)
            {
                switch (DataContext)
                {
                    case DateCodeItemVM dateCodeSerialItemVM:
                        // The full document is serialized, not just its plain text, so the stored
                        // description is markup that OnLoad can parse back.
                        description = XamlWriter.Save(DateCodeRTB.Document);
                        dateCodeSerialItemVM.ItemDescription = description;
                        break;
                }
            }
        }
    }
}
