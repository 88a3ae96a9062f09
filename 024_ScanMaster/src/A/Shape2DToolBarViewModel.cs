/*
 * Builds the view model for a toolbar of twenty main shape buttons. Each main button holds one or
 * more sub-buttons whose tooltips, captions, images and InsertingAction values are all set in the
 * constructor. Tooltip texts are looked up by reflection on static properties of ToolTipTitles and
 * UIStrings, keyed by an enum name or a resource string. Every main button's command calls
 * StartInserting with that main button's ButtonAction, which commits the focused element and, if
 * the Modify rule allows it, asks the assigned canvas to start inserting that shape. The canvas
 * must be supplied through Canvas or SetCanvas before any button command runs. Each main button
 * also reports changes in horizontal-button visibility, and the view model folds these into one
 * bindable flag.
 */
using Ixtador.Forms.Cad;
using ScanMaster.Customize;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using System;
using System.Reflection;

namespace A
{
	/// <summary>
	/// Inherits the RaisePropertyChanged used to publish IsHorizontalButtonsVisible. The set of
	/// buttons is fixed once construction finishes; after that only the canvas reference and the
	/// visibility flag change.
	/// </summary>
	internal class Shape2DToolBarViewModel: PropertyStoreViewModelBase
	{
		/// <summary>
		/// Fills ShapeInsertingButtons before any other code can reach the instance, so the array
		/// is never null once construction returns.
		/// </summary>
		public Shape2DToolBarViewModel()
		{
			#region Construct Buttons
			ConstructButtons();
			#endregion
		}

		#region Private Fields
		/// <summary>
		/// Holds the twenty main buttons in the order ShapeInsertingButtons exposes. It is assigned
		/// once, at the end of ConstructButtons, and the getter returns this same array instance.
		/// </summary>
		ScanMasterDesigner.Framework.Wpf.Controls.MainButtonVM[] _shapeInsertingButtons;
		/// <summary>
		/// True when at least one main button reports IsHorizontalButtonVisible. It is false until
		/// the first visibility event, and only OnHorizontalButtonVisibilityChanged writes to it.
		/// </summary>
		bool _isHorizontalButtonsVisible;
		/// <summary>
		/// Target of every insert request. It stays null until Canvas or SetCanvas assigns it, and
		/// StartInserting calls through it, so it must be set before a button command runs.
		/// </summary>
		ICanvas _canvas;
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets/Sets canvas
		/// </summary>
		public ICanvas Canvas
		{
			get { return _canvas; }
			// The setter raises no change notification, so a binding on Canvas does not see a
			// later assignment.
			set { _canvas = value; }
		}

		/// <summary>
		/// Gets shape inserting buttons arrays.
		/// </summary>
		public MainButtonVM[] ShapeInsertingButtons
		{
			get { return _shapeInsertingButtons; }
		}

		/// <summary>
		/// Gets whether the tool bar is enabled.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				// Read on every access and never cached. Nothing in this class raises a change
				// notification for IsEnabled, so a binding sees a permission change only when it
				// reads the property again. This rule, AddRemove.TwoDShapes, is separate from the
				// Modify rule that StartInserting checks.
				return UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.AddRemove.TwoDShapes);
			}
		}
		/// <summary>
		/// Gets whether the horizontal buttons this bar is visible.
		/// </summary>
		public bool IsHorizontalButtonsVisible
		{
			get
			{
				return _isHorizontalButtonsVisible;
			}
		}
		#endregion

		/// <summary>
		/// Looks up a static string property of ToolTipTitles (the tool tip titles) by name, public or not. Returns
		/// string.Empty if no property has that name. Returns null if the property exists but is
		/// not a string. The key is matched exactly and case-sensitively.
		/// </summary>
		static string GetToolTipTitle(string key)
		{
			string result = string.Empty;

			Type resType = typeof(ToolTipTitles);
			// Static without Instance means an instance property of the same name is not found.
			// Public and NonPublic together match static properties of any accessibility.
			PropertyInfo resProperty = resType.GetProperty(key, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (resProperty != null)
			{
				// The null target is allowed because the property is static. The second null
				// passes no index arguments.
				result = resProperty.GetValue(null, null) as string;
			}

			return result;
		}

		/// <summary>
		/// Same lookup as GetToolTipTitle, against UIStrings (the tool tip descriptions). A missing key gives
		/// string.Empty; a non-string property gives null.
		/// </summary>
		static string GetToolTipDescription(string key)
		{
			string result = string.Empty;

			Type resType = typeof(UIStrings);
			// Uses the same binding flags as GetToolTipTitle, so a key resolves under the same
			// rules in both resource types.
			PropertyInfo resProperty = resType.GetProperty(key, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (resProperty != null)
			{
				result = resProperty.GetValue(null, null) as string;
			}

			return result;
		}

		/// <summary>
		/// Takes the action as object and unboxes it to InsertingAction. The cast throws
		/// InvalidCastException if the boxed value is of an unrelated type. Several sub-buttons
		/// cast CustomInsertingType values to InsertingAction when they are built, which keeps the
		/// underlying number.
		/// </summary>
		void StartInserting(object buttonAction)
		{
			// Runs before the permission check, so the focused element is committed even when the
			// insertion is then refused.
			WindowHelper.CommitFocusedElement();
			// Checked at click time and independently of IsEnabled. A user who passes IsEnabled
			// but lacks Modify gets no insertion, and the method simply returns.
			if (UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
			{
				// Canvas must already be set here; a null canvas makes this call throw
				// NullReferenceException.
				Canvas.StartInsertingNewShape((InsertingAction)(buttonAction));
			}
		}

		/// <summary>
		/// Builds each main button in turn: it fills the sub-buttons, wires the command and sets
		/// the main tooltip. Then it subscribes every main button to the visibility handler, and
		/// only at the end stores them in the array. Construction order is not array order:
		/// delayBtn is built second but placed eighteenth.
		/// </summary>
		void ConstructButtons()
		{
			#region Dot
			// Dot main button with a single sub-button. The main button takes both its title and
			// its description from the Dot key.
			MainButtonVM dotBtn = new MainButtonVM();
			dotBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Dot.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Dot.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Dot,
				ImageUri = ScriptHelpTopics.Dot,
				ButtonAction = InsertingAction.Dot
			});
			// The lambda ignores the command parameter and captures dotBtn, so ButtonAction is
			// read when the command executes, not when it is created. Every main button below uses
			// the same pattern.
			dotBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(dotBtn.ButtonAction));
			dotBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Dot.ToString());
			dotBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Dot.ToString());
			#endregion

			#region Delay
			// Delay main button groups three sub-buttons: Delay, WaitForIO and WritePort. Its
			// command and main tooltip are wired before the sub-buttons are added.
			MainButtonVM delayBtn = new MainButtonVM();
			delayBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(delayBtn.ButtonAction));
			delayBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Delay.ToString());
			delayBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Delay.ToString());
			delayBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Delay.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Delay.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Delay,
				ImageUri = ScriptHelpTopics.Delay,
				ButtonAction = InsertingAction.Delay
			});
			delayBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.WaitForIO.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.WaitForIO.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_WaitForIO,
				ImageUri = ScriptHelpTopics.WaitForIO,
				ButtonAction = InsertingAction.WaitForIO
			});
			delayBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.WritePort.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.WritePort.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_WritePort,
				ImageUri = ScriptHelpTopics.WritePort,
				ButtonAction = InsertingAction.WritePort
			});
			#endregion

			#region Line
			// Line main button with LineSLA as sub-button 0 and Line2Pt as sub-button 1. Only the
			// title is set on the main button, from the LineSLA key, so its description keeps
			// MainButtonVM's initial value. The dashed line, circle, arc, polyline, ellipse,
			// elliptical arc and bezier buttons are built the same way.
			MainButtonVM lineBtn = new MainButtonVM();
			lineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.LineSLA.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.LineSLA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Line2Pt,
				ImageUri = ScriptHelpTopics.Line,
				ButtonAction = InsertingAction.LineSLA
			});
			lineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Line2Pt.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.LineSLA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_LineSLA,
				ImageUri = ScriptHelpTopics.Line2PT,
				ButtonAction = InsertingAction.Line2Pt
			});
			lineBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(lineBtn.ButtonAction));
			lineBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.LineSLA.ToString());
			#endregion

			#region DashedLine
			// Dashed line follows the line layout but takes its sub-button titles and ButtonAction
			// values from CustomInsertingType. Its descriptions and main title still use the
			// LineSLA key.
			MainButtonVM dashedLineBtn = new MainButtonVM();
			dashedLineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(CustomInsertingType.DashLineSLA.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.LineSLA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Line2Pt,
				ImageUri = ScriptHelpTopics.DashLine,
				ButtonAction = CustomInsertingType.DashLineSLA
			});
			dashedLineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(CustomInsertingType.DashLine2Pt.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.LineSLA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_LineSLA,
				ImageUri = ScriptHelpTopics.DashLine2PT,
				ButtonAction = CustomInsertingType.DashLine2Pt
			});
			dashedLineBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(dashedLineBtn.ButtonAction));
			dashedLineBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.LineSLA.ToString());
			#endregion

			#region Circle
			// DefaultIndex is set explicitly to 0 only on the circle and arc buttons; every other
			// main button keeps MainButtonVM's initial value.
			MainButtonVM circleByBtn = new MainButtonVM()
			{
				DefaultIndex = 0
			};
			// Circle sub-buttons in index order: Circle2Pt, Circle3Pt, CircleCR, CircleCD,
			// CircleTTR. Each takes its title and description from its own enum name.
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Circle2Pt.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Circle2Pt.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Circle2Pt,
				ImageUri = ScriptHelpTopics.Circle2Point,
				ButtonAction = InsertingAction.Circle2Pt
			});
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Circle3Pt.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Circle3Pt.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Circle3Pt,
				ImageUri = ScriptHelpTopics.Circle3Point,
				ButtonAction = InsertingAction.Circle3Pt
			});
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.CircleCR.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.CircleCR.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_CircleCR,
				ImageUri = ScriptHelpTopics.CircleCenterRadius,
				ButtonAction = InsertingAction.CircleCR
			});
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.CircleCD.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.CircleCD.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_CircleCD,
				ImageUri = ScriptHelpTopics.CircleCenterDiameter,
				ButtonAction = InsertingAction.CircleCD
			});
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.CircleTTR.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.CircleTTR.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_CircleTTR,
				ImageUri = ScriptHelpTopics.CircleTTRadius,
				ButtonAction = InsertingAction.CircleTTR
			});
			circleByBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(circleByBtn.ButtonAction));
			// The main title comes from the Circle2Pt key, the same key as the sub-button at index
			// 0.
			circleByBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Circle2Pt.ToString());
			#endregion

			#region Arc
			// Arc has four sub-buttons (ArcSEC, ArcSCEA, ArcCSEA, Arc3Pt). They share one title
			// key, and each takes its description from its own enum name.
			MainButtonVM arcBtn = new MainButtonVM()
			{
				DefaultIndex = 0
			};
			// The key here is the value of a ShapeToolBarStrings resource, not an enum name. A
			// tooltip is found only if that value equals a property name in the tooltip resources.
			// If the resource text changes, for example through localisation, the lookup can
			// return an empty string. This applies to every key taken from ScanMaster.Properties.Resources.
			arcBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Arc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.ArcSEC.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_ArcSEC,
				ImageUri = ScriptHelpTopics.ArcStartEndCenter,
				ButtonAction = InsertingAction.ArcSEC
			});
			arcBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Arc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.ArcSCEA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_ArcSCEA,
				ImageUri = ScriptHelpTopics.ArcStartCenterSweepAngle,
				ButtonAction = InsertingAction.ArcSCEA
			});
			arcBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Arc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.ArcCSEA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_ArcCSEA,
				ImageUri = ScriptHelpTopics.ArcCenterStartSweepAngle,
				ButtonAction = InsertingAction.ArcCSEA
			});
			arcBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Arc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Arc3Pt.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Arc3Pt,
				ImageUri = ScriptHelpTopics.Arc3Point,
				ButtonAction = InsertingAction.Arc3Pt
			});
			arcBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(arcBtn.ButtonAction));
			// Uses the same resource-string key as the sub-buttons, so all five tooltip titles on
			// this button resolve to the same string.
			arcBtn.ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Arc);
			#endregion

			#region Polyline
			MainButtonVM polylineBtn = new MainButtonVM();
			// Polyline sub-buttons and the main button all take their title key from the
			// ShapeToolBar_Polyline resource string. The descriptions come from PolylinePoints and
			// PolylineLA.
			polylineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Polyline),
				ToolTipDescription = GetToolTipDescription(InsertingAction.PolylinePoints.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_PolylinePoints,
				ImageUri = ScriptHelpTopics.PolylinePoints,
				ButtonAction = InsertingAction.PolylinePoints
			});
			polylineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Polyline),
				ToolTipDescription = GetToolTipDescription(InsertingAction.PolylineLA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_PolylineLA,
				ImageUri = ScriptHelpTopics.PolylineLA,
				ButtonAction = InsertingAction.PolylineLA
			});
			polylineBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(polylineBtn.ButtonAction));
			polylineBtn.ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Polyline);
			#endregion

			#region Rectangle
			MainButtonVM rectangleBtn = new MainButtonVM();
			// Rectangle has one sub-button whose title key, description key and caption all come
			// from the ShapeToolBar_Rectangle resource string. Its action is Rectangle2Pt.
			rectangleBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Rectangle),
				ToolTipDescription = GetToolTipDescription(ScanMaster.Properties.Resources.ShapeToolBar_Rectangle),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Rectangle,
				ImageUri = ScriptHelpTopics.Rectangle,
				ButtonAction = InsertingAction.Rectangle2Pt
			});
			rectangleBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(rectangleBtn.ButtonAction));
			rectangleBtn.ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Rectangle);
			rectangleBtn.ToolTipDescription = GetToolTipDescription(ScanMaster.Properties.Resources.ShapeToolBar_Rectangle);
			#endregion

			#region Polygon
			MainButtonVM polygonBtn = new MainButtonVM();
			// Polygon has one sub-button, InscribeSymmetricPolygon. The main button and the
			// sub-button use that same key for both texts.
			polygonBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.InscribeSymmetricPolygon.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.InscribeSymmetricPolygon.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_SymmetricPolygon,
				ImageUri = ScriptHelpTopics.Polygon,
				ButtonAction = InsertingAction.InscribeSymmetricPolygon
			});
			polygonBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(polygonBtn.ButtonAction));
			polygonBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.InscribeSymmetricPolygon.ToString());
			polygonBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.InscribeSymmetricPolygon.ToString());
			#endregion

			#region Ellipse
			MainButtonVM ellipseBtn = new MainButtonVM();
			// Ellipse sub-buttons are EllipseCAB, then EllipseAB, with one shared title key taken
			// from the ShapeToolBar_Ellipse resource string.
			ellipseBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Ellipse),
				ToolTipDescription = GetToolTipDescription(InsertingAction.EllipseCAB.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_EllipseCAB,
				ImageUri = ScriptHelpTopics.EllipseCenterMajorMinor,
				ButtonAction = InsertingAction.EllipseCAB
			});
			ellipseBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Ellipse),
				ToolTipDescription = GetToolTipDescription(InsertingAction.EllipseAB.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_EllipseAB,
				ImageUri = ScriptHelpTopics.EllipseMajorMinor,
				ButtonAction = InsertingAction.EllipseAB
			});
			ellipseBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(ellipseBtn.ButtonAction));
			ellipseBtn.ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_Ellipse);
			#endregion

			#region Elliptical Arc
			MainButtonVM ellipticalArcByBtn = new MainButtonVM();
			// Elliptical arc sub-buttons are EllipticalArcABSAEA, then EllipticalArcCABSAEA, with
			// a shared title key taken from ShapeToolBar_EllipticalArc.
			ellipticalArcByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_EllipticalArc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.EllipticalArcABSAEA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_EllipticalArcABSAEA,
				ImageUri = ScriptHelpTopics.EllipticalArcABSAEA,
				ButtonAction = InsertingAction.EllipticalArcABSAEA
			});
			ellipticalArcByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_EllipticalArc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.EllipticalArcCABSAEA.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_EllipticalArcCABSAEA,
				ImageUri = ScriptHelpTopics.EllipticalArcCABSAEA,
				ButtonAction = InsertingAction.EllipticalArcCABSAEA
			});
			ellipticalArcByBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(ellipticalArcByBtn.ButtonAction));
			ellipticalArcByBtn.ToolTipTitle = GetToolTipTitle(ScanMaster.Properties.Resources.ShapeToolBar_EllipticalArc);
			#endregion

			#region BezierPath
			MainButtonVM bezierPathBtn = new MainButtonVM();
			// BezierPath and FreehandPath sub-buttons, each using its own enum name for title and
			// description.
			bezierPathBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.BezierPath.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.BezierPath.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_BezierPath,
				ImageUri = ScriptHelpTopics.BezierPath,
				ButtonAction = InsertingAction.BezierPath
			});
			bezierPathBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.FreehandPath.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.FreehandPath.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_FreehandPath,
				ImageUri = ScriptHelpTopics.Freehand,
				ButtonAction = InsertingAction.FreehandPath
			});
			bezierPathBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(bezierPathBtn.ButtonAction));
			// The main title is keyed by InsertingAction.Path rather than by either sub-button's
			// action, so it resolves to the same title as pathBtn.
			bezierPathBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Path.ToString());
			#endregion

			#region Path
			MainButtonVM pathBtn = new MainButtonVM();
			// Path has one sub-button; the main button and the sub-button share the Path key for
			// both texts.
			pathBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Path.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Path.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Path,
				ImageUri = ScriptHelpTopics.Path,
				ButtonAction = InsertingAction.Path
			});
			pathBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(pathBtn.ButtonAction));
			pathBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Path.ToString());
			pathBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Path.ToString());
			#endregion

			#region Text
			MainButtonVM textBtn = new MainButtonVM();
			textBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.TextHorizontal.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.TextHorizontal.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Text,
				ImageUri = ScriptHelpTopics.Text,
				ButtonAction = InsertingAction.TextHorizontal
			});
			textBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(textBtn.ButtonAction));
			textBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.TextHorizontal.ToString());
			textBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.TextHorizontal.ToString());
			// textBtn is the first main button, in construction order, given its own ImageUri. It
			// uses the same image as its single sub-button.
			textBtn.ImageUri = ScriptHelpTopics.Text;
			#endregion

			#region PathText
			// PathText keys its main tooltip by TextHorizontal, as textBtn does, while its
			// sub-button uses the PathText key. Its main properties are set before the sub-button
			// is added.
			MainButtonVM pathTextBtn = new MainButtonVM();
			pathTextBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(pathTextBtn.ButtonAction));
			pathTextBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.TextHorizontal.ToString());
			pathTextBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.TextHorizontal.ToString());
			pathTextBtn.ImageUri = ScriptHelpTopics.PathText;
			pathTextBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.PathText.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.PathText.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_PathText,
				ImageUri = ScriptHelpTopics.PathText,
				ButtonAction = InsertingAction.PathText
			});
			#endregion

			#region Raster Image
			// Raster image button with an Image sub-button and an unscaled variant. The main
			// ImageUri is the absolute-units image, which is also the second sub-button's image.
			MainButtonVM logoBtn = new MainButtonVM();
			logoBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(logoBtn.ButtonAction));
			logoBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Image.ToString());
			logoBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Image.ToString());
			logoBtn.ImageUri = ScriptHelpTopics.RasterImageWithAbsoluteUnits;
			logoBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Image.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Image.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Logo,
				ImageUri = ScriptHelpTopics.RasterImageWithLocationAndSize,
				ButtonAction = InsertingAction.Image
			});
			// The second sub-button keeps the Image title key but takes its description from
			// CustomInsertingType.RasterImageUnscaled. Its action is that value cast to
			// InsertingAction, which keeps the same underlying number.
			logoBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Image.ToString()),
				ToolTipDescription = GetToolTipDescription(CustomInsertingType.RasterImageUnscaled.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_LogoUnScaled,
				ImageUri = ScriptHelpTopics.RasterImageWithAbsoluteUnits,
				ButtonAction = (InsertingAction)CustomInsertingType.RasterImageUnscaled
			});
			#endregion

			#region Logo
			// Logo follows the raster image pattern with Logo and
			// CustomInsertingType.LogoUnScaled, and reuses the same two caption resources.
			MainButtonVM logoShapeBtn = new MainButtonVM();
			logoShapeBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(logoShapeBtn.ButtonAction));
			logoShapeBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Logo.ToString());
			logoShapeBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Logo.ToString());
			logoShapeBtn.ImageUri = ScriptHelpTopics.LogoWithAbsoluteUnits;
			logoShapeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Logo.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Logo.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Logo,
				ImageUri = ScriptHelpTopics.LogoWithLocationAndSize,
				ButtonAction = InsertingAction.Logo
			});
			logoShapeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Logo.ToString()),
				ToolTipDescription = GetToolTipDescription(CustomInsertingType.LogoUnScaled.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_LogoUnScaled,
				ImageUri = ScriptHelpTopics.LogoWithAbsoluteUnits,
				ButtonAction = (InsertingAction)CustomInsertingType.LogoUnScaled
			});
			#endregion

			#region DrillShape
			// The command is typed DelegateCommand<CustomInsertingType> rather than
			// InsertingAction. As elsewhere, the parameter is ignored and
			// drillshapeBtn.ButtonAction is what reaches StartInserting.
			MainButtonVM drillshapeBtn = new MainButtonVM();
			drillshapeBtn.CommandX = new DelegateCommand<CustomInsertingType>(action => StartInserting(drillshapeBtn.ButtonAction));
			drillshapeBtn.ToolTipTitle = GetToolTipTitle(CustomInsertingType.DrillShape.ToString());
			drillshapeBtn.ToolTipDescription = GetToolTipDescription(CustomInsertingType.DrillShape.ToString());
			drillshapeBtn.ImageUri = ScriptHelpTopics.DrillShapeWithAbsoluteUnits;
			// Both drill-shape sub-button actions are CustomInsertingType values cast to
			// InsertingAction. Their captions reuse the two logo caption resources.
			drillshapeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(CustomInsertingType.DrillShape.ToString()),
				ToolTipDescription = GetToolTipDescription(CustomInsertingType.DrillShape.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Logo,
				ImageUri = ScriptHelpTopics.DrillShapeWithLocationAndSize,
				ButtonAction = (InsertingAction)CustomInsertingType.DrillShape
			});
			drillshapeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(CustomInsertingType.DrillShapeUnScaled.ToString()),
				ToolTipDescription = GetToolTipDescription(CustomInsertingType.DrillShapeUnScaled.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_LogoUnScaled,
				ImageUri = ScriptHelpTopics.DrillShapeWithAbsoluteUnits,
				ButtonAction = (InsertingAction)CustomInsertingType.DrillShapeUnScaled
			});
			#endregion

			#region Barcode
			// Barcode has one sub-button; the main button and the sub-button share the Barcode key
			// and the same image.
			MainButtonVM barcodeBtn = new MainButtonVM();
			barcodeBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(barcodeBtn.ButtonAction));
			barcodeBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Barcode.ToString());
			barcodeBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Barcode.ToString());
			barcodeBtn.ImageUri = ScriptHelpTopics.Barcode;
			barcodeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Barcode.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Barcode.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Barcode,
				ImageUri = ScriptHelpTopics.Barcode,
				ButtonAction = InsertingAction.Barcode
			});
			#endregion

			#region Spiral
			// Spiral uses the same single-sub-button layout as barcode, keyed by Spiral.
			MainButtonVM spiralBtn = new MainButtonVM();
			spiralBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(spiralBtn.ButtonAction));
			spiralBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Spiral.ToString());
			spiralBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Spiral.ToString());
			spiralBtn.ImageUri = ScriptHelpTopics.Spiral;
			spiralBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Spiral.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Spiral.ToString()),
				Caption = ScanMaster.Properties.Resources.ShapeToolBar_Spiral,
				ImageUri = ScriptHelpTopics.Spiral,
				ButtonAction = InsertingAction.Spiral
			});
			#endregion

			#region Add event handler
			// All twenty main buttons get the same handler, which recomputes the flag from every
			// button, so it never needs to know which button fired. The handler reads the array
			// that is assigned below, so no visibility event can be handled before that
			// assignment.
			dotBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			lineBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			dashedLineBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			circleByBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			arcBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			polylineBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			rectangleBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			polygonBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			ellipseBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			ellipticalArcByBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			bezierPathBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			pathBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			textBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			pathTextBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			logoBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			logoShapeBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			drillshapeBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			delayBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			barcodeBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			spiralBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			#endregion

			// This order is the one ShapeInsertingButtons exposes, and the one
			// UpdateCanvasToolBarButtons and the visibility handler iterate.
			_shapeInsertingButtons = new MainButtonVM[]
			{
				dotBtn,
				lineBtn,
				dashedLineBtn,
				circleByBtn,
				arcBtn,
				polylineBtn,
				rectangleBtn,
				polygonBtn,
				ellipseBtn,
				ellipticalArcByBtn,
				bezierPathBtn,
				pathBtn,
				textBtn,
				pathTextBtn,
				logoBtn,
				logoShapeBtn,
				drillshapeBtn,
				delayBtn,
				barcodeBtn,
				spiralBtn
			};
		}

		/// <summary>
		/// Recomputes the flag as an OR over all main buttons instead of reading the sender, so
		/// buttons showing and hiding in any order still give the right result. Example: buttons 2
		/// and 5 are visible and button 2 hides. The loop stops at index 5 and the flag stays true;
		/// when button 5 hides too, no button matches and the flag becomes false.
		/// </summary>
		void OnHorizontalButtonVisibilityChanged(object sender, EventArgs e)
		{
			// Reset first, so finding a single visible button is enough to set the flag again.
			_isHorizontalButtonsVisible = false;
			for (int i = 0; i < ShapeInsertingButtons.Length; i++)
			{
				if (ShapeInsertingButtons[i].IsHorizontalButtonVisible)
				{
					_isHorizontalButtonsVisible = true;
					// The first visible button decides the result; later buttons are not read.
					break;
				}
			}
			// Raised after every event, even when the flag keeps its previous value.
			RaisePropertyChanged(() => IsHorizontalButtonsVisible);
		}

		/// <summary>
		/// Sets canvas.
		/// </summary>
		public void SetCanvas(ICanvas canvas)
		{
			// Replaces any earlier canvas; every later button command sends its insert request to
			// the new one.
			Canvas = canvas;
		}

		/// <summary>
		/// Updates buttons.
		/// </summary>
		public void UpdateCanvasToolBarButtons()
		{
			// Refreshes every main button.
			// Call this only after the constructor has run, since the array is filled there.
			for (int i = 0; i < ShapeInsertingButtons.Length; i++)
			{
				ShapeInsertingButtons[i].RefreshButtonVM();
			}
		}
	}
}
