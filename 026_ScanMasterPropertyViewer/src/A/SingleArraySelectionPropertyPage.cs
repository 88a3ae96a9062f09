/*
 * Shows the layout of a rectangular array shape on a property page. Each public property reads and
 * writes the underlying IxtadorRectangularArray through a private per-shape getter and setter,
 * which it hands to the base-class helpers such as GetFloatPropertyValue and SetIntPropertyValue.
 * Every setter follows the same path: drop null, validate, apply, and only when the helper reports
 * success store the value. Setters that can move the reference corner then also refresh the
 * location UI. LocationX and LocationY are not fields on the shape; they come from a reference
 * corner computed from the basic shapes' bounding box, the array angle and the signs of the
 * offsets. StartingCell and CellScanDirection are two UI views of one pair of library enums, so
 * setting either one rereads the other and announces both.
 */
namespace A
{
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;
    using ScanMaster.PropertyViewer.View.Shapes2D;
    using ScanMaster.PropertyViewer.ViewModel;
    using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
    using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// View model that the DataTemplateView attribute binds to the RectangularArrayPropertyPage
    /// view. Every shape it handles is cast with as to IxtadorRectangularArray and then used
    /// without a null check, so it must only be given rectangular arrays.
    /// </summary>
    [DataTemplateView(typeof(RectangularArrayPropertyPage))]
    internal class SingleArraySelectionPropertyPage : TwoDShapePropertyPageVM
    {
        /// <summary>
        /// Private instance that stores the CW/CCW orientation of the array.
        /// </summary>
        private Boolean? _IsClockwise;

        #region Constructor

        /// <summary>
        /// Passes the shape collection and page service to the base class; no state of its own is
        /// set up, and IsClockwise starts as null.
        /// </summary>
        public SingleArraySelectionPropertyPage(ObservableCollection<Shape2DViewModel> shapes, IShape2DPropertyPageService shape2DPropertyPageService)
            : base(shapes, shape2DPropertyPageService)
        {
        }
        #endregion Constructor

        #region Layout
        #region Location Group

        /// <summary>
        /// Gets or sets X position of array 
        /// </summary>
        public float? LocationX
        {
            get
            {
                // The base helper calls GetX for each shape, so the value is the X of the computed
                // reference corner, not a stored position. It therefore changes whenever the
                // counts, offsets or angle change.
                return GetFloatPropertyValue(GetX);
            }
            set
            {
                // A cleared (null) value leaves the shape unchanged.
                if (!value.HasValue)
                    return;

                // A value rejected by ValidateLocationProperty is dropped without raising any
                // error.
                if (!ValidateLocationProperty(value.Value))
                    return;

                // SetX moves the whole array by the difference to the current reference X. Only
                // when the helper reports success is the value stored and the location UI
                // refreshed.
                if (SetFloatPropertyValue(SetX, value.Value))
                {
                    SetToStore(() => LocationX, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets Y position of array
        /// </summary>
        public float? LocationY
        {
            get
            {
                // Y of the same computed reference corner that LocationX uses.
                return GetFloatPropertyValue(GetY);
            }
            set
            {
                // Same checks as LocationX, joined into one condition: null or a failed location
                // validation leaves the array where it is.
                if (!value.HasValue ||
                    !ValidateLocationProperty(value.Value))
                {
                    return;
                }

                // SetY shifts the array vertically by the new value minus the current reference Y.
                if (SetFloatPropertyValue(SetY, value.Value))
                {
                    SetToStore(() => LocationY, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Elevation lives in the shape's Extender property bag under ElevationName rather than on
        /// the array itself. It is checked with the location validator and, unlike LocationX and
        /// LocationY, it does not affect the reference corner, so no location refresh follows.
        /// </summary>
        public float? Elevation
        {
            // Reads back the Extender value that SetElevation wrote under the same key.
            get { return GetFloatPropertyValue(GetElevation); }

            set
            {
                if (!value.HasValue)
                    return;

                if (!ValidateLocationProperty(value.Value))
                    return;

                if (SetFloatPropertyValue(SetElevation, value.Value))
                {
                    SetToStore(() => Elevation, value);
                }
            }
        }

        #endregion Location Group
        #region Array Group

        /// <summary>
        /// Gets or sets the row count of the array's basic object
        /// </summary>
        public int? RowCount
        {
            get
            {
                // Counts go through the int helpers; GetRowCount reads RowCount straight from the
                // shape.
                return GetIntPropertyValue(GetRowCount);
            }
            set
            {
                if (!value.HasValue)
                    return;

                // Counts are checked with the length validator, so whatever range it enforces for
                // lengths also bounds the count.
                if (!ValidateLengthProperty(value.Value))
                    return;

                if (SetIntPropertyValue(SetRowCount, value.Value))
                {
                    SetToStore(() => RowCount, value);
                    // The reference corner is computed from the array's geometry, so a count
                    // change can move it. The location fields are therefore refreshed after each
                    // successful change.
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the column count of the array's basic object
        /// </summary>
        public int? ColumnCount
        {
            get
            {
                return GetIntPropertyValue(GetColumnCount);
            }
            set
            {
                if (!value.HasValue)
                    return;

                if (!ValidateLengthProperty(value.Value))
                    return;

                // SetColumnCount writes ColumnCount on the shape and invalidates it; the location
                // UI is refreshed only when the helper reports success.
                if (SetIntPropertyValue(SetColumnCount, value.Value))
                {
                    SetToStore(() => ColumnCount, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets Y offset between basic objects 
        /// </summary>
        public float? RowOffSet
        {
            get
            {
                return GetFloatPropertyValue(GetRowOffset);
            }
            set
            {
                if (!value.HasValue)
                    return;

                // An offset may be negative: it is accepted when either the value or its negation
                // passes the length check, so -5 is accepted whenever 5 or -5 would be. The sign
                // also changes which corner GetArrayShapeReference picks.
                if (!ValidateLengthProperty(value.Value) &&
                    !ValidateLengthProperty(-value.Value))
                {
                    return;
                }
                // SetRowOffset writes the signed value as given, so a negative offset is kept on
                // the shape.
                if (SetFloatPropertyValue(SetRowOffset, value.Value))
                {
                    SetToStore(() => RowOffSet, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets X offset between basic objects
        /// </summary>
        public float? ColumnOffset
        {
            get
            {
                return GetFloatPropertyValue(GetColumnOffset);
            }
            set
            {
                if (!value.HasValue)
                    return;

                // Same sign-tolerant check as RowOffSet: the value or its negation must pass the
                // length validator.
                if (!ValidateLengthProperty(value.Value) && !ValidateLengthProperty(-value.Value))
                    return;

                if (SetFloatPropertyValue(SetColumnOffset, value.Value))
                {
                    SetToStore(() => ColumnOffset, value);
                    // A new column offset, and above all a change of its sign, can move the
                    // reference corner, so LocationX and LocationY are re-announced.
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle of basic object
        /// </summary>
        public float? ArrayAngle
        {
            get
            {
                // GetArrayAngle normalises the stored radian angle into the 0 to 2π range and
                // reports it in degrees, so a stored -π/2 reads back as about 270.
                return GetFloatPropertyValue(GetArrayAngle);
            }
            set
            {
                // Angles are entered in degrees and checked with ValidateAngleProperty before
                // SetArrayAngle converts them to radians.
                if (!value.HasValue ||
                   !ValidateAngleProperty(value.Value))
                {
                    return;
                }

                if (SetFloatPropertyValue(SetArrayAngle, value.Value))
                {
                    SetToStore(() => ArrayAngle, value);
                    // Rotating the grid rotates the reference corner with it, so the location
                    // fields must be re-read.
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the array is CW or CCW
        /// </summary>
        public Boolean? IsClockwise
        {
            get
            {
                // Unlike the other properties this reads only the private field. Nothing here
                // copies it to or from the shape, and setting it raises no change notification.
                return _IsClockwise;
            }
            set
            {
                _IsClockwise = value;
            }
        }

        /// <summary>
        /// Gets or sets the starting cell
        /// </summary>
        public StartingCell? StartingCell
        {
            get
            {
                // Derived from the shape's two scanning-direction enums through the reverse
                // mapping; a pair not covered there reads as LowerLeft.
                return this.GetEnumPropertyValue<StartingCell>(GetStartingCellFromIxtadorScanningDirection);
            }
            set
            {
                if (!value.HasValue)
                    return;

                // The per-shape setter combines the new starting cell with the CellScanDirection
                // currently shown (Horizontal if there is none) to pick both library directions.
                if (this.SetEnumPropertyValue(SetScanningDirectionAccordingToStartingCell, value.Value))
                {
                    SetToStore(() => StartingCell, value);
                    // Both library enums change together, so the shown cell scan direction and the
                    // non-nullable starting cell may change too and are announced again.
                    this.RaisePropertyChanged(() => this.CellScanDirection);
                    this.RaisePropertyChanged(() => this.StartingCellNonCustomized);
                }
            }
        }

        /// <summary>
        /// For StartingCell
        /// Keep the same value between NotCustomized and standard enumerating elements
        /// </summary>
        public StartingCell StartingCellNonCustomized
        {
            get
            {
                // Falls back to LowerLeft when the nullable getter yields no value, so a binding
                // that needs a non-null enum always gets one.
                StartingCell? startingCell = this.GetEnumPropertyValue<StartingCell>(GetStartingCellFromIxtadorScanningDirection);

                if (!startingCell.HasValue)
                {
                    return ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
                }
                return startingCell.Value;
            }
        }

        public CellScanDirection? CellScanDirection
        {
            get
            {
                // Read through the same reverse mapping as StartingCell, returning its second
                // output.
                return this.GetEnumPropertyValue<CellScanDirection>(GetCellScanDirectionFromIxtadorScanningDirection);
            }
            set
            {
                if (!value.HasValue)
                    return;

                // Mirror of the StartingCell setter: the new direction is paired with the
                // StartingCell currently shown, then both dependent properties are announced
                // again.
                if (this.SetEnumPropertyValue(SetScanningDirectionAccordingToCellScanDirection, value.Value))
                {
                    SetToStore(() => CellScanDirection, value);

                    this.RaisePropertyChanged(() => this.StartingCell);
                    this.RaisePropertyChanged(() => this.StartingCellNonCustomized);
                }
            }
        }

        /// <summary>
        /// Enumerator setup
        /// </summary>
        private void SetScanningDirectionAccordingToStartingCell(IxtadorShape shape, StartingCell value)
        {
            // The pair is computed before either enum on the shape is written, so the
            // CellScanDirection read inside still reflects the state before this change. Both
            // enums are then assigned before a single InvalidateShape.
            RectangularArrayScanningDirection arrayScanDirection;
            RectangularArrayCellScanningDirection cellScanDeriection;
            SetScanningDirectionAccordingToStartingCell(value, out arrayScanDirection, out cellScanDeriection);

            (shape as IxtadorRectangularArray).ArrayScanDirection = arrayScanDirection;
            (shape as IxtadorRectangularArray).CellScanDirection = cellScanDeriection;

            (shape as IxtadorRectangularArray).InvalidateShape();
        }

        /// <summary>
        /// Enumerator setup
        /// </summary>
        private StartingCell GetStartingCellFromIxtadorScanningDirection(IxtadorShape shape)
        {
            // Runs the full reverse mapping and returns only its starting cell; the direction
            // output is discarded here and kept by the matching CellScanDirection getter.
            StartingCell cell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
            CellScanDirection cellScanDir = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal;

            // The as cast is dereferenced directly, so the shape must be an
            // IxtadorRectangularArray.
            IxtadorRectangularArray rectShape = shape as IxtadorRectangularArray;
            GetCellScanDirectionFromIxtadorScanningDirection(
                rectShape.ArrayScanDirection, rectShape.CellScanDirection, out cell, out cellScanDir);
            
            return cell;
        }

        /// <summary>
        /// Enumerator setup
        /// </summary>
        private static StartingCell GetStartingCellFromIxtadorScanningDirection(RectangularArrayCellScanningDirection cellScanAngleDirection,
            RectangularArrayScanningDirection arrayScanningDirection)
        {
            // Only a cell scanning direction of Direction_0 is mapped. The array direction then
            // picks the corner: Direction_0 gives LowerLeft, Direction_90 UpperLeft, Direction_180
            // UpperRight and Direction_270 LowerRight. Every other combination yields LowerLeft.
            if (cellScanAngleDirection == RectangularArrayCellScanningDirection.Direction_0)
            {
                switch (arrayScanningDirection)
                {
                    case RectangularArrayScanningDirection.Direction_0:
                        return ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
                    case RectangularArrayScanningDirection.Direction_90:
                        return ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperLeft;
                    case RectangularArrayScanningDirection.Direction_180:
                        return ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperRight;
                    case RectangularArrayScanningDirection.Direction_270:
                        return ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerRight;
                }
            }

            return ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
        }

        /// <summary>
        /// Enumerator setup
        /// </summary>
        private void SetScanningDirectionAccordingToCellScanDirection(IxtadorShape shape, CellScanDirection value)
        {
            // As in the starting-cell setter, the pair is computed from the StartingCell currently
            // shown before the shape's enums are overwritten, then the shape is invalidated once.
            RectangularArrayScanningDirection arrayScanDirection;
            RectangularArrayCellScanningDirection cellScanDeriection;
            SetScanningDirectionAccordingToCellScanDirection(value, out arrayScanDirection, out cellScanDeriection);

            (shape as IxtadorRectangularArray).ArrayScanDirection = arrayScanDirection;
            (shape as IxtadorRectangularArray).CellScanDirection = cellScanDeriection;

            (shape as IxtadorRectangularArray).InvalidateShape();
        }

        /// <summary>
        /// Enumerator setup
        /// </summary>
        private CellScanDirection GetCellScanDirectionFromIxtadorScanningDirection(IxtadorShape shape)
        {
            StartingCell cell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
            CellScanDirection cellScanDir = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal;

            // Same reverse mapping as the starting-cell getter; here only the second output is
            // kept.
            IxtadorRectangularArray rectShape = shape as IxtadorRectangularArray;
            GetCellScanDirectionFromIxtadorScanningDirection(
                rectShape.ArrayScanDirection, rectShape.CellScanDirection, out cell, out cellScanDir); 

            return cellScanDir;
        }

        /// <summary>
        /// When UI value for CellScanDirection changes, call this function to update the standard ixtador accordingly
        /// </summary>
        private void SetScanningDirectionAccordingToCellScanDirection(CellScanDirection cellScanDirection,
            out RectangularArrayScanningDirection selectedScanningDirection,
            out RectangularArrayCellScanningDirection selectedCellScanDirection)
        {
            // With no shown StartingCell (the nullable getter returned null), the new direction is
            // combined with LowerLeft.
            StartingCell selectedStartingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
            if (this.StartingCell.HasValue)
            {
                selectedStartingCell = (StartingCell)this.StartingCell;
            }

            GetIxtadorScanningDirection(selectedStartingCell, cellScanDirection, out selectedScanningDirection, out selectedCellScanDirection);
        }

        /// <summary>
        /// When UI value for StartingCell changes, call this function to update the standard ixtador accordingly
        /// </summary>
        private void SetScanningDirectionAccordingToStartingCell(StartingCell selectedStartingCell,
            out RectangularArrayScanningDirection selectedScanningDirection,
            out RectangularArrayCellScanningDirection selectedCellScanDirection)
        {
            // The shown CellScanDirection defaults to Horizontal when the getter gives no value,
            // matching the LowerLeft default used for the other direction.
            CellScanDirection cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal;
            if (this.CellScanDirection.HasValue)
            {
                cellScanDirection = (CellScanDirection)this.CellScanDirection;
            }

            GetIxtadorScanningDirection(selectedStartingCell, cellScanDirection, out selectedScanningDirection, out selectedCellScanDirection);
        }

        /// <summary>
        /// Forward table from a UI starting cell and scan direction to the library's array and cell
        /// scanning directions. Any pair not matched by a case keeps the Direction_0/Direction_0
        /// defaults. For example, LowerRight with Horizontal gives array Direction_0 and cell
        /// Direction_180, which the reverse mapping reads back as LowerRight Horizontal.
        /// </summary>
        private static void GetIxtadorScanningDirection(StartingCell startingCell, CellScanDirection direction, 
            out RectangularArrayScanningDirection selectedArrayScanDirection, out RectangularArrayCellScanningDirection selectedCellScanDirection)
        {
            // The defaults are needed because out parameters must be assigned on every path,
            // including enum values outside the listed cases.
            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_0;
            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_0;

            switch (startingCell)
            {
                // From LowerLeft, the array direction is 0 for the horizontal orders and 90 for
                // the vertical ones; the serpentine variants differ only in the cell direction.
                case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft:
                    switch (direction)
                    {
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_0;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_0;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.HorizontalSerpentine:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_0;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_90;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Vertical:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_90;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_90;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.VerticalSerpentine:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_90;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_0;
                            break;
                    }
                    break;

                // From LowerRight, the horizontal orders keep array Direction_0 and the vertical
                // orders use Direction_270.
                case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerRight:
                    switch (direction)
                    {
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_0;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_180;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.HorizontalSerpentine:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_0;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_90;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Vertical:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_270;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_270;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.VerticalSerpentine:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_270;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_180;
                            break;
                    }
                    break;

                // From UpperLeft, the horizontal orders use array Direction_180. The two vertical
                // orders use different array directions, Direction_270 and Direction_90, with the
                // same cell Direction_0.
                case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperLeft:
                    switch (direction)
                    {
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_180;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_0;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.HorizontalSerpentine:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_180;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_270;
                            break;
                        // UpperLeft Vertical maps to (Direction_270, Direction_0), which reads
                        // back as UpperLeft Vertical.
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Vertical:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_270;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_0;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.VerticalSerpentine:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_90;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_0;
                            break;
                    }
                    break;

                // From UpperRight, the array direction is Direction_180 for the horizontal orders
                // and Direction_270 for the vertical ones. UpperRight Horizontal maps to
                // (Direction_180, Direction_180), which reads back unchanged.
                case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperRight:
                    switch (direction)
                    {
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_180;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_180;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.HorizontalSerpentine:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_180;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_270;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Vertical:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_270;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_270;
                            break;
                        case ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.VerticalSerpentine:
                            selectedArrayScanDirection = RectangularArrayScanningDirection.Direction_270;
                            selectedCellScanDirection = RectangularArrayCellScanningDirection.Direction_180;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// This is the reverse mapping from the two library directions back to the UI pair. Pairs
        /// that are not listed give LowerLeft Horizontal. It is not an exact inverse of
        /// GetIxtadorScanningDirection for every pair.
        /// </summary>
        private static void GetCellScanDirectionFromIxtadorScanningDirection(
            RectangularArrayScanningDirection arrayScanDirection, RectangularArrayCellScanningDirection scanDirection,
            out StartingCell startingCell, out CellScanDirection cellScanDirection)
        {
            // These defaults cover array or cell directions outside the four listed values, so
            // both out parameters are always assigned.
            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal;
            
            // The array direction fixes the row and orientation: Direction_0 and Direction_90 give
            // a lower starting cell, Direction_180 and Direction_270 an upper one, with 0 and 180
            // horizontal and 90 and 270 vertical. Within each, cell Direction_0 or Direction_90
            // gives the left cell and 180 or 270 the right, while 90 and 270 select the serpentine
            // variant.
            switch (arrayScanDirection)
            {
                case RectangularArrayScanningDirection.Direction_0:
                    switch (scanDirection)
                    {
                        case RectangularArrayCellScanningDirection.Direction_0:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_90:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.HorizontalSerpentine;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_180:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerRight;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_270:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerRight;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.HorizontalSerpentine;
                            break;
                    }
                    break;
                // Example: (Direction_90, Direction_0) reads as LowerLeft Vertical.
                case RectangularArrayScanningDirection.Direction_90:
                    switch (scanDirection)
                    {
                        case RectangularArrayCellScanningDirection.Direction_0:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Vertical;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_90:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerLeft;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.VerticalSerpentine;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_180:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerRight;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Vertical;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_270:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.LowerRight;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.VerticalSerpentine;
                            break;
                    }
                    break;
                case RectangularArrayScanningDirection.Direction_180:
                    switch (scanDirection)
                    {
                        case RectangularArrayCellScanningDirection.Direction_0:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperLeft;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_90:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperLeft;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.HorizontalSerpentine;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_180:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperRight;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Horizontal;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_270:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperRight;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.HorizontalSerpentine;
                            break;
                    }
                    break;
                case RectangularArrayScanningDirection.Direction_270:
                    switch (scanDirection)
                    {
                        case RectangularArrayCellScanningDirection.Direction_0:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperLeft;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Vertical;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_90:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperLeft;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.VerticalSerpentine;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_180:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperRight;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.Vertical;
                            break;
                        case RectangularArrayCellScanningDirection.Direction_270:
                            startingCell = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.StartingCell.UpperRight;
                            cellScanDirection = ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.CellScanDirection.VerticalSerpentine;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Set array X position reference
        /// </summary>
        private void SetX(IxtadorShape shape, float value)
        {
            // The reference X is taken before moving, so the offset is the distance from the
            // current reference corner: a reference X of 10 and a new value of 25 give Move(15,
            // 0).
            IxtadorRectangularArray rectArrayShape = shape as IxtadorRectangularArray;

            IxtadorPoint refPoint = GetArrayShapeReference(shape as IxtadorRectangularArray);

            float offset = value  - refPoint.X;
            rectArrayShape.Move(offset, 0);
            rectArrayShape.InvalidateShape();
        }

        /// <summary>
        /// Reads the X of the same reference corner that SetX measures from.
        /// </summary>
        private float GetX(IxtadorShape shape)
        {
            return GetArrayShapeReference(shape as IxtadorRectangularArray).X;
        }

        /// <summary>
        /// Set array Y position reference
        /// </summary>
        private void SetY(IxtadorShape shape, float value)
        {
            IxtadorRectangularArray rectArrayShape = shape as IxtadorRectangularArray;

            IxtadorPoint refPoint = GetArrayShapeReference(shape as IxtadorRectangularArray);

            // Same scheme as SetX on the Y axis: a reference Y of 4 and a value of 1 give Move(0,
            // -3).
            float offset = value - refPoint.Y;
            rectArrayShape.Move(0, offset);
            rectArrayShape.InvalidateShape();
        }

        /// <summary>
        /// Get array Y position reference
        /// </summary>
        private float GetY(IxtadorShape shape)
        {
            return GetArrayShapeReference(shape as IxtadorRectangularArray).Y;
        }

        private void SetElevation(IxtadorShape shape, float value)
        {
            IxtadorRectangularArray rectArrayShape = shape as IxtadorRectangularArray;
            rectArrayShape.Extender.SetProperty(ElevationName, value);
            rectArrayShape.InvalidateShape();
        }

        private float GetElevation(IxtadorShape shape)
        {
            return (shape as IxtadorRectangularArray).Extender.GetProperty<float>(ElevationName);
        }

        /// <summary>
        /// Count setters assign directly and then call InvalidateShape, as every setter here does
        /// after changing the array.
        /// </summary>
        private void SetRowCount(IxtadorShape shape, int value)
        {
            (shape as IxtadorRectangularArray).RowCount = value;
            (shape as IxtadorRectangularArray).InvalidateShape();
        }
        private int GetRowCount(IxtadorShape shape)
        {
            return (shape as IxtadorRectangularArray).RowCount;
        }
        private void SetColumnCount(IxtadorShape shape, int value)
        {
            (shape as IxtadorRectangularArray).ColumnCount = value;
            (shape as IxtadorRectangularArray).InvalidateShape();
        }

        private int GetColumnCount(IxtadorShape shape)
        {
            return (shape as IxtadorRectangularArray).ColumnCount;
        }

        /// <summary>
        /// Offsets are stored as given, including negative values, which GetArrayShapeReference
        /// uses to pick a different corner.
        /// </summary>
        private void SetRowOffset(IxtadorShape shape, float value)
        {
            (shape as IxtadorRectangularArray).RowOffset = value;
            (shape as IxtadorRectangularArray).InvalidateShape();
        }
        private float GetRowOffset(IxtadorShape shape)
        {
            return (shape as IxtadorRectangularArray).RowOffset;
        }
        private void SetColumnOffset(IxtadorShape shape, float value)
        {
            (shape as IxtadorRectangularArray).ColumnOffset = value;
            (shape as IxtadorRectangularArray).InvalidateShape();
        }
        private float GetColumnOffset(IxtadorShape shape)
        {
            return (shape as IxtadorRectangularArray).ColumnOffset;
        }

        /// <summary>
        /// The UI angle is in degrees and the shape stores radians, so 90 becomes π/2 (about
        /// 1.5708). No normalisation is done on write; GetArrayAngle normalises on read.
        /// </summary>
        private void SetArrayAngle(IxtadorShape shape, float value)
        {
            IxtadorRectangularArray rectArrayShape = shape as IxtadorRectangularArray;
            (shape as IxtadorRectangularArray).ArrayAngle = (float)(value * Math.PI / 180);

            rectArrayShape.InvalidateShape();
        }

        private float GetArrayAngle(IxtadorShape shape)
        {
            return (float)(GetAngleInZeroTo2PI((shape as IxtadorRectangularArray).ArrayAngle) * 180 / Math.PI);
        }

        /// <summary>
        /// Raises change notifications only for LocationX and LocationY, the two values derived
        /// from the reference corner; every other property is read straight from the shape.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            this.RaisePropertyChanged(() => this.LocationX);
            this.RaisePropertyChanged(() => this.LocationY);
        }

        #endregion Array Group
        #endregion Layout

        #region Local Functions

        /// <summary>
        /// no matter how SLOT is shaped, need to get the left-lower point of array
        /// </summary>
        private static IxtadorPoint GetArrayShapeReference(IxtadorRectangularArray rectArray)
        {
            float x = 0;
            float y = 0;
            // The array angle is turned according to the signs of the offsets, which changes which
            // corner of the grid comes first. Both negative adds π, a negative column offset adds
            // π/2, and a negative row offset subtracts π/2.
            float baiscObjectAngle = rectArray.ArrayAngle;
            if (rectArray.ColumnOffset < 0 && rectArray.RowOffset < 0)
            {
                baiscObjectAngle += (float)Math.PI;
            }
            else if (rectArray.ColumnOffset < 0)
            {
                baiscObjectAngle += (float)(Math.PI / 2);
            }
            else if (rectArray.RowOffset < 0)
            {
                baiscObjectAngle -= (float)(Math.PI / 2);
            }

            // cosValue holds sin(-angle) and sinValue holds cos(-angle); the formulas below use
            // them exactly as assigned. They are taken before normalisation, which leaves them
            // unchanged because sine and cosine repeat every 2π.
            float cosValue = (float)Math.Sin(-baiscObjectAngle);
            float sinValue = (float)Math.Cos(-baiscObjectAngle);
            // The normalised angle selects one of the four quarter-turn ranges below; an angle
            // that matches none of them leaves x and y at 0.
            baiscObjectAngle = MathUtil.GetAngleInZeroTo2PI(baiscObjectAngle);

            IxtadorRectangle rect = new IxtadorRectangle();
            // The corner is built from the axis-aligned bounding rectangle of the basic shapes,
            // which ShapeUtil.Boundary fills in.
            Boolean res = ShapeUtil.Boundary(rectArray.BasicShapeList, rect);

            float width = rect.Width;
            float height = rect.Height;

            // Example: angle 0 with positive offsets gives cosValue 0 and sinValue 1, so this
            // branch returns the box's lower-left point. A negative column offset at angle 0 gives
            // π/2, cosValue -1 and sinValue 0, so the result is (LowerLeft.X + width,
            // LowerLeft.Y), the lower-right corner.
            if (baiscObjectAngle >= 0 && baiscObjectAngle <= Math.PI / 2)
            {
                x = rect.LowerLeftPoint.X + width * cosValue * cosValue;
                y = rect.LowerLeftPoint.Y + width * cosValue * sinValue;
            }
            else if (baiscObjectAngle > Math.PI / 2 && baiscObjectAngle <= Math.PI)
            {
                // With both offsets negative at angle 0, the angle becomes π, cosValue is about 0
                // and sinValue -1. This branch and the next then both give (LowerLeft.X + width,
                // LowerLeft.Y + height), the upper-right corner.
                x = rect.LowerLeftPoint.X + width + height * cosValue * sinValue;
                y = rect.LowerLeftPoint.Y + height * sinValue * sinValue;
            }
            else if (baiscObjectAngle > Math.PI && baiscObjectAngle <= 1.5 * Math.PI)
            {
                // A negative row offset at angle 0 gives -π/2, which normalises to 3π/2 with
                // cosValue 1 and sinValue about 0. This branch and the next both then give
                // (LowerLeft.X, LowerLeft.Y + height), the upper-left corner.
                x = rect.LowerLeftPoint.X + width * sinValue * sinValue;
                y = rect.LowerLeftPoint.Y + height - width * cosValue * sinValue;
            }
            else if (baiscObjectAngle > (1.5 * Math.PI) && baiscObjectAngle <= 2 * Math.PI)
            {
                x = rect.LowerLeftPoint.X - height * cosValue * sinValue;
                y = rect.LowerLeftPoint.Y + height * cosValue * cosValue;
            }

            return new IxtadorPoint(x, y);
        }

        /// <summary>
        /// Gets the angle between 0 and 2PI
        /// </summary>
        /// <param name="angle">In radians</param>
        /// <returns>the angle in the range between 0 and 2PI</returns>
        private static float GetAngleInZeroTo2PI(float angle)
        {
            // Works in decimal; converting a NaN or infinite float to decimal throws
            // OverflowException, so such angles cannot be normalised.
            decimal temp = (decimal)angle;

            // The first loop raises any angle below 2π to at least 2π, and the second brings it
            // back to at most 2π, so negative and large angles are both handled. For example, -1
            // becomes about 11.566 after two additions and then about 5.283 after one subtraction,
            // while 1 goes to 7.283 and back to 1.
            while (temp < 2 * (decimal)Math.PI)
            {
                temp += 2 * (decimal)Math.PI;
            }

            while (temp > 2 * (decimal)Math.PI)
            {
                temp -= 2 * (decimal)Math.PI;
            }

            temp = temp % (decimal)(2 * Math.PI);

            return (float)temp;
        }

        #endregion Local Functions
    }
}
