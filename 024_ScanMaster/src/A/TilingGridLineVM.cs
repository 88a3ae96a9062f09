/*
 * Presents one line of a rectangular tiling grid for editing: it keeps the owning grid view model,
 * a name, an orientation and an index, but never stores the line's position. Value reads the
 * position live from the grid's XPositions (vertical lines) or YPositions (horizontal lines) at
 * Index. Edits are checked against limits taken from the canvas environment, then sent back
 * through the owner's WE call. Every accessor passes any exception, with this and the value in
 * play, to QPK and then rethrows it.
 */
using System;
using System.Linq.Expressions;
using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    class TilingGridLineVM : PropertyStoreViewModelBase
    {
        string name;
        bool isVertical;
        int index;
        /// <summary>
        /// The owning grid view model; both the grid data and the canvas limits are reached through
        /// its TilingAutomationObjectVM chain, so it must be set before Value is read or written.
        /// </summary>
        DKK rectangularGridVM;

        public TilingGridLineVM(DKK rectangularGridVM, string name, bool isVertical, int index, float value) : base()
        {

            this.RectangularGridVM = rectangularGridVM;
            Name = name;
            IsVertical = isVertical;
            Index = index;
            // This runs the Value setter, not a field store, so RectangularGridVM, IsVertical and
            // Index must already be assigned; it may call WE and always raises a change
            // notification.
            Value = value;
        }

        /// <summary>
        /// Unlike Value, this setter and those of IsVertical, Index and RectangularGridVM raise no
        /// change notification.
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    return name;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    name = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsVertical
        {
            get
            {
                try
                {
                    return isVertical;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    isVertical = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public int Index
        {
            get
            {
                try
                {
                    return index;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    index = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public DKK RectangularGridVM
        {
            get
            {
                try
                {
                    return rectangularGridVM;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    rectangularGridVM = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }


        public float CanvasMaximumValue
        {
            get
            {
                try
                {
                    // Read fresh on every access; a null link anywhere in this chain throws, and
                    // the exception is reported and rethrown.
                    return this.RectangularGridVM.TilingAutomationObjectVM.Canvas.Environment.OnscreenValueBoxesMaxValue;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public float CanvasMinimumValue
        {
            get
            {
                try
                {
                    // The lower limit is the negative on-screen maximum, e.g. -100 when the
                    // maximum is 100, as the grid is centred on the origin.
                    return -this.RectangularGridVM.TilingAutomationObjectVM.Canvas.Environment.OnscreenValueBoxesMaxValue;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public float Value
        {
            get
            {
                // Declared outside the try so the catch can report it; it is still null there if
                // the cast itself failed.
                RectangularCellTilingGrid tilingGrid = default;
                try
                {
                    // Throws InvalidCastException when the automation object's grid is not a
                    // RectangularCellTilingGrid.
                    tilingGrid = ((RectangularCellTilingGrid)this.RectangularGridVM.TilingAutomationObjectVM.TilingAutomationObject.TilingGrid);

                    if (IsVertical)
                    {
                        // Index must be a valid position in the list; an index of 3 with only
                        // three X positions throws ArgumentOutOfRangeException.
                        return tilingGrid.XPositions[Index];
                    }
                    else
                    {
                        return tilingGrid.YPositions[Index];
                    }
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, tilingGrid);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Both bounds are exclusive: with a maximum of 100, only values strictly
                    // between -100 and 100 are passed on to the grid.
                    if (value > CanvasMinimumValue && value < CanvasMaximumValue)
                    {
                        // Compares with the position currently in the grid, so writing an
                        // unchanged value skips WE.
                        if (Value != value)
                        {
                            this.RectangularGridVM.WE(IsVertical, Index, value);
                        }
                    }
                    // Raised even when the value was rejected: with a maximum of 100, entering 150
                    // changes nothing, and the notification lets the view read back the grid's
                    // existing position.
                    base.RaisePropertyChanged(() => Value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }

            }
        }
    }
}
