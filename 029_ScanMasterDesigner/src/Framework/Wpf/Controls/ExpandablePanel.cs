/*
 * A content control that stores a Header and an IsExpanded flag as dependency properties and gets
 * its look from the default style keyed on ExpandablePanel, so any showing or hiding of content
 * depends on that style.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    public class ExpandablePanel : ContentControl
    {
        /// <summary>
        /// Panels start expanded, and Header starts as null.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ExpandablePanel), new UIPropertyMetadata(true));
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(ExpandablePanel), new UIPropertyMetadata(null));

        static ExpandablePanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpandablePanel), new FrameworkPropertyMetadata(typeof(ExpandablePanel)));
        }
        
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
    }
}
