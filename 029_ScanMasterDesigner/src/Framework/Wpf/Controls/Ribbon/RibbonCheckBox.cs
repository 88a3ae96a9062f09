/*
 * A CheckBox subclass that adds no behaviour of its own: its constructor is empty and its template
 * override only defers to CheckBox.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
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

    public class RibbonCheckBox : CheckBox
    {
        public RibbonCheckBox()
        {

        }

        /// <summary>
        /// Only calls the base, so the control takes styles and templates as a plain CheckBox
        /// would.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }


}
