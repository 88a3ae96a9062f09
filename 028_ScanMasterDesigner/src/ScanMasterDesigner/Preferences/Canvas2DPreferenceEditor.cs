/*
 * Backs the 2D canvas page of the preferences dialog. It keeps editable copies of the canvas
 * colors, grid spacings, nudge settings and zoom direction in the property store of
 * PropertyStoreViewModelBase, and uses the colors to drive a private preview canvas. The
 * constructor builds that canvas first and then copies in the current values from
 * applicationService.ApplicationPreference. The Use Defaults command brings in the default colors,
 * and CommitValues writes the edited values back. Color setters write to the store and then
 * repaint the preview, while the other setters touch only the store, and every member reports an
 * exception to ErrorReporter and rethrows it.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Forms.Cad;
using IxtadorForms = Ixtador.Forms;
using Ixtador.Framework;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace ScanMasterDesigner.Preferences
{
	/// <summary>
	/// Acts as both the page editor and its own view model: ViewModel returns this instance, so the
	/// view built by Template can work against these properties and Canvas directly.
	/// </summary>
	internal class Canvas2DPreferenceEditor : PropertyStoreViewModelBase, IProjectTypePreferenceEditor, IDisposable
	{
		/// <summary>
		/// Holds the live preferences: read on load and by LoadDefaults, written by CommitValues,
		/// and restored to its own saved values at the end of LoadDefaults.
		/// </summary>
		private IApplicationService applicationService;
		/// <summary>
		/// Preview canvas owned by this editor: created in InitializeCanvas, recolored by the color
		/// setters and ApplyColorsToCanvas, and disposed in Dispose(bool).
		/// </summary>
		private IxtadorForms.Canvas canvas;
		/// <summary>
		/// Set at the end of Dispose(bool) from a pooled value; its 0 or 1 form is compared on the
		/// next call.
		/// </summary>
		private bool disposed;
		/// <summary>
		/// Order matters here: the color setters reached from LoadValues dereference canvas, so
		/// InitializeCanvas must run first or the first setter would throw a
		/// NullReferenceException.
		/// </summary>
		public Canvas2DPreferenceEditor(IApplicationService applicationService)
		{
			this.applicationService = applicationService;
			InitializeCanvas();
			LoadValues();
		}
		/// <summary>
		/// Exposes the same object as the canvas field through ICanvas; the setters and
		/// ApplyColorsToCanvas call UpdateDrawing through this property.
		/// </summary>
		public ICanvas Canvas
		{
			get
			{
				ICanvas result = default(ICanvas);
				try
				{
					result = canvas;
					return result;
				}
				catch (Exception ex)
				{
					// Reports the value assigned so far, which is still the default if the failure
					// came first, then rethrows with a bare throw so the original stack trace is
					// kept; every member below follows this pattern.
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
		}
		/// <summary>
		/// Recomputed from UserManager for the TwoDCanvasSettings rule on every read rather than
		/// cached, so a change in the user's rights shows up on the next read.
		/// </summary>
		public bool IsPropertyEditable
		{
			get
			{
				bool result = default(bool);
				try
				{
					result = UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.TwoDCanvasSettings);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
		}
		public Color CanvasBackgroundColor
		{
			get
			{
				Color result = default(Color);
				try
				{
					// The lambda identifies which stored entry to read; the same store pattern
					// backs every editable property below.
					result = base.GetFromStore(() => CanvasBackgroundColor);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => CanvasBackgroundColor, value);
					// The canvas gets the value read back through the getter from the store, not
					// the raw value argument; UpdateDrawing then repaints the preview.
					canvas.Environment.CanvasBackgroundColor = IxtadorColor.GetIxtadorColor(CanvasBackgroundColor);
					Canvas.UpdateDrawing();
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public Color GridLineColor
		{
			get
			{
				Color result = default(Color);
				try
				{
					result = base.GetFromStore(() => GridLineColor);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => GridLineColor, value);
					// Grid line color goes to GridInfo.GridColor, under GridInfo rather than
					// directly on Environment as the background color is.
					canvas.Environment.GridInfo.GridColor = IxtadorColor.GetIxtadorColor(GridLineColor);
					Canvas.UpdateDrawing();
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public Color GridAxisColor
		{
			get
			{
				Color result = default(Color);
				try
				{
					result = base.GetFromStore(() => GridAxisColor);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => GridAxisColor, value);
					// The axis color is set on Environment itself, not on GridInfo, even though
					// the property name mentions the grid.
					canvas.Environment.AxisColor = IxtadorColor.GetIxtadorColor(GridAxisColor);
					Canvas.UpdateDrawing();
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public Color RulerBackgroundColor
		{
			get
			{
				Color result = default(Color);
				try
				{
					result = base.GetFromStore(() => RulerBackgroundColor);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => RulerBackgroundColor, value);
					canvas.Environment.RulerInfo.RulerBackgroundColor = IxtadorColor.GetIxtadorColor(RulerBackgroundColor);
					Canvas.UpdateDrawing();
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public Color RulerTextColor
		{
			get
			{
				Color result = default(Color);
				try
				{
					result = base.GetFromStore(() => RulerTextColor);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => RulerTextColor, value);
					// RulerTextColor is applied as the ruler's tick color; no separate text color
					// is set on the canvas.
					canvas.Environment.RulerInfo.RulerTickColor = IxtadorColor.GetIxtadorColor(RulerTextColor);
					Canvas.UpdateDrawing();
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public float GridSpaceInchMode
		{
			get
			{
				float result = default(float);
				try
				{
					result = base.GetFromStore(() => GridSpaceInchMode);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					// Only the store is written: grid spacings do not change the preview, whose
					// spacing comes from InitializeCanvas.
					base.SetToStore(() => GridSpaceInchMode, value);
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public float GridSpaceInMillimeterMode
		{
			get
			{
				float result = default(float);
				try
				{
					result = base.GetFromStore(() => GridSpaceInMillimeterMode);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => GridSpaceInMillimeterMode, value);
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public bool CanvasZoomDirection
		{
			get
			{
				bool result = default(bool);
				try
				{
					result = base.GetFromStore(() => CanvasZoomDirection);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					// Like the grid and nudge settings, the zoom direction lives only in the store
					// and has no effect on the preview canvas.
					base.SetToStore(() => CanvasZoomDirection, value);
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public NudgeMode NudgeMode
		{
			get
			{
				NudgeMode result = default(NudgeMode);
				try
				{
					result = base.GetFromStore(() => NudgeMode);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => NudgeMode, value);
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public float NudgeDistanceInMMMode
		{
			get
			{
				float result = default(float);
				try
				{
					result = base.GetFromStore(() => NudgeDistanceInMMMode);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => NudgeDistanceInMMMode, value);
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public float NudgeDistanceInInchMode
		{
			get
			{
				float result = default(float);
				try
				{
					result = base.GetFromStore(() => NudgeDistanceInInchMode);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => NudgeDistanceInInchMode, value);
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public float NudgeDistanceInPixels
		{
			get
			{
				float result = default(float);
				try
				{
					result = base.GetFromStore(() => NudgeDistanceInPixels);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
			set
			{
				try
				{
					base.SetToStore(() => NudgeDistanceInPixels, value);
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)value);
					throw;
				}
			}
		}
		public DelegateCommand UseDefaultsCommand
		{
			get
			{
				DelegateCommand result = default(DelegateCommand);
				try
				{
					// A new DelegateCommand wrapping OnUseDefaults is built on every read, so each
					// read returns a different instance.
					result = new DelegateCommand(OnUseDefaults);
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
		}
		/// <summary>
		/// Copies every editable value from the live preferences into the store. Grid spacings come
		/// from ApplicationPreference directly and the rest from TwoDCanvasPreferences. Colors go
		/// first through LoadColors, which repaints, and ApplyColorsToCanvas runs once more at the
		/// end.
		/// </summary>
		private void LoadValues()
		{
			try
			{
				LoadColors();
				GridSpaceInchMode = applicationService.ApplicationPreference.GridSpacingInchModeIn2D;
				GridSpaceInMillimeterMode = applicationService.ApplicationPreference.GridSpacingMMModeIn2D;
				NudgeMode = applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeMode;
				NudgeDistanceInInchMode = applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInInchMode;
				NudgeDistanceInMMMode = applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInMMMode;
				NudgeDistanceInPixels = applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInPixels;
				CanvasZoomDirection = applicationService.ApplicationPreference.TwoDCanvasPreferences.CanvasZoomDirection;
				ApplyColorsToCanvas();
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, (object)this);
				throw;
			}
		}
		/// <summary>
		/// Used at startup and by LoadDefaults. Each assignment goes through a color setter, so the
		/// preview is repainted after each of the five colors and once more by ApplyColorsToCanvas.
		/// </summary>
		private void LoadColors()
		{
			try
			{
				CanvasBackgroundColor = applicationService.ApplicationPreference.TwoDCanvasPreferences.CanvasBackgroundColor;
				GridLineColor = applicationService.ApplicationPreference.TwoDCanvasPreferences.GridLineColor;
				GridAxisColor = applicationService.ApplicationPreference.TwoDCanvasPreferences.GridAxisColor;
				RulerBackgroundColor = applicationService.ApplicationPreference.TwoDCanvasPreferences.RulerBackgroundColor;
				RulerTextColor = applicationService.ApplicationPreference.TwoDCanvasPreferences.RulerTextColor;
				ApplyColorsToCanvas();
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, (object)this);
				throw;
			}
		}
		/// <summary>
		/// Pushes all five stored colors onto the preview in one pass and repaints once;
		/// IxtadorColor.GetIxtadorColor converts each System.Drawing.Color read through the
		/// getters.
		/// </summary>
		public void ApplyColorsToCanvas()
		{
			try
			{
				canvas.Environment.CanvasBackgroundColor = IxtadorColor.GetIxtadorColor(CanvasBackgroundColor);
				canvas.Environment.GridInfo.GridColor = IxtadorColor.GetIxtadorColor(GridLineColor);
				canvas.Environment.AxisColor = IxtadorColor.GetIxtadorColor(GridAxisColor);
				canvas.Environment.RulerInfo.RulerBackgroundColor = IxtadorColor.GetIxtadorColor(RulerBackgroundColor);
				canvas.Environment.RulerInfo.RulerTickColor = IxtadorColor.GetIxtadorColor(RulerTextColor);
				Canvas.UpdateDrawing();
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, (object)this);
				throw;
			}
		}
		/// <summary>
		/// Builds the preview canvas with its size, docking, grid box, grid spacing and viewport
		/// all taken from ConstantPool, not from the user's preferences.
		/// </summary>
		private void InitializeCanvas()
		{
			// Declared outside the try so the catch can report it; it is still 0 if an earlier
			// step fails.
			float gridSpacing = default(float);
			try
			{
				canvas = new IxtadorForms.Canvas();
				canvas.Width = ConstantPool.GetInt32(13060);
				canvas.Height = ConstantPool.GetInt32(13064);
				canvas.Dock = (DockStyle)ConstantPool.GetInt32(13068);
				gridSpacing = ConstantPool.GetSingle(13072);
				canvas.Environment.GridInfo.GridBox.Center.X = ConstantPool.GetSingle(13076);
				canvas.Environment.GridInfo.GridBox.Center.Y = ConstantPool.GetSingle(13080);
				canvas.Environment.GridInfo.GridBox.LowerLeftPoint.X = ConstantPool.GetSingle(13084);
				canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Y = ConstantPool.GetSingle(13088);
				canvas.Environment.GridInfo.GridBox.UpperRightPoint.X = ConstantPool.GetSingle(13092);
				canvas.Environment.GridInfo.GridBox.UpperRightPoint.Y = ConstantPool.GetSingle(13096);
				// The same pooled spacing goes to both SpacingX and SpacingY, so the preview grid
				// has equal spacing on both axes.
				canvas.Environment.GridInfo.SpacingX = gridSpacing;
				canvas.Environment.GridInfo.SpacingY = gridSpacing;
				// Runs last, after the grid box and spacing have been configured.
				Canvas.UpdateViewport(ConstantPool.GetSingle(13100), ConstantPool.GetSingle(13104), ConstantPool.GetSingle(13108));
			}
			catch (Exception ex)
			{
				ErrorReporter.ReportWithValue(ex, (object)this, (object)gridSpacing);
				throw;
			}
		}
		/// <summary>
		/// Reads the defaults without leaving them in the live preferences. LoadColors copies in
		/// only the five colors, so grid spacings, nudge settings and zoom direction keep whatever
		/// the editor currently holds.
		/// </summary>
		private void LoadDefaults()
		{
			try
			{
				// The shared TwoDCanvasPreferences object is reset only long enough to read the
				// defaults, then its previous values are put back, so nothing changes there until
				// the page is committed.
				var prefs = applicationService.ApplicationPreference.TwoDCanvasPreferences;
				Color savedCanvasBackgroundColor = prefs.CanvasBackgroundColor;
				Color savedGridLineColor = prefs.GridLineColor;
				Color savedGridAxisColor = prefs.GridAxisColor;
				Color savedRulerBackgroundColor = prefs.RulerBackgroundColor;
				Color savedRulerTextColor = prefs.RulerTextColor;
				NudgeMode savedNudgeMode = prefs.NudgeMode;
				float savedNudgeDistanceInInchMode = prefs.NudgeDistanceInInchMode;
				float savedNudgeDistanceInMMMode = prefs.NudgeDistanceInMMMode;
				float savedNudgeDistanceInPixels = prefs.NudgeDistanceInPixels;
				bool savedCanvasZoomDirection = prefs.CanvasZoomDirection;
				// Resets the shared object in place; from here until the finally block its values
				// are the defaults.
				prefs.LoadDefaults();
				// The finally restores the saved values even if LoadColors throws, so a failure
				// there cannot leave the defaults in the live preferences.
				try
				{
					LoadColors();
				}
				finally
				{
					// Restores exactly the ten values captured above, in the same set.
					prefs.CanvasBackgroundColor = savedCanvasBackgroundColor;
					prefs.GridLineColor = savedGridLineColor;
					prefs.GridAxisColor = savedGridAxisColor;
					prefs.RulerBackgroundColor = savedRulerBackgroundColor;
					prefs.RulerTextColor = savedRulerTextColor;
					prefs.NudgeMode = savedNudgeMode;
					prefs.NudgeDistanceInInchMode = savedNudgeDistanceInInchMode;
					prefs.NudgeDistanceInMMMode = savedNudgeDistanceInMMMode;
					prefs.NudgeDistanceInPixels = savedNudgeDistanceInPixels;
					prefs.CanvasZoomDirection = savedCanvasZoomDirection;
				}
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, (object)this);
				throw;
			}
		}
		public string CategoryName
		{
			get
			{
				string result = default(string);
				try
				{
					// Localized heading of the group under which this page is listed.
					result = ScanMasterDesigner.LocalizingResources.ApplicationPreferences_Editors;
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
		}
		/// <summary>
		/// The only place where edits reach the live preferences; each value is read back from the
		/// store through its getter. Grid spacings go to ApplicationPreference and the rest to
		/// TwoDCanvasPreferences. ValidateValues is not called from here.
		/// </summary>
		public void CommitValues()
		{
			try
			{
				applicationService.ApplicationPreference.TwoDCanvasPreferences.CanvasBackgroundColor = CanvasBackgroundColor;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.GridAxisColor = GridAxisColor;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.GridLineColor = GridLineColor;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.RulerBackgroundColor = RulerBackgroundColor;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.RulerTextColor = RulerTextColor;
				applicationService.ApplicationPreference.GridSpacingInchModeIn2D = GridSpaceInchMode;
				applicationService.ApplicationPreference.GridSpacingMMModeIn2D = GridSpaceInMillimeterMode;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeMode = NudgeMode;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInInchMode = NudgeDistanceInInchMode;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInMMMode = NudgeDistanceInMMMode;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.NudgeDistanceInPixels = NudgeDistanceInPixels;
				applicationService.ApplicationPreference.TwoDCanvasPreferences.CanvasZoomDirection = CanvasZoomDirection;
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, (object)this);
				throw;
			}
		}
		public string ItemName
		{
			get
			{
				string result = default(string);
				try
				{
					// Localized name of this page, paired with CategoryName.
					result = ScanMasterDesigner.LocalizingResources.ApplicationPreferences_Canvas2D;
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
					throw;
				}
			}
		}
		/// <summary>
		/// Inspects none of the edited values; the result comes only from comparing a pooled
		/// constant with zero.
		/// </summary>
		public bool ValidateValues()
		{
			bool result = default(bool);
			try
			{
				result = ConstantPool.GetInt32(13124) != 0;
				return result;
			}
			catch (Exception ex)
			{
				ErrorReporter.ReportWithValue(ex, (object)this, (object)result);
				throw;
			}
		}
		/// <summary>
		/// Builds a fresh DataTemplate on every read whose visual tree is a single
		/// Canvas2DPreferenceView. The three locals are declared before the try so the catch can
		/// report whichever ones were assigned.
		/// </summary>
		public System.Windows.DataTemplate Template
		{
			get
			{
				System.Windows.DataTemplate template = default(System.Windows.DataTemplate);
				FrameworkElementFactory frameworkElementFactory = default(FrameworkElementFactory);
				System.Windows.DataTemplate result = default(System.Windows.DataTemplate);
				try
				{
					template = new System.Windows.DataTemplate();
					frameworkElementFactory = new FrameworkElementFactory(typeof(Canvas2DPreferenceView));
					template.VisualTree = frameworkElementFactory;
					result = template;
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValues(ex, (object)this, (object)template, (object)frameworkElementFactory, (object)result);
					throw;
				}
			}
		}
		public object ViewModel
		{
			get
			{
				object result = default(object);
				try
				{
					// Returns the editor itself, so the view's model and this preference editor
					// are the same object.
					result = this;
					return result;
				}
				catch (Exception ex)
				{
					ErrorReporter.ReportWithValue(ex, (object)this, result);
					throw;
				}
			}
		}
		/// <summary>
		/// Explicit implementation, so a caller must hold an IDisposable reference to dispose.
		/// GC.SuppressFinalize runs after Dispose(bool), although the class declares no finalizer.
		/// </summary>
		void IDisposable.Dispose()
		{
			try
			{
				Dispose(ConstantPool.GetInt32(13128) != 0);
				GC.SuppressFinalize((object)this);
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, (object)this);
				throw;
			}
		}
		protected virtual void Dispose(bool disposing)
		{
			bool notYetDisposed = default(bool);
			bool flag = default(bool);
			try
			{
				// The canvas is disposed only when disposing is true and the disposed flag, taken
				// as 0 or 1, equals a pooled value.
				notYetDisposed = ((disposed ? 1 : 0) == ConstantPool.GetInt32(13132));
				if (notYetDisposed)
				{
					flag = disposing;
					if (flag)
					{
						canvas.Dispose();
					}
				}
				// Overwritten from another pooled value whichever branch ran above.
				disposed = ConstantPool.GetInt32(13136) != 0;
			}
			catch (Exception ex)
			{
				// Reports the argument and both branch flags so a failure shows which path was
				// taken.
				ErrorReporter.ReportWithValues(ex, (object)this, (object)disposing, (object)notYetDisposed, (object)flag);
				throw;
			}
		}
		/// <summary>
		/// Handler behind UseDefaultsCommand. An exception is reported once inside LoadDefaults and
		/// again here before it is rethrown.
		/// </summary>
		private void OnUseDefaults()
		{
			try
			{
				LoadDefaults();
			}
			catch (Exception ex)
			{
				ErrorReporter.Report(ex, (object)this);
				throw;
			}
		}
	}
}
