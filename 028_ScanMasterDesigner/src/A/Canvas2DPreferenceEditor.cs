/*
 * Backs the 2D canvas page of the application preferences. It keeps editable copies of five canvas
 * colours, two grid spacings, a nudge mode, three nudge distances and a zoom direction in the
 * base-class property store, and shows the colours on a canvas it creates and exposes. The
 * constructor builds that canvas first and then copies the current preferences in through the
 * property setters; each colour setter also pushes the converted colour to the canvas environment
 * and redraws it. The shared preferences are written only in CommitValues, apart from the
 * temporary reset in RestoreDefaults. Every method and accessor except the constructor catches any
 * exception, passes it with this instance to CBL.A or CBL.D, and rethrows it with its stack
 * intact.
 */
namespace A
{
    using global::ScanMasterDesigner;
    using global::ScanMasterDesigner.ApplicationPreferenceControls.View;
    using global::ScanMasterDesigner.Framework;
    using global::ScanMasterDesigner.Framework.UsersAndGroups;
    using global::ScanMasterDesigner.Framework.Wpf;
    using Ixtador.Forms;
    using Ixtador.Forms.Cad;
    using System;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Forms;

    /// <summary>
    /// Serves as both the editor and its own view model; the twelve edited values live in the
    /// base-class store rather than in fields here, so only the service, the canvas and the
    /// disposal flag are held directly.
    /// </summary>
    internal class Canvas2DPreferenceEditor : PropertyStoreViewModelBase, IProjectTypePreferenceEditor, IDisposable
    {
        /// <summary>
        /// Supplies ApplicationPreference for loading, restoring and committing. It is not checked,
        /// so a null service makes construction throw at the first preference read in LoadColors.
        /// </summary>
        private IApplicationService applicationService;
        /// <summary>
        /// Created in InitializeCanvas and released in Dispose. Every colour setter and
        /// ApplyCanvasColors dereference it, so it must exist before any colour is assigned.
        /// </summary>
        private global::Ixtador.Forms.Canvas canvas;
        /// <summary>
        /// Guards Dispose(bool) so the canvas is disposed at most once while this flag is set.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// InitializeCanvas must run before LoadValues, because LoadValues assigns colours whose
        /// setters write to this.canvas; reversed, the first colour setter would hit a null canvas.
        /// </summary>
        public Canvas2DPreferenceEditor(IApplicationService applicationService)
        {
            this.applicationService = applicationService;
            this.InitializeCanvas();
            this.LoadValues();
        }

        /// <summary>
        /// Returns the same canvas field typed as ICanvas; the setters and ApplyCanvasColors call
        /// UpdateDrawing and UpdateViewport through this property.
        /// </summary>
        public ICanvas Canvas
        {
            get
            {
                try
                {
                    return this.canvas;
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Asks UserManager on every read instead of caching, so the result follows the current
        /// user's rights at the moment it is read.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.TwoDCanvasSettings);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
        }

        public System.Drawing.Color CanvasBackgroundColor
        {
            get
            {
                try
                {
                    // Reads the value from the base store, passing a lambda that refers to this
                    // same property; the other store-backed properties follow the same pattern.
                    return base.GetFromStore<System.Drawing.Color>(()=> this.CanvasBackgroundColor);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Stores first, then reads back through the getter for the canvas, so the
                    // canvas shows what the store holds rather than the raw argument.
                    base.SetToStore<System.Drawing.Color>(()=> this.CanvasBackgroundColor, value);
                    // The System.Drawing colour is converted with IxtadorColor.GetIxtadorColor
                    // because the canvas environment takes that library's colour type.
                    this.canvas.Environment.CanvasBackgroundColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.CanvasBackgroundColor);
                    // Redraws immediately, so each single colour change shows on the canvas before
                    // anything is committed.
                    Canvas.UpdateDrawing();
                }
                catch (Exception exception)
                {
                    // Setters pass the rejected value along with the exception, unlike getters,
                    // which pass only this instance.
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        public System.Drawing.Color GridLineColor
        {
            get
            {
                try
                {
                    return base.GetFromStore<System.Drawing.Color>(()=> this.GridLineColor);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<System.Drawing.Color>(()=> this.GridLineColor, value);
                    // Grid lines map to GridInfo.GridColor, while the axis colour below goes to
                    // the environment itself.
                    this.canvas.Environment.GridInfo.GridColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.GridLineColor);
                    Canvas.UpdateDrawing();
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        public System.Drawing.Color GridAxisColor
        {
            get
            {
                try
                {
                    return base.GetFromStore<System.Drawing.Color>(()=> this.GridAxisColor);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<System.Drawing.Color>(()=> this.GridAxisColor, value);
                    this.canvas.Environment.AxisColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.GridAxisColor);
                    Canvas.UpdateDrawing();
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        public System.Drawing.Color RulerBackgroundColor
        {
            get
            {
                try
                {
                    return base.GetFromStore<System.Drawing.Color>(()=> this.RulerBackgroundColor);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<System.Drawing.Color>(()=> this.RulerBackgroundColor, value);
                    // Ruler colours go to RulerInfo; the ruler text colour is applied as the tick
                    // colour.
                    this.canvas.Environment.RulerInfo.RulerBackgroundColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.RulerBackgroundColor);
                    Canvas.UpdateDrawing();
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        public System.Drawing.Color RulerTextColor
        {
            get
            {
                try
                {
                    return base.GetFromStore<System.Drawing.Color>(()=> this.RulerTextColor);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<System.Drawing.Color>(()=> this.RulerTextColor, value);
                    this.canvas.Environment.RulerInfo.RulerTickColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.RulerTextColor);
                    Canvas.UpdateDrawing();
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The spacing, nudge and zoom setters only update the store and never touch the canvas, so
        /// changing them does not alter the grid spacing set in InitializeCanvas.
        /// </summary>
        public float GridSpaceInchMode
        {
            get
            {
                try
                {
                    return base.GetFromStore<float>(()=> this.GridSpaceInchMode);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<float>(()=> this.GridSpaceInchMode, value);
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        public float GridSpaceInMillimeterMode
        {
            get
            {
                try
                {
                    return base.GetFromStore<float>(()=> this.GridSpaceInMillimeterMode);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<float>(()=> this.GridSpaceInMillimeterMode, value);
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Kept as a plain bool copied to and from TwoDCanvasPreferences.CanvasZoomDirection;
        /// nothing here interprets its meaning.
        /// </summary>
        public bool CanvasZoomDirection
        {
            get
            {
                try
                {
                    return base.GetFromStore<bool>(()=> this.CanvasZoomDirection);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<bool>(()=> this.CanvasZoomDirection, value);
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Stored alongside all three nudge distances; no code here picks a distance based on the
        /// mode.
        /// </summary>
        public NudgeMode NudgeMode
        {
            get
            {
                try
                {
                    return base.GetFromStore<NudgeMode>(()=> this.NudgeMode);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<NudgeMode>(()=> this.NudgeMode, value);
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        public float NudgeDistanceInMMMode
        {
            get
            {
                try
                {
                    return base.GetFromStore<float>(()=> this.NudgeDistanceInMMMode);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<float>(()=> this.NudgeDistanceInMMMode, value);
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        public float NudgeDistanceInInchMode
        {
            get
            {
                try
                {
                    return base.GetFromStore<float>(()=> this.NudgeDistanceInInchMode);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<float>(()=> this.NudgeDistanceInInchMode, value);
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        public float NudgeDistanceInPixels
        {
            get
            {
                try
                {
                    return base.GetFromStore<float>(()=> this.NudgeDistanceInPixels);
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<float>(()=> this.NudgeDistanceInPixels, value);
                }
                catch (Exception exception)
                {
                    CBL.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each read builds a new DelegateCommand bound to OnUseDefaults, so two reads never return
        /// the same instance.
        /// </summary>
        public DelegateCommand UseDefaultsCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(new Action(this.OnUseDefaults));
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Called once from the constructor, after InitializeCanvas. It loads the colours first and
        /// then the spacing, nudge and zoom values, all through the setters, so the store holds
        /// every current preference.
        /// </summary>
        private void LoadValues()
        {
            try
            {
                this.LoadColors();
                // Grid spacings come from ApplicationPreference directly, not from
                // TwoDCanvasPreferences like the other values, and CommitValues writes them back
                // to the same place.
                this.GridSpaceInchMode = this.applicationService.ApplicationPreference.GridSpacingInchModeIn2D;
                this.GridSpaceInMillimeterMode = this.applicationService.ApplicationPreference.GridSpacingMMModeIn2D;
                this.NudgeMode = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeMode;
                this.NudgeDistanceInInchMode = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInInchMode;
                this.NudgeDistanceInMMMode = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInMMMode;
                this.NudgeDistanceInPixels = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInPixels;
                this.CanvasZoomDirection = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.CanvasZoomDirection;
                // Applies the colours again after LoadColors has already done so. For example, one
                // construction redraws seven times: five times from the colour setters, once in
                // LoadColors and once here.
                this.ApplyCanvasColors();
            }
            catch (Exception exception)
            {
                CBL.A(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Shared by LoadValues and RestoreDefaults; it reads whatever TwoDCanvasPreferences holds
        /// at that moment, so in RestoreDefaults it picks up the defaults LoadDefaults has just
        /// set.
        /// </summary>
        private void LoadColors()
        {
            try
            {
                this.CanvasBackgroundColor = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.CanvasBackgroundColor;
                this.GridLineColor = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.GridLineColor;
                this.GridAxisColor = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.GridAxisColor;
                this.RulerBackgroundColor = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.RulerBackgroundColor;
                this.RulerTextColor = this.applicationService.ApplicationPreference.TwoDCanvasPreferences.RulerTextColor;
                this.ApplyCanvasColors();
            }
            catch (Exception exception)
            {
                CBL.A(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Pushes all five stored colours to the canvas in one pass with a single redraw,
        /// independent of which setters ran; it is public so callers can reapply the stored
        /// colours.
        /// </summary>
        public void ApplyCanvasColors()
        {
            try
            {
                this.canvas.Environment.CanvasBackgroundColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.CanvasBackgroundColor);
                this.canvas.Environment.GridInfo.GridColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.GridLineColor);
                this.canvas.Environment.AxisColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.GridAxisColor);
                this.canvas.Environment.RulerInfo.RulerBackgroundColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.RulerBackgroundColor);
                this.canvas.Environment.RulerInfo.RulerTickColor = Ixtador.Framework.IxtadorColor.GetIxtadorColor(this.RulerTextColor);
                Canvas.UpdateDrawing();
            }
            catch (Exception exception)
            {
                CBL.A(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Builds the canvas and fixes its size, docking, grid box, grid spacing and viewport from
        /// DAL values. None of these come from the stored preferences.
        /// </summary>
        private void InitializeCanvas()
        {
            // Declared outside the try so the catch can pass it to CBL.D; it is still 0 if
            // anything fails before the spacing is read.
            float num = 0;
            try
            {
                // Replaces the field outright; the constructor calls this only once, so one canvas
                // exists per editor.
                this.canvas = new Ixtador.Forms.Canvas();
                this.canvas.Width = DAL.A(8860);
                this.canvas.Height = DAL.A(8864);
                this.canvas.Dock = (DockStyle)DAL.A(8868);
                num = DAL.sj(8872);
                this.canvas.Environment.GridInfo.GridBox.Center.X = DAL.sj(8876);
                this.canvas.Environment.GridInfo.GridBox.Center.Y = DAL.sj(8880);
                this.canvas.Environment.GridInfo.GridBox.LowerLeftPoint.X = DAL.sj(8884);
                this.canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Y = DAL.sj(8888);
                this.canvas.Environment.GridInfo.GridBox.UpperRightPoint.X = DAL.sj(8892);
                this.canvas.Environment.GridInfo.GridBox.UpperRightPoint.Y = DAL.sj(8896);
                // X and Y spacing both take the same value, so the grid cells are square.
                this.canvas.Environment.GridInfo.SpacingX = num;
                this.canvas.Environment.GridInfo.SpacingY = num;
                // Called last, after the grid box and spacing are in place, through the ICanvas
                // view of the new canvas.
                Canvas.UpdateViewport(DAL.sj(8900), DAL.sj(8904), DAL.sj(8908));
            }
            catch (Exception exception)
            {
                CBL.D(exception, this, num);
                throw;
            }
        }

        /// <summary>
        /// LoadDefaults resets the shared preferences object only long enough to read the defaults;
        /// its earlier values are then put back, so nothing changes there before CommitValues.
        /// Only the colours are read into the store, so the grid spacing, nudge and zoom
        /// values in the editor stay as they were. A later CommitValues writes those values
        /// together with the default colours.
        /// </summary>
        private void RestoreDefaults()
        {
            try
            {
                // Read once, so the snapshot, LoadDefaults and the restore all act on this same
                // reference.
                var prefs = this.applicationService.ApplicationPreference.TwoDCanvasPreferences;
                var background = prefs.CanvasBackgroundColor;
                var gridLine = prefs.GridLineColor;
                var gridAxis = prefs.GridAxisColor;
                var rulerBackground = prefs.RulerBackgroundColor;
                var rulerText = prefs.RulerTextColor;
                var nudgeMode = prefs.NudgeMode;
                var nudgeInch = prefs.NudgeDistanceInInchMode;
                var nudgeMM = prefs.NudgeDistanceInMMMode;
                var nudgePixels = prefs.NudgeDistanceInPixels;
                var zoomDirection = prefs.CanvasZoomDirection;
                // The finally block below puts the ten snapshot values back even if LoadDefaults
                // or LoadColors throws; the exception still reaches the outer catch afterwards.
                try
                {
                    prefs.LoadDefaults();
                    // Copies the five default colours into the store through the setters, each of
                    // which redraws, then applies them together once more.
                    this.LoadColors();
                }
                finally
                {
                    // Restores only the ten values captured above; grid spacing lives on
                    // ApplicationPreference, outside prefs, so it is neither captured nor restored
                    // here.
                    prefs.CanvasBackgroundColor = background;
                    prefs.GridLineColor = gridLine;
                    prefs.GridAxisColor = gridAxis;
                    prefs.RulerBackgroundColor = rulerBackground;
                    prefs.RulerTextColor = rulerText;
                    prefs.NudgeMode = nudgeMode;
                    prefs.NudgeDistanceInInchMode = nudgeInch;
                    prefs.NudgeDistanceInMMMode = nudgeMM;
                    prefs.NudgeDistanceInPixels = nudgePixels;
                    prefs.CanvasZoomDirection = zoomDirection;
                }
            }
            catch (Exception exception)
            {
                CBL.A(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Reads the localized resource on every access, so the name follows the current UI
        /// culture.
        /// </summary>
        public string CategoryName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_Editors;
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies all twelve stored values into the shared preferences. Colours, nudge and zoom go
        /// to TwoDCanvasPreferences and the two grid spacings to ApplicationPreference. It performs
        /// no checks of its own, so ValidateValues is the only gate before committing.
        /// </summary>
        public void CommitValues()
        {
            try
            {
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.CanvasBackgroundColor = this.CanvasBackgroundColor;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.GridAxisColor = this.GridAxisColor;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.GridLineColor = this.GridLineColor;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.RulerBackgroundColor = this.RulerBackgroundColor;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.RulerTextColor = this.RulerTextColor;
                // Inch and millimetre spacings are stored and written separately; no conversion
                // between the two units happens here.
                this.applicationService.ApplicationPreference.GridSpacingInchModeIn2D = this.GridSpaceInchMode;
                this.applicationService.ApplicationPreference.GridSpacingMMModeIn2D = this.GridSpaceInMillimeterMode;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeMode = this.NudgeMode;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInInchMode = this.NudgeDistanceInInchMode;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInMMMode = this.NudgeDistanceInMMMode;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInPixels = this.NudgeDistanceInPixels;
                this.applicationService.ApplicationPreference.TwoDCanvasPreferences.CanvasZoomDirection = this.CanvasZoomDirection;
            }
            catch (Exception exception)
            {
                CBL.A(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Like CategoryName, this is re-read from localized resources on each access.
        /// </summary>
        public string ItemName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_Canvas2D;
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The result comes only from DAL.A(8924) and depends on none of the stored values, so it
        /// is the same however the user has edited them.
        /// </summary>
        public bool ValidateValues()
        {
            try
            {
                return DAL.A(8924) != 0;
            }
            catch (Exception exception)
            {
                CBL.A(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Builds a new DataTemplate on each read, whose visual tree is a single
        /// Canvas2DPreferenceView created through FrameworkElementFactory.
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                FrameworkElementFactory factory = null;
                try
                {
                    DataTemplate template = new DataTemplate();
                    factory = new FrameworkElementFactory(typeof(Canvas2DPreferenceView));
                    template.VisualTree = factory;
                    return template;
                }
                catch (Exception exception)
                {
                    // Passes the factory so the failure can be related to how far construction
                    // got; it is null if the DataTemplate constructor itself threw.
                    CBL.D(exception, this, factory);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns this editor itself, so the object that supplies the template is also the one
        /// handed out as the view model.
        /// </summary>
        public object ViewModel
        {
            get
            {
                try
                {
                    return this;
                }
                catch (Exception exception)
                {
                    CBL.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Implemented explicitly, so it can be called only through an IDisposable reference.
        /// SuppressFinalize runs after Dispose(bool) returns.
        /// </summary>
        void IDisposable.Dispose()
        {
            try
            {
                // The disposing flag comes from DAL.A(8928), so whether the canvas is disposed on
                // this path depends on that value.
                Dispose(DAL.A(8928) != 0);
                GC.SuppressFinalize(this);
            }
            catch (Exception exception)
            {
                CBL.A(exception, this);
                throw;
            }
        }

        /// <summary>
        /// Disposes the canvas only when not yet disposed and disposing is true; otherwise the
        /// canvas is left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        this.canvas.Dispose();
                    }
                }
                // Runs on every call, whether or not the branch above ran, so the flag is always
                // overwritten with the DAL.A(8932) result.
                this.disposed = DAL.A(8932) != 0;
            }
            catch (Exception exception)
            {
                CBL.D(exception, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Target of UseDefaultsCommand; it only forwards to RestoreDefaults, so the defaults reach
        /// the store and canvas but not the shared preferences until CommitValues.
        /// </summary>
        private void OnUseDefaults()
        {
            try
            {
                this.RestoreDefaults();
            }
            catch (Exception exception)
            {
                CBL.A(exception, this);
                throw;
            }
        }
    }
}
