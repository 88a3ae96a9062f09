/*
 * Item container template selector that returns a newly built DataTemplate for every item and
 * parent. Each template's visual tree is a single RibbonGallery.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using DevComponents.DotNetBar;
    using System.Windows.Threading;
    using System.ComponentModel.DataAnnotations;
    using ScanMasterDesigner.Framework.Wpf.Controls;
    using ScanMaster.Data;
    using System.Windows.Controls.Ribbon;
    using System.Windows.Interactivity;
    using Ixtador.Framework;
    using System.Windows.Markup;

    public class RibbonGalleryContainerTemplateSelector : ItemContainerTemplateSelector
    {
        public RibbonGalleryContainerTemplateSelector()
        {
        }

        public override DataTemplate SelectTemplate(object item, ItemsControl parentItemsControl)
        {
            try
            {
                DataTemplate template = new DataTemplate();
                // The factory describes the element; a RibbonGallery is created from it each time
                // the template is applied.
                var ribbonGalleryItemsControlFactory = new FrameworkElementFactory(typeof(RibbonGallery));
                template.VisualTree = ribbonGalleryItemsControlFactory;
                // Sealing locks the template against further changes before it is handed out.
                template.Seal();
                return template;
            }
            catch (Exception ex)
            {
                // Rethrows the exception unchanged, keeping the original stack trace.
                throw;
            }
        }
    }

}
