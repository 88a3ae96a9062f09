/*
 * Turns a collection of shape view models into a one-line label for a WPF binding. All shapes are
 * checked against the first. If they all match, the label is the first shape's name and the count.
 * Any mismatch stops the loop and returns the shared "selection all" resource text, formatted with
 * the count. Converting back yields no value.
 */
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public class ShapeListVMToText : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // These locals are declared before the try block so the catch can pass their last
            // values to the error handler.
            ObservableCollection<Shape2DViewModel> shapelist = null;
            IxtadorManipulatorType type = default(IxtadorManipulatorType);
            string barcodeParameters = null;
            Shape2DViewModel shape = null;
            string bcparams = null;
            try
            {
                shapelist = value as ObservableCollection<Shape2DViewModel>;

                // A null value, or any value that is not this collection type, gives an empty
                // label, and so does an empty list.
                if (shapelist is null) return string.Empty;
                if (shapelist.Count <= 0) return string.Empty;

                // The first shape's manipulator type is the reference that every other shape is
                // compared to.
                type = shapelist[0].Shape.Manipulator.ManipulatorType;

                if (type == IxtadorManipulatorType.BARCODE)
                    barcodeParameters = (shapelist[0].Shape as IxtadorBarcode).BarcodeSettings.ToString();
                foreach (var item in shapelist)
                {
                    shape = item;
                    // Any shape with a different manipulator type makes the selection mixed.
                    if (type != shape.Shape.Manipulator.ManipulatorType) return string.Format(culture, PropertyEditorResources.PropertyEditor_ShapeSelectionAll, shapelist.Count);

                    if (shape.Shape.Manipulator.ManipulatorType == IxtadorManipulatorType.BOXFILLET)
                    {
                        // Rectangles and box fillets share the BOXFILLET manipulator type, so the
                        // view model classes must be compared to tell them apart.
                        if ((shape is RectViewModel && shapelist[0] is BoxFilletViewModel) || (shape is BoxFilletViewModel && shapelist[0] is RectViewModel))
                            return string.Format(culture, PropertyEditorResources.PropertyEditor_ShapeSelectionAll, shapelist.Count);
                    }
                    if (shape.Shape.Manipulator.ManipulatorType == IxtadorManipulatorType.MACROROUTINE)
                    {
                        // Code editors and macro routines share the MACROROUTINE type and are
                        // split the same way.
                        if ((shape is CodeEditorViewModel && shapelist[0] is MacroRoutineViewModel) || (shape is MacroRoutineViewModel && shapelist[0] is CodeEditorViewModel))
                            return string.Format(culture, PropertyEditorResources.PropertyEditor_ShapeSelectionAll, shapelist.Count);
                    }

                    if (type == IxtadorManipulatorType.BARCODE)
                    {
                        if (shape.Shape.Manipulator.ManipulatorType == IxtadorManipulatorType.BARCODE)
                        {
                            bcparams = (shape.Shape as IxtadorBarcode).BarcodeSettings.ToString();

                            // Barcodes match only when their settings text is equal to the first
                            // barcode's settings text.
                            if (barcodeParameters != bcparams)
                                return string.Format(culture, PropertyEditorResources.PropertyEditor_ShapeSelectionAll, shapelist.Count);
                        }
                    }
                }

                // For example, three matching shapes whose first is named "Line" give "Line (3)".
                return string.Format(culture, "{0} ({1})", shapelist[0].Name, shapelist.Count);
            }
            catch (Exception exc)
            {
                var param = new object[] { this, value, targetType, parameter, culture, shapelist, type, barcodeParameters, shape, bcparams };
                // The converter's state is handed to the error handler, and the exception is then
                // rethrown to the caller.
                exc.ErrorHandlerExt(param);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The label cannot be turned back into shapes, so this always returns null.
                return null;
            }
            catch (Exception exc)
            {
                exc.ErrorHandler(this, value, targetType, parameter, culture);
                throw;
            }
        }
    }
}
