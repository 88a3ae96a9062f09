/*
 * Turns a CellAdjustmentMode into a WPF Visibility and gives one column item of an image template
 * resource its name, selection and scan image id. The converter casts both the bound value and the
 * parameter before returning Visible, and it refuses any conversion back. Each item keeps a
 * reference to the resource that created it. Any change of its selection to a non-null value is
 * reported back to that resource.
 */
using System;
using System.Windows;
using System.Windows.Data;

using ScanMasterDesigner.Framework.Wpf;
using System.Linq.Expressions;

namespace ScanMaster.Automation.TrayMarking
{
    /// <summary>
    /// Converts a CellAdjustmentMode to a Visibility, matched against the mode given as parameter
    /// </summary>
    class CellAdjustmentModeToVisibilityConverter : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// Every mode shows the control, whatever the parameter is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var mode = default(CellAdjustmentMode);
            var param_mode = default(CellAdjustmentMode);
            try
            {
                // Unboxing throws if value or parameter is null or not a CellAdjustmentMode, so
                // the binding must supply both.
                mode = (CellAdjustmentMode)value;
                param_mode = (CellAdjustmentMode)parameter;
                switch (mode)
                {
                    default:
                        return Visibility.Visible;

                }
            }
            catch (Exception e) { _ = e; throw; }
        }

        /// <summary>
        /// Supports one-way bindings only: every call ends in NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                throw new NotSupportedException();
            }
            catch (Exception e) { _ = e; throw; }
        }
    }

    class ImageTemplateColumnItem : PropertyStoreViewModelBase
    {
        private ImageTemplateColumnResource _refResource;          //Reference to the larger Resource
        private Guid _ScanImageId;

        /// <summary>
        /// The resource passed here is the one notified whenever IsSelected gets a value.
        /// </summary>
        public ImageTemplateColumnItem(ImageTemplateColumnResource resRef)
        {
            _refResource = resRef;
        }

        /// <summary>
        /// Held in a plain field rather than the property store, so setting it makes no store call.
        /// </summary>
        public Guid ScanImageId
        {
            get 
            { 
                try 
                { 
                    return _ScanImageId; 
                }
                catch (Exception e) { _ = e; throw; }
            }
            set 
            { 
                try 
                { 
                    _ScanImageId = value; 
                }
                catch (Exception e) { _ = e; throw; }
            }
        }

        public string Name
        {
            get 
            {
                try
                {
                    // The store is keyed by the expression that names this property.
                    return GetFromStore(() => this.Name);
                }
                catch (Exception e) { _ = e; throw; }
            }
            set 
            { 
                try 
                {
                    var Name_isSet = SetToStore(() => this.Name, value);
                    ;
                }
                catch (Exception e) { _ = e; throw; }
            }
        }

        public bool? IsSelected
        {
            get 
            {
                try
                {
                    return GetFromStore(() => this.IsSelected);
                }
                catch (Exception e) { _ = e; throw; }
            }
            set
            {
                try
                {
                    // The store is updated before the resource is told. Setting true or false
                    // notifies the resource, while setting null only stores null.
                    SetToStore(() => this.IsSelected, value);
                    if (value.HasValue)
                    {
                        _refResource.HandleSelectedChanged();
                    }
                }
                catch (Exception e) { _ = e; throw; }
            }
        }

    }
}
