/*
 * Backs a WPF dialog that rescales a shape either by scale factors or by target width and height.
 * It keeps the original size and a pair of committed scale fields next to the bindable store
 * values. Initialize must run first: it records the original size and resets both factors to 1.
 * Each edit from the view arrives through one of the four command delegates and an On handler,
 * then reaches an Apply method. That method validates the entry, updates the committed scale and
 * recomputes the dependent values from the original size; when every value is in range it raises
 * ScaleFactorChanged and property change notices.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using ScanMaster.CadForms;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework.Shapes;

namespace A
{
    /// <summary>
    /// The width and height fields are assigned only in Initialize, so every derived Width and
    /// Height is measured from the size the dialog was opened with, never from a previously scaled
    /// value.
    /// </summary>
    internal class ScaleFactorDialogVM : PropertyStoreViewModelBase, IScaleFactorDialog, ICanvasDialog
    {
        /// <summary>
        /// Committed horizontal scale, read back through ScaleX; it can differ from the bound
        /// XScaleFactor until an Apply method or ScaleFactor_CheckedChanged copies one into the
        /// other.
        /// </summary>
        private float xScaleFactor;

        private float yScaleFactor;

        /// <summary>
        /// Original width given to Initialize; divides an entered Width to get the X scale and
        /// multiplies the X scale to get Width.
        /// </summary>
        private float width;

        private float height;

        /// <summary>
        /// View created by the latest ShowFormModal; null until then, so CloseForm does nothing
        /// before the dialog has been shown.
        /// </summary>
        private ScaleFactorView win;

        private Ixtador.Forms.Cad.IActionReceiver actReceiver;

        /// <summary>
        /// Re-entrancy guard: an Apply call made while another Apply is running returns without
        /// doing anything.
        /// </summary>
        private bool processingScale;

        private bool referanceLocationVisible;

        private EventHandler scaleFactorChanged;

        private EventHandler referancePositionChanged;

        public bool EnableYScaleFactor
        {
            get
            {
                return base.GetFromStore<bool>((Expression<Func<bool>>)(() => this.EnableYScaleFactor));
            }
            set
            {
                base.SetToStore<bool>((Expression<Func<bool>>)(() => this.EnableYScaleFactor), value);
            }
        }

        public bool EnableKeepAspRatio
        {
            get
            {
                return base.GetFromStore<bool>((Expression<Func<bool>>)(() => this.EnableKeepAspRatio));
            }
            set
            {
                bool flag = base.SetToStore<bool>((Expression<Func<bool>>)(() => this.EnableKeepAspRatio), value);
            }
        }

        public bool KeepAspectRatio
        {
            get
            {
                return base.GetFromStore<bool>((Expression<Func<bool>>)(() => this.KeepAspectRatio));
            }
            set
            {
                // The flag is stored first because ScaleFactor_CheckedChanged reads
                // KeepAspectRatio to choose how to reconcile the values.
                base.SetToStore<bool>((Expression<Func<bool>>)(() => this.KeepAspectRatio), value);
                this.ScaleFactor_CheckedChanged();
            }
        }

        public float Width
        {
            get
            {
                return base.GetFromStore<float>((Expression<Func<float>>)(() => this.Width));
            }
            set
            {
                bool flag = base.SetToStore<float>((Expression<Func<float>>)(() => this.Width), value);
            }
        }

        public float Height
        {
            get
            {
                return base.GetFromStore<float>((Expression<Func<float>>)(() => this.Height));
            }
            set
            {
                bool flag = base.SetToStore<float>((Expression<Func<float>>)(() => this.Height), value);
            }
        }

        public float XScaleFactor
        {
            get
            {
                return base.GetFromStore<float>((Expression<Func<float>>)(() => this.XScaleFactor));
            }
            set
            {
                bool flag = base.SetToStore<float>((Expression<Func<float>>)(() => this.XScaleFactor), value);
            }
        }

        public float YScaleFactor
        {
            get
            {
                return base.GetFromStore<float>((Expression<Func<float>>)(() => this.YScaleFactor));
            }
            set
            {
                base.SetToStore<float>((Expression<Func<float>>)(() => this.YScaleFactor), value);
            }
        }

        public bool ShowReferanceLocation
        {
            set
            {
                referanceLocationVisible = value;
            }
        }

        /// <summary>
        /// Returns "Visible" only while ShowReferanceLocation was last set to true; otherwise it
        /// returns an empty string.
        /// </summary>
        public string ReferanceLocationVisibility
        {
            get
            {
                if (!referanceLocationVisible)
                {
                    return "";
                }
                return "Visible";
            }
        }

        public ReferencePositionStyle ReferencePositionPositionType
        {
            get
            {
                return base.GetFromStore<ReferencePositionStyle>((Expression<Func<ReferencePositionStyle>>)(() => this.ReferencePositionPositionType));
            }
            set
            {
                bool flag = base.SetToStore<ReferencePositionStyle>((Expression<Func<ReferencePositionStyle>>)(() => this.ReferencePositionPositionType), value);
                // Raises ReferanceLocationChanged after every set, whatever SetToStore returned.
                if (referancePositionChanged != null)
                {
                    referancePositionChanged(this, new EventArgs());
                }
            }
        }

        public float BoundingBoxStartLocationX
        {
            get
            {
                return base.GetFromStore<float>((Expression<Func<float>>)(() => this.BoundingBoxStartLocationX));
            }
            set
            {
                bool flag = base.SetToStore<float>((Expression<Func<float>>)(() => this.BoundingBoxStartLocationX), value);
            }
        }

        public float BoundingBoxStartLocationY
        {
            get
            {
                return base.GetFromStore<float>((Expression<Func<float>>)(() => this.BoundingBoxStartLocationY));
            }
            set
            {
                bool flag = base.SetToStore<float>((Expression<Func<float>>)(() => this.BoundingBoxStartLocationY), value);
            }
        }

        /// <summary>
        /// Inclusive bounds for a scale factor entry and for IsWithinLimits; both come from
        /// protected constants.
        /// </summary>
        public static float MinScale
        {
            get
            {
                return ProtectedConstants.GetSingle(101495);
            }
        }

        public static float MaxScale
        {
            get
            {
                return ProtectedConstants.GetSingle(101499);
            }
        }

        /// <summary>
        /// Inclusive bounds for a width or height entry and for the derived lengths checked in
        /// IsWithinLimits.
        /// </summary>
        public float MinLength
        {
            get
            {
                return ProtectedConstants.GetSingle(101503);
            }
        }

        public float MaxLength
        {
            get
            {
                return ProtectedConstants.GetSingle(101507);
            }
        }

        /// <summary>
        /// Each read returns a new delegate; the view passes the entered value in, and an
        /// out-of-range value comes back with IsValid set to false.
        /// </summary>
        public Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>> XScaleFactorChangedCommand
        {
            get
            {
                return new Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>>(OnXScaleFactorChanged);
            }
        }

        public Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>> YScaleFactorChangedCommand
        {
            get
            {
                return new Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>>(OnYScaleFactorChanged);
            }
        }

        public Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>> WidthChangedCommand
        {
            get
            {
                return new Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>>(OnWidthChanged);
            }
        }

        public Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>> HeightChangedCommand
        {
            get
            {
                return new Action<Ixtador.Forms.Wpf.Controls.InputValidationArgs<float>>(OnHeightChanged);
            }
        }

        private void ApplyXScaleFactor(InputValidationArgs<float> args)
        {
            float? num = default(float?);
            float num2 = default(float);
            bool flag = default(bool);
            // Guarded so that setting store values below cannot start a second pass through the
            // Apply methods.
            if (!processingScale)
            {
                processingScale = true;
                num = args.Value;
                // A null entry is ignored: nothing changes and IsValid keeps whatever value it
                // had.
                if (num.HasValue)
                {
                    num = args.Value;
                    num2 = (float)num.Value;
                    flag = (num2 >= MinScale && num2 <= MaxScale);
                    if (!flag)
                    {
                        // Only a rejected value touches IsValid; when a value is rejected, nothing
                        // else is modified.
                        args.IsValid = flag;
                    }
                    else
                    {
                        xScaleFactor = num2;
                        // With the aspect ratio kept, Y follows X and is pushed into the store;
                        // otherwise the Y value currently in the store becomes the committed Y.
                        if (KeepAspectRatio)
                        {
                            yScaleFactor = ScaleX;
                            YScaleFactor = ScaleY;
                        }
                        else
                        {
                            yScaleFactor = YScaleFactor;
                        }
                        // Example: original size 200 by 100 and X scale 2 with the aspect ratio
                        // kept give Y 2, Width 400 and Height 200.
                        Width = ScaleX * width;
                        Height = ScaleY * height;
                        // If any value is out of range, the new numbers stay in the store but no
                        // event or change notice is raised.
                        if (IsWithinLimits())
                        {
                            if (scaleFactorChanged != null)
                            {
                                scaleFactorChanged(this, new EventArgs());
                            }
                            // XScaleFactor is not announced here because it is the field the user
                            // just edited.
                            RaisePropertyChanged(() => Width);
                            RaisePropertyChanged(() => Height);
                            RaisePropertyChanged(() => YScaleFactor);
                        }
                    }
                }
                processingScale = false;
            }
        }

        private void ApplyYScaleFactor(InputValidationArgs<float> args)
        {
            float? num = default(float?);
            float num2 = default(float);
            bool flag = default(bool);
            if (!processingScale)
            {
                processingScale = true;
                num = args.Value;
                if (num.HasValue)
                {
                    num = args.Value;
                    num2 = (float)num.Value;
                    flag = (num2 >= MinScale && num2 <= MaxScale);
                    if (!flag)
                    {
                        args.IsValid = flag;
                    }
                    else
                    {
                        yScaleFactor = num2;
                        // Mirror of ApplyXScaleFactor: with the aspect ratio kept, X follows Y;
                        // otherwise the stored X is committed as it is.
                        if (KeepAspectRatio)
                        {
                            xScaleFactor = ScaleY;
                            XScaleFactor = ScaleX;
                        }
                        else
                        {
                            xScaleFactor = XScaleFactor;
                        }
                        // Example: original size 200 by 100, Y scale 0.5 with no aspect ratio and
                        // stored X 1 give Width 200 and Height 50.
                        Width = ScaleX * width;
                        Height = ScaleY * height;
                        if (IsWithinLimits())
                        {
                            if (scaleFactorChanged != null)
                            {
                                scaleFactorChanged(this, new EventArgs());
                            }
                            RaisePropertyChanged(() => Width);
                            RaisePropertyChanged(() => Height);
                            RaisePropertyChanged(() => XScaleFactor);
                        }
                    }
                }
                processingScale = false;
            }
        }

        private void ApplyWidth(InputValidationArgs<float> args)
        {
            float? num = default(float?);
            float num2 = default(float);
            bool flag = default(bool);
            if (!processingScale)
            {
                processingScale = true;
                num = args.Value;
                if (num.HasValue)
                {
                    num = args.Value;
                    num2 = (float)num.Value;
                    // Lengths are checked against MinLength and MaxLength, not against the scale
                    // bounds.
                    flag = (num2 >= MinLength && num2 <= MaxLength);
                    if (!flag)
                    {
                        args.IsValid = flag;
                    }
                    else
                    {
                        Width = num2;
                        // The X scale is the new Width divided by the original width. When the
                        // original width equals a protected constant, a second protected constant
                        // is used instead of the quotient. Example: original 200 and new Width 300
                        // give 1.5.
                        xScaleFactor = ((!(width == ProtectedConstants.GetSingle(101555))) ? (Width / width) : ProtectedConstants.GetSingle(101559));
                        // The derived X is pushed into the store so that the field shows it and
                        // IsWithinLimits checks it.
                        XScaleFactor = ScaleX;
                        if (KeepAspectRatio)
                        {
                            yScaleFactor = ScaleX;
                            YScaleFactor = ScaleY;
                        }
                        else
                        {
                            yScaleFactor = YScaleFactor;
                        }
                        // Continuing the example: with the aspect ratio kept, Y is 1.5 and Height
                        // becomes 150 for an original height of 100; otherwise Height follows the
                        // stored Y.
                        Height = ScaleY * height;
                        if (IsWithinLimits())
                        {
                            if (scaleFactorChanged != null)
                            {
                                scaleFactorChanged(this, new EventArgs());
                            }
                            // Width is not announced because it is the edited field.
                            RaisePropertyChanged(() => Height);
                            RaisePropertyChanged(() => XScaleFactor);
                            RaisePropertyChanged(() => YScaleFactor);
                        }
                    }
                }
                processingScale = false;
            }
        }

        private void ApplyHeight(InputValidationArgs<float> args)
        {
            float? num = default(float?);
            float num2 = default(float);
            bool flag = default(bool);
            if (!processingScale)
            {
                processingScale = true;
                num = args.Value;
                if (num.HasValue)
                {
                    num = args.Value;
                    num2 = (float)num.Value;
                    flag = (num2 >= MinLength && num2 <= MaxLength);
                    if (!flag)
                    {
                        args.IsValid = flag;
                    }
                    else
                    {
                        Height = num2;
                        // Same pattern as ApplyWidth with Height over the original height.
                        // Example: original height 100 and new Height 80 give Y 0.8; with the
                        // aspect ratio kept, Width becomes 160 for an original width of 200.
                        yScaleFactor = ((height == ProtectedConstants.GetSingle(101579)) ? ProtectedConstants.GetSingle(101583) : (Height / height));
                        YScaleFactor = ScaleY;
                        if (KeepAspectRatio)
                        {
                            xScaleFactor = ScaleY;
                            XScaleFactor = ScaleX;
                        }
                        else
                        {
                            xScaleFactor = XScaleFactor;
                        }
                        Width = ScaleX * width;
                        if (IsWithinLimits())
                        {
                            if (scaleFactorChanged != null)
                            {
                                scaleFactorChanged(this, new EventArgs());
                            }
                            // Height is left out of the notices because the user just entered it.
                            RaisePropertyChanged(() => Width);
                            RaisePropertyChanged(() => XScaleFactor);
                            RaisePropertyChanged(() => YScaleFactor);
                        }
                    }
                }
                processingScale = false;
            }
        }

        /// <summary>
        /// Runs from the KeepAspectRatio setter and brings all four displayed values in line with
        /// the new mode.
        /// </summary>
        private void ScaleFactor_CheckedChanged()
        {
            xScaleFactor = XScaleFactor;
            // Turning the lock on disables Y entry and copies X into Y. Turning it off re-enables
            // Y entry and derives Y from the Height currently shown over the original height, with
            // the same protected-constant substitution as ApplyHeight.
            if (KeepAspectRatio)
            {
                EnableYScaleFactor = false;
                yScaleFactor = xScaleFactor;
            }
            else
            {
                EnableYScaleFactor = true;
                yScaleFactor = ((height == ProtectedConstants.GetSingle(101579)) ? ProtectedConstants.GetSingle(101583) : (Height / height));
            }
            // Example: original size 200 by 100, X 1.5 and Height 120 shown; turning the lock on
            // sets Y to 1.5 and Height to 150.
            XScaleFactor = ScaleX;
            YScaleFactor = ScaleY;
            Width = ScaleX * width;
            Height = ScaleY * height;
            // Not guarded by processingScale, so it runs even during an Apply pass.
            if (IsWithinLimits())
            {
                if (scaleFactorChanged != null)
                {
                    scaleFactorChanged(this, new EventArgs());
                }
                RaisePropertyChanged(() => Width);
                RaisePropertyChanged(() => Height);
                RaisePropertyChanged(() => XScaleFactor);
                RaisePropertyChanged(() => YScaleFactor);
            }
        }

        /// <summary>
        /// True only when both scales lie within MinScale..MaxScale and both lengths within
        /// MinLength..MaxLength, all bounds inclusive. It reads the store-backed values, not the
        /// committed fields.
        /// </summary>
        private bool IsWithinLimits()
        {
            bool result = default(bool);
            result = false;
            if (XScaleFactor >= MinScale && XScaleFactor <= MaxScale)
            {
                if (YScaleFactor >= MinScale && YScaleFactor <= MaxScale && Width >= MinLength && Width <= MaxLength && Height >= MinLength && Height <= MaxLength)
                {
                    result = true;
                }
            }
            return result;
        }

        public event EventHandler ScaleFactorChanged
		{
			add
			{
				// Lock-free subscribe: combines the handler with a snapshot and swaps the result
				// in only if the field still holds that snapshot, retrying otherwise, so
				// concurrent add and remove calls are not lost.
				EventHandler eventHandler = scaleFactorChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.scaleFactorChanged, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			remove
			{
				// Same compare-and-swap retry loop as add, removing the handler instead.
				EventHandler eventHandler = scaleFactorChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.scaleFactorChanged, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// Same lock-free pattern as ScaleFactorChanged, over the reference position handler field.
		/// </summary>
		public event EventHandler ReferanceLocationChanged
		{
			add
			{
				EventHandler eventHandler = referancePositionChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.referancePositionChanged, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = referancePositionChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.referancePositionChanged, value2, eventHandler2);
				}
				while ((object)eventHandler != eventHandler2);
			}
		}

        public DialogResult ShowFormModal()
        {
            bool? flag = default(bool?);
            // A new view is built on each call and bound to this object, so its fields edit this
            // dialog's store values.
            win = new ScaleFactorView();
            win.DataContext = this;
            flag = WindowHelper.ShowDialog(win);
            // A true result maps to OK and a false result to Cancel.
            if ((bool)flag)
            {
                return DialogResult.OK;
            }
            return DialogResult.Cancel;
        }

        public void CloseForm()
        {
            if (win != null)
            {
                win.Close();
            }
        }

        /// <summary>
        /// Must run before the dialog is shown. It resets every value, so it can be called again to
        /// reuse the object.
        /// </summary>
        public void Initialize(Ixtador.Forms.Cad.IActionReceiver actReceiver, float width, float height, bool alwaysMaintainAspectRatio)
        {
            this.actReceiver = actReceiver;
            // Both entry switches are re-enabled first, so a lock from an earlier Initialize does
            // not carry over.
            EnableKeepAspRatio = true;
            EnableYScaleFactor = true;
            if (alwaysMaintainAspectRatio)
            {
                // Setting KeepAspectRatio runs ScaleFactor_CheckedChanged, which disables Y entry;
                // the checkbox is then disabled so the user cannot clear the lock. The values
                // computed there are overwritten below.
                KeepAspectRatio = true;
                EnableKeepAspRatio = false;
            }
            this.width = width;
            this.height = height;
            Width = this.width;
            Height = this.height;
            // Both scales start at 1 in the committed fields and in the store, so the displayed
            // Width and Height equal the original size.
            xScaleFactor = 1f;
            yScaleFactor = 1f;
            XScaleFactor = 1f;
            YScaleFactor = 1f;
            // The limits are announced as well, so the view reads the length bounds after
            // Initialize.
            RaisePropertyChanged(() => Width);
            RaisePropertyChanged(() => Height);
            RaisePropertyChanged(() => XScaleFactor);
            RaisePropertyChanged(() => YScaleFactor);
            RaisePropertyChanged(() => KeepAspectRatio);
            RaisePropertyChanged(() => MaxLength);
            RaisePropertyChanged(() => MinLength);
            // Clears the guard so the first edit is processed.
            processingScale = false;
        }

        /// <summary>
        /// The type comes from a protected constant cast to CanvasDialogType.
        /// </summary>
        public CanvasDialogType DialogType
        {
            get
            {
                return (CanvasDialogType)ProtectedConstants.GetInt32(101643);
            }
        }

        /// <summary>
        /// Committed horizontal scale from the last accepted edit or mode change; 1 right after
        /// Initialize.
        /// </summary>
        public float ScaleX
        {
            get
            {
                return xScaleFactor;
            }
        }

        public float ScaleY
        {
            get
            {
                return yScaleFactor;
            }
        }

        /// <summary>
        /// Each On handler only forwards to its Apply method, which holds the guard and the
        /// validation logic.
        /// </summary>
        private void OnXScaleFactorChanged(InputValidationArgs<float> args)
        {
            ApplyXScaleFactor(args);
        }

        private void OnYScaleFactorChanged(InputValidationArgs<float> args)
        {
            ApplyYScaleFactor(args);
        }

        private void OnWidthChanged(InputValidationArgs<float> args)
        {
            ApplyWidth(args);
        }

        private void OnHeightChanged(InputValidationArgs<float> args)
        {
            ApplyHeight(args);
        }
    }
}
