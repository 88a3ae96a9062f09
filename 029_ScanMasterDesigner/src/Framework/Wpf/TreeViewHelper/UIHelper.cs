/*
 * Finds the TreeViewItem under a point and tells whether a point lies in an element's upper half.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ScanMasterDesigner.Framework.Wpf.TreeViewHelper
{
    public static class UIHelper
    {
        public static UIElement GetUIElement(ItemsControl container, Point position)
        {
            UIElement dropElement = null;
            try
            {
                // InputHitTest returns the deepest element hit at the point. The loop then walks
                // its visual ancestors and returns the first TreeViewItem, which is the innermost
                // item there. It returns null if the walk reaches a non-UIElement or the top
                // without finding one.
                dropElement = container.InputHitTest(position) as UIElement;

                if (null != dropElement)
                {
                    var parent = dropElement;
                    while (null != parent)
                    {
                        if (null != parent as TreeViewItem)
                        {
                            return parent;
                        }

                        parent = VisualTreeHelper.GetParent(parent) as UIElement;
                    }
                }

                return null;
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }

        public static bool IsPositionAboveElement(UIElement element, Point relativePosition)
        {
            try
            {
                // For example, with height 20, Y 9.5 gives true and Y 10 gives false; an element
                // that is not a FrameworkElement throws InvalidCastException.
                if (relativePosition.Y < ((FrameworkElement)element).ActualHeight / 2)
                    return true;
                else
                    return false;
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }
    }
}
