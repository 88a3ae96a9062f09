/*
 * Backs the property page for dot shapes: a dwell time kept as an integer extender property, and
 * the X, Y and Z coordinates of each IxtadorDot. Each public property passes a private per-shape
 * getter or setter to the base helpers GetFloatPropertyValue and SetFloatPropertyValue. After a
 * reported change it caches the entered value with SetToStore. Setters silently ignore null and
 * any value that fails the range or location check. Each accessor and helper reports exceptions to
 * App.DefaultExceptionHandler and rethrows them.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.ObjectModel;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Derives from TwoDShapePropertyPageVM rather than a barcode base, and its constructor adds no
    /// setup of its own.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes2D.DotPropertyPage))]
    class DotPropertyPageVM : TwoDShapePropertyPageVM
    {
        #region Construcors
        /// <summary>
        /// Initializes a new instance of the DotPropertyPageVM class.
        /// </summary>
        public DotPropertyPageVM(ObservableCollection<Shape2DViewModel> shapesVM, IShape2DPropertyPageService propertyPageService) : base(shapesVM, propertyPageService)
        {
        }
        #endregion

        #region Properties
        #region Shape Properties
        /// <summary>
        /// The dwell time in microsecond for the dot barcode.
        /// </summary>
        public float? DotDuration
        {
            get
            {
                try
                {
                    // Reading goes through GetDotDuration, so each shape's value is an int widened
                    // to float.
                    return this.GetFloatPropertyValue(this.GetDotDuration);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        return;
                    }

                    // Values outside DotDurationMinimum to DotDurationMaximum are dropped, not
                    // clamped, so the shapes keep their old duration and nothing is stored.
                    if (value < this.DotDurationMinimum)
                    {
                        return;
                    }

                    if (value > this.DotDurationMaximum)
                    {
                        return;
                    }

                    // SetDotDuration truncates the float to an int before writing. The store is
                    // written only when the helper reports a change.
                    var changed = this.SetFloatPropertyValue(this.SetDotDuration, value.Value);
                    if (changed) SetToStore(() => this.DotDuration, value);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The X coordinate of the dot locattion.
        /// </summary>
        public float? LocationX
        {
            get
            {
                try
                {
                    // Reads through GetLocationX, which needs every shape passed to it to be an
                    // IxtadorDot.
                    return this.GetFloatPropertyValue(this.GetLocationX);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        return;
                    }

                    // The base class's ValidateLocationProperty decides which coordinates are
                    // accepted. A rejected value leaves the dot where it is and nothing is stored.
                    if (!this.ValidateLocationProperty(value.Value))
                    {
                        return;
                    }

                    var changed = this.SetFloatPropertyValue(this.SetLocationX, value.Value);
                    if (changed)
                    {
                        SetToStore(() => this.LocationX, value);
                    }
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The Y coordinate of the dot locattion.
        /// </summary>
        public float? LocationY
        {
            get
            {
                try
                {
                    return this.GetFloatPropertyValue(this.GetLocationY);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        return;
                    }

                    // Y passes the same ValidateLocationProperty check as X, so both axes share
                    // one limit.
                    if (!this.ValidateLocationProperty(value.Value))
                    {
                        return;
                    }

                    var changed = this.SetFloatPropertyValue(this.SetLocationY, value.Value);
                    if (changed)
                    {
                        SetToStore(() => this.LocationY, value);
                    }
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The Z coordinate of the dot locattion.
        /// </summary>
        public float? LocationZ
        {
            get
            {
                try
                {
                    return this.GetFloatPropertyValue(this.GetLocationZ);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        return;
                    }

                    // Z is checked with the same ValidateLocationProperty as X and Y, so depth
                    // obeys the same limit as the planar coordinates.
                    if (!this.ValidateLocationProperty(value.Value))
                    {
                        return;
                    }

                    var changed = this.SetFloatPropertyValue(this.SetLocationZ, value.Value);
                    if (changed)
                    {
                        SetToStore(() => this.LocationZ, value);
                    }
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }

        #endregion Shape Properties
        #endregion

        #region Helper Methods
        private float GetDotDuration(IxtadorShape shape)
        {
            try
            {
                // The extender holds the duration as an int, so a read always returns a whole
                // number even if a fractional value was entered.
                return shape.Extender.GetProperty<int>(DotDurationMSName);
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this, shape);
                throw;
            }
        }

        private void SetDotDuration(IxtadorShape shape, float state)
        {
            try
            {
                // The cast truncates toward zero: 250.9 is written as 250. The DotDuration setter
                // has already applied the minimum and maximum.
                shape.Extender.SetProperty(DotDurationMSName, (int)state);
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this, shape, state);
                throw;
            }
        }

        private float GetLocationX(IxtadorShape shape)
        {
            try
            {
                // The selected shapes must be IxtadorDot. Any other shape makes the cast yield null,
                // the access throw, and the exception gets reported and rethrown.
                return (shape as IxtadorDot).X;
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this, shape);
                throw;
            }
        }

        /// <summary>
        /// Each setter writes only its own axis, so changing X leaves Y and Z untouched. A non-dot
        /// shape makes the cast yield null; the assignment then throws, and the exception is
        /// reported and rethrown.
        /// </summary>
        private void SetLocationX(IxtadorShape shape, float value)
        {
            try
            {
                (shape as IxtadorDot).X = value;
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this, shape, value);
                throw;
            }
        }

        private float GetLocationY(IxtadorShape shape)
        {
            try
            {
                // Same pattern as GetLocationX, reading the Y coordinate of the dot.
                return (shape as IxtadorDot).Y;
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this, shape);
                throw;
            }
        }

        private void SetLocationY(IxtadorShape shape, float value)
        {
            try
            {
                (shape as IxtadorDot).Y = value;
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this, shape, value);
                throw;
            }
        }

        private float GetLocationZ(IxtadorShape shape)
        {
            try
            {
                // Same pattern as GetLocationX, reading the Z coordinate of the dot.
                return (shape as IxtadorDot).Z;
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this, shape);
                throw;
            }
        }

        /// <summary>
        /// Writes only Z. A non-dot shape makes the assignment throw, and the exception is reported
        /// and rethrown.
        /// </summary>
        private void SetLocationZ(IxtadorShape shape, float value)
        {
            try
            {
                (shape as IxtadorDot).Z = value;
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this, shape, value);
                throw;
            }
        }
        #endregion
    }
}
