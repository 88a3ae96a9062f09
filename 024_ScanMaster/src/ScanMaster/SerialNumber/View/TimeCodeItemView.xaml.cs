/*
 * Keeps a time code item's description as XAML on its view model and edits it as rich text. On
 * load, OnLoad parses the stored markup into a FlowDocument and puts it in TimeCodeRTB.
 * TimeCodeRTBTextChanged serializes the document back into ItemDescription after each change. Only
 * a TimeCodeItemVM context is handled; otherwise neither handler does anything.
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
    /// Interaction logic for TimeCodeItemView.xaml
    /// </summary>
    public partial class TimeCodeItemView : UserControl
    {
        public TimeCodeItemView()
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
                    case TimeCodeItemVM timeCodeSerialItemVM:
                        itemDescriptionXaml = timeCodeSerialItemVM.ItemDescription;
                        if (itemDescriptionXaml != null)
                        {
                            // An empty or whitespace-only description is skipped, and the box
                            // keeps its own empty document.
                            if (itemDescriptionXaml.Trim().Length > 0)
                            {
                                // This throws if the text is not valid XAML or its root is not a
                                // FlowDocument, and nothing here catches it.
                                descriptionFlowDocument = (FlowDocument)XamlReader.Load(XmlReader.Create(new StringReader(itemDescriptionXaml)));
                                TimeCodeRTB.Document = descriptionFlowDocument;
                            }
                        }

                        break;
                }
            }
        }

        private void TimeCodeRTBTextChanged(object sender, EventArgs e)
        {
            string description = null;
            if (DataContext != null)
            {
                switch (DataContext)
                {
                    case TimeCodeItemVM timeCodeSerialItemVM:
                        // The entire document is written on each change, so the stored value
                        // always matches what the box shows, formatting included.
                        description = XamlWriter.Save(TimeCodeRTB.Document);
                        timeCodeSerialItemVM.ItemDescription = description;
                        break;
                }
            }
        }
    }
}
