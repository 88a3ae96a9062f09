/*
 * Groups a set of 2D shapes into per-kind lists of Shape2DViewModel items and builds the property
 * page view model for whichever list is selected. SetShapeList wraps each shape and sorts it into
 * a bucket by manipulator type, text dynamic flag or barcode settings type. It then publishes the
 * non-empty buckets behind a combined list of all shapes and selects that combined list. Setting
 * SelectedShapeList first passes the underlying shapes to the shared IShape2DPropertyPageService,
 * then rebuilds PropertyPageVM when the store takes the new value. The service must be assigned
 * before SetShapeList or the selection setter runs, since both use it directly.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Stored properties are read and written through GetFromStore and SetToStore of the base
    /// class, each call passing a lambda that names the property itself.
    /// </summary>
    public class PropertyPageTwoDViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Backing field for Shape2DPropertyPageService; it stays null until the property is set,
        /// and nothing here checks it before use.
        /// </summary>
        IShape2DPropertyPageService _Service;
        public PropertyPageTwoDViewModel()
        {
        }

        /// <summary>
        /// The same instance is handed to every Shape2DViewModel and page view model created here
        /// and is told of each selection change.
        /// </summary>
        public IShape2DPropertyPageService Shape2DPropertyPageService
        {
            get
            {
                return _Service;
            }
            set
            {
                _Service = value;
            }
        }
        #region IsPropertyPageVMExist
        /// <summary>
        /// True exactly when PropertyPageVM is non-null; both are written together at the end of
        /// _OnSelectedShapeChanged, this one first.
        /// </summary>
        public bool IsPropertyPageVMExist
        {
            get { return GetFromStore(() => IsPropertyPageVMExist); }
            private set { SetToStore(() => IsPropertyPageVMExist, value); }
        }
        #endregion

        #region PropertyPageVM
        /// <summary>
        /// The kind-specific page from GetViewModel, a page over all selected shapes when their
        /// kinds differ, or null when the selection is null, empty or has no page of its own.
        /// </summary>
        public TwoDShapePropertyPageVM PropertyPageVM
        {
            get { return GetFromStore(() => PropertyPageVM); }
            private set { SetToStore(() => PropertyPageVM, value); }
        }
        #endregion

        #region ShapeLists
        /// <summary>
        /// Get the property page VM list
        /// </summary>
        public ObservableCollection<ObservableCollection<Shape2DViewModel>> ShapeLists
        {
            // Index 0 holds the combined list of every shape, followed by one list per shape kind,
            // none of them empty; the whole collection is empty when no shape fell into any kind
            // list.
            get { return GetFromStore(() => ShapeLists); }
            private set { SetToStore(() => ShapeLists, value); }
        }
        #endregion

        #region SelectedShapeList
        /// <summary>
        /// Get the selected property page VMs
        /// </summary>
        public ObservableCollection<Shape2DViewModel> SelectedShapeList
        {
            get { return GetFromStore(() => SelectedShapeList); }
            set 
            {
                // The service receives model shapes, not view models: an item with a ParentShape
                // is reported as that parent, otherwise as its own Shape, so items sharing a
                // parent add it more than once.
                ObservableCollection<IxtadorShape> ar_Shapes = new ObservableCollection<IxtadorShape>();
                    
                if(value != null)
                {
                    foreach(var item in value)
                    {
                        if(item.ParentShape == null)
                            ar_Shapes.Add(item.Shape);
                        else
                            ar_Shapes.Add(item.ParentShape);
                    }
                }

                // The service is told before the value is stored, on every set, including a null
                // value (reported as an empty collection) and a value equal to the current one.
                Shape2DPropertyPageService.OnSelectedShapeChanged(ar_Shapes); 

                // When SetToStore returns false, the service has still been notified above but
                // PropertyPageVM is left as it was.
                if (SetToStore(() => SelectedShapeList, value))
                    _OnSelectedShapeChanged();    
            }
        }
        #endregion
        /// <summary>
        /// Creates the need ViewModels
        /// </summary>
        public void SetShapeList(IEnumerable<IxtadorShape> shapeList)
        {
            // One bucket per kind; ellipses, symmetric polygons and polylines share symbolList,
            // and allList receives every shape whatever its bucket.
            ObservableCollection<Shape2DViewModel> rectangleList = new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> picList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> symbolList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> drillList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> dynamicTextList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> textList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> linearBarcodeList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> dmBarcodeList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> macroPdf417BarcodeList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> microQrBarcodeList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> pdf417BarcodeList =  new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> qrBarcodeList = new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> nonGroupList = new ObservableCollection<Shape2DViewModel>();
            ObservableCollection<Shape2DViewModel> allList = new ObservableCollection<Shape2DViewModel>();
            foreach (var item in shapeList)
            {
                // Each shape is wrapped once, and that same view model instance goes into its kind
                // bucket and into allList.
                var shapeVM = Shape2DViewModel.Create(item, Shape2DPropertyPageService);
                switch(shapeVM.Shape.Manipulator.ManipulatorType)
                {
                    case IxtadorManipulatorType.Rectangle:
                        rectangleList.Add(shapeVM);
                        break;
                    case IxtadorManipulatorType.Ellipse:
                        symbolList.Add(shapeVM); 
                        break;
                    case IxtadorManipulatorType.SymmetricPolygon:
                        symbolList.Add(shapeVM);
                        break;
                    case IxtadorManipulatorType.Polyline:
                        symbolList.Add(shapeVM);
                        break;
                    // Only DrillShape reaches drillList here; a Group shape goes into no kind
                    // bucket and appears only in allList.
                    case IxtadorManipulatorType.Group:
                    case IxtadorManipulatorType.DrillShape:
                        var manipulatorTypeA = shapeVM.Shape.Manipulator.ManipulatorType;
                        switch(manipulatorTypeA)
                        {
                            case IxtadorManipulatorType.DrillShape:
                                drillList.Add(shapeVM);
                                break;
                        }
                        break;
                    case IxtadorManipulatorType.Text:
                        // Text is split by the IsDynamic flag of its TextProperties extender
                        // property, so static and dynamic text get separate lists and separate
                        // pages.
                        if (shapeVM.Shape.Extender.GetProperty<ScanMaster.Data.Shapes.TextProperties>(ScanMaster.Data.Shapes.TextProperties.PropertyName).IsDynamic == true)
                            dynamicTextList.Add(shapeVM);
                        else
                            textList.Add(shapeVM);
                        break;
                    case IxtadorManipulatorType.Barcode:
                        // These are separate if tests, not an else-if chain, so settings matching
                        // several tested types go into each matching list, and settings matching
                        // none leave the barcode only in allList.
                        if ((shapeVM.Shape as IxtadorBarcode).BarcodeSettings is DataMatrixSettings)
                            dmBarcodeList.Add(shapeVM); 
                        if ((shapeVM.Shape as IxtadorBarcode).BarcodeSettings is LinearBarcodeSettings)
                            linearBarcodeList.Add(shapeVM); 
                        if ((shapeVM.Shape as IxtadorBarcode).BarcodeSettings is MacroPDF417BarcodeSetting)
                            macroPdf417BarcodeList.Add(shapeVM); 
                        if ((shapeVM.Shape as IxtadorBarcode).BarcodeSettings is MicroQRCodeSettings)
                            microQrBarcodeList.Add(shapeVM); 
                        if ((shapeVM.Shape as IxtadorBarcode).BarcodeSettings is PDF417BarcodeSetting)
                            pdf417BarcodeList.Add(shapeVM); 
                        if ((shapeVM.Shape as IxtadorBarcode).BarcodeSettings is QRCodeSettings)
                            qrBarcodeList.Add(shapeVM); 
                        break;
                    case IxtadorManipulatorType.Image:
                        picList.Add(shapeVM);
                        break;
                    // Every other manipulator type, such as Dot, Delay, WaitForIO, WritePort or
                    // PolarArray, is gathered in nonGroupList.
                    default:
                        nonGroupList.Add(shapeVM);
                        break;
                }
                allList.Add(shapeVM);
            }
            // A new outer collection replaces the previous one on each call, so earlier lists and
            // their view models are dropped rather than merged.
            ShapeLists = new ObservableCollection<ObservableCollection<Shape2DViewModel>>();

            // Non-empty buckets are added in a fixed order: rectangles, drill shapes, text,
            // dynamic text, the six barcode kinds, images, symbols, then the rest.
            if (rectangleList.Count > 0)
                ShapeLists.Add(rectangleList);

            if (drillList.Count > 0)
                ShapeLists.Add(drillList);

            if (textList.Count > 0)
                ShapeLists.Add(textList);

            if (dynamicTextList.Count > 0)
                ShapeLists.Add(dynamicTextList);

            if (dmBarcodeList.Count > 0)
                ShapeLists.Add(dmBarcodeList);

            if (linearBarcodeList.Count > 0)
                ShapeLists.Add(linearBarcodeList);

            if (macroPdf417BarcodeList.Count > 0)
                ShapeLists.Add(macroPdf417BarcodeList);

            if (microQrBarcodeList.Count > 0)
                ShapeLists.Add(microQrBarcodeList);

            if (pdf417BarcodeList.Count > 0)
                ShapeLists.Add(pdf417BarcodeList);

            if (qrBarcodeList.Count > 0)
                ShapeLists.Add(qrBarcodeList);

            if (picList.Count > 0)
                ShapeLists.Add(picList);

            if (symbolList.Count > 0)
                ShapeLists.Add(symbolList);

            if (nonGroupList.Count > 0)
                ShapeLists.Add(nonGroupList);

            // allList is placed first only when some kind list was added. Example: two rectangles
            // and one dynamic text give [all (3), rectangles (2), dynamic text (1)], while input
            // of only Group shapes gives an empty ShapeLists.
            if (ShapeLists.Count > 0)
                ShapeLists.Insert(0, allList);

            // Selecting index 0 goes through the SelectedShapeList setter, so the service is
            // notified and the page is built for the combined list; with an empty ShapeLists the
            // previous selection and page stay in place.
            if (ShapeLists.Count > 0)
                SelectedShapeList = ShapeLists[0];
        }
        /// <summary>
        /// Maps one shape to its property page view model, which is given the whole list. The
        /// choice follows the manipulator type (a rectangle, ellipse or polygon is a polyline or
        /// arc shape told apart by its manipulator) and then the dynamic text flag or the barcode
        /// settings type. The result is null for a Group, for a barcode whose settings match none
        /// of the tested types, and for any manipulator type not listed, including Polyline.
        /// </summary>
        internal static TwoDShapePropertyPageVM GetViewModel(IxtadorShape shape, ObservableCollection<Shape2DViewModel> shapeVMList, IShape2DPropertyPageService service)
        {
            TwoDShapePropertyPageVM result = null;
            switch(shape.Manipulator.ManipulatorType)
            {
                case IxtadorManipulatorType.Rectangle:
                    result = new A.RectanglePropertyPageVM(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.Ellipse:
                    result = new Shapes2D.EllipsePropertyPageVM(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.SymmetricPolygon:
                    result = new PolygonPropertyPageVM(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.Group:
                case IxtadorManipulatorType.DrillShape:
                    var manipulatorType = shape.Manipulator.ManipulatorType;
                    switch(manipulatorType)
                    {
                        case IxtadorManipulatorType.DrillShape:
                            result = new DrillShapePropertyPageVM(shapeVMList, service);
                            break;
                    }
                    break;
                case IxtadorManipulatorType.Text:
                    if (shape.Extender.GetProperty<ScanMaster.Data.Shapes.TextProperties>(ScanMaster.Data.Shapes.TextProperties.PropertyName).IsDynamic == true)
                    {
                        result = new A.DynamicTextPropertyPageVM(shapeVMList, service);
                    }
                    else
                    {
                        result = new Shapes2D.TextPropertyPage(shapeVMList, service);

                    }
                    break;
                case IxtadorManipulatorType.Barcode:
                    // The settings are tested in an else-if chain starting with linear settings,
                    // so the first matching type decides the page.
                    var bar = shape as IxtadorBarcode;
                    result = null;
                    if (bar.BarcodeSettings is LinearBarcodeSettings)
                        result = new Shapes2D.LinearBarcodePropertyViewModel(shapeVMList, service);
                    else if (bar.BarcodeSettings is DataMatrixSettings)
                        if (((DataMatrixSettings)(bar.BarcodeSettings)).IsSEMI_T7_0516)
                            result = new DataMatrixPropertyPageVM(shapeVMList, service, true);
                        else
                            result = new DataMatrixPropertyPageVM(shapeVMList, service, false);
                    else if (bar.BarcodeSettings is MacroPDF417BarcodeSetting)
                        result = new View.Shapes2D.MacroPDF417BarcodePropertyPageVM(shapeVMList, service);
                    else if (bar.BarcodeSettings is MicroQRCodeSettings)
                        result = new A.MicroQRBarcodePropertyPageVM(shapeVMList, service);
                    else if (bar.BarcodeSettings is PDF417BarcodeSetting)
                        result = new A.PDF417BarcodePropertyPageVM(shapeVMList, service);
                    else if (bar.BarcodeSettings is QRCodeSettings)
                        result = new View.Shapes2D.QRBarcodePropertyPageViewModel(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.Image:
                    result = new ImagePropertyPageVM(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.Dot:
                    result = new DotPropertyPageVM(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.Delay:
                    result = new DelayPropertyPageVM(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.WaitForIO:
                    result = new View.Shapes2D.WaitForIOProperties(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.WritePort:
                    result = new Shapes2D.WritePortPropertyPageVM(shapeVMList, service);
                    break;
                case IxtadorManipulatorType.PolarArray:
                    result = new PolarArrayPropertyPageVM(shapeVMList, service);
                    break;

            }
            return result;
        }
        /// <summary>
        /// Compares every selected shape with the first one and falls back to the combined page on
        /// any difference; otherwise the kind-specific page is used.
        /// </summary>
        void _OnSelectedShapeChanged()
        {
            TwoDShapePropertyPageVM result = null;

            if (SelectedShapeList != null)
            {
                if (SelectedShapeList.Count > 0)
                {
                    bool bMatch = true;
                    // The first shape sets the reference: its manipulator type, plus its barcode
                    // settings text for barcodes or its IsDynamic flag for text.
                    var manip = SelectedShapeList.First().Shape.Manipulator.ManipulatorType;
                    string settings = null;
                    bool dyn = false;
                    if (IxtadorManipulatorType.Barcode == manip)
                        settings = (SelectedShapeList.First().Shape as IxtadorBarcode).BarcodeSettings.ToString();
                    else if (IxtadorManipulatorType.Text == manip)
                        dyn = SelectedShapeList.First().Shape.Extender.GetProperty<ScanMaster.Data.Shapes.TextProperties>(ScanMaster.Data.Shapes.TextProperties.PropertyName).IsDynamic;

                    foreach (var item in SelectedShapeList)
                    {
                        // A different manipulator type ends the scan at once as a mismatch.
                        if (manip != item.Shape.Manipulator.ManipulatorType)
                        {
                            bMatch = false;
                            break;
                        }

                        if (IxtadorManipulatorType.Barcode == manip)
                        {
                            if (IxtadorManipulatorType.Barcode != item.Shape.Manipulator.ManipulatorType)
                                continue;
                            // Barcodes match only when their settings' ToString results are equal,
                            // so two barcodes can share a manipulator type and still count as
                            // different kinds.
                            var s_ = (item.Shape as IxtadorBarcode).BarcodeSettings.ToString();
                            if (settings == s_)
                                continue;
                            bMatch = false;
                            break;
                        }
                        else if (IxtadorManipulatorType.Text == manip)
                        {
                            if (IxtadorManipulatorType.Text != item.Shape.Manipulator.ManipulatorType)
                                continue;
                            var d_ = item.Shape.Extender.GetProperty<ScanMaster.Data.Shapes.TextProperties>(ScanMaster.Data.Shapes.TextProperties.PropertyName).IsDynamic;
                            // Example: one dynamic and one static text shape give dyn true against
                            // d_ false, so bMatch becomes false and the combined page is used.
                            if (dyn != d_)
                            {
                                bMatch = false;
                                break;
                            }
                        }
                    }
                    // On a match the last item's shape picks the page, and the whole selection is
                    // passed so the page covers all of it.
                    if (bMatch == false)
                        result = new View.Shapes2D.AllShapesPropertyPageVM(SelectedShapeList, Shape2DPropertyPageService);
                    else
                        result = GetViewModel(SelectedShapeList.Last().Shape, SelectedShapeList, Shape2DPropertyPageService);
                }
            }
            // A null or empty selection, or a uniform one for which GetViewModel returns null,
            // leaves result null, so IsPropertyPageVMExist becomes false and PropertyPageVM is
            // cleared.
            IsPropertyPageVMExist = ((result != null) ? true : false);
            PropertyPageVM = result;
        }
    }
}
