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
	/// View model behind the 2D shape toolbar. Each entry in ShapeInsertingButtons is a main button
	/// that holds a row of sub-buttons. IsHorizontalButtonsVisible is true while any subscribed
	/// button is showing its sub-button row.
	/// </summary>
	internal class Shape2DToolBarViewModel: PropertyStoreViewModelBase
	{
		public Shape2DToolBarViewModel()
		{
			#region Construct Buttons
			ConstructButtons();
			#endregion
		}

		#region Private Fields
		ScanMasterDesigner.Framework.Wpf.Controls.MainButtonVM[] _shapeInsertingButtons;
		bool _isHorizontalButtonsVisible;
		ICanvas _canvas;
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets/Sets canvas
		/// </summary>
		public ICanvas Canvas
		{
			get { return _canvas; }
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
				// Read fresh on each get. No change notification is raised, so a binding sees a
				// new permission only when it re-reads this property.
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
		/// Looks up a static string property of ShapeToolTipTitles by name, public or not. Returns
		/// string.Empty if no property has that name. Returns null if the property exists but is
		/// not a string. The key is matched exactly and case-sensitively.
		/// </summary>
		static string GetToolTipTitle(string key)
		{
			string result = string.Empty;

			Type resType = typeof(ShapeToolTipTitles);
			PropertyInfo resProperty = resType.GetProperty(key, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (resProperty != null)
			{
				// Passing null as the target works only because the property was searched with
				// BindingFlags.Static.
				result = resProperty.GetValue(null, null) as string;
			}

			return result;
		}

		/// <summary>
		/// Same lookup as GetToolTipTitle, against ShapeToolTipDescriptions. A missing key gives
		/// string.Empty; a non-string property gives null.
		/// </summary>
		static string GetToolTipDescription(string key)
		{
			string result = string.Empty;

			Type resType = typeof(ShapeToolTipDescriptions);
			PropertyInfo resProperty = resType.GetProperty(key, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (resProperty != null)
			{
				result = resProperty.GetValue(null, null) as string;
			}

			return result;
		}

		/// <summary>
		/// Every toolbar command ends here. The argument is unboxed to InsertingAction, so it must
		/// be a boxed InsertingAction or a value of that enum's underlying type. Any other type
		/// throws InvalidCastException.
		/// </summary>
		void StartInserting(object buttonAction)
		{
			// Runs before the permission check so a value still being edited in a focused field is
			// committed first. This happens even when insertion is then refused.
			WindowHelper.CommitFocusedElement();
			// The Modify rule is checked on every click, not cached. Without it the click does
			// nothing, with no message.
			if (UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.Modify))
			{
				// Canvas must already be set through SetCanvas or the Canvas property. Otherwise
				// this line throws NullReferenceException on the first click.
				Canvas.StartInsertingNewShape((InsertingAction)(buttonAction));
			}
		}

		/// <summary>
		/// Builds all main buttons with their sub-buttons, tooltips and commands, subscribes the
		/// visibility handler, and then publishes the array. Every button must be built before it
		/// goes into the array, because the array is created last.
		/// </summary>
		void ConstructButtons()
		{
			#region Dot
			MainButtonVM dotBtn = new MainButtonVM();
			dotBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Dot.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Dot.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Dot,
				ImageUri = CanvasToolBarIconUri.Dot,
				ButtonAction = InsertingAction.Dot
			});
			// The lambda captures the button variable and reads ButtonAction only when the command
			// runs. Whatever ButtonAction holds at click time is inserted, not the value at
			// construction. The command's own parameter is ignored. The same pattern is used for
			// every main button below.
			dotBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(dotBtn.ButtonAction));
			dotBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Dot.ToString());
			dotBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Dot.ToString());
			#endregion

			#region Delay
			MainButtonVM delayBtn = new MainButtonVM();
			delayBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(delayBtn.ButtonAction));
			delayBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Delay.ToString());
			delayBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Delay.ToString());
			// One main button groups the delay, wait-for-I/O and write-port steps. Sub-buttons
			// appear in the order they are added.
			delayBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Delay.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Delay.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Delay,
				ImageUri = CanvasToolBarIconUri.Delay,
				ButtonAction = InsertingAction.Delay
			});
			delayBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.WaitForIO.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.WaitForIO.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_WaitForIO,
				ImageUri = CanvasToolBarIconUri.WaitForIO,
				ButtonAction = InsertingAction.WaitForIO
			});
			delayBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.WritePort.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.WritePort.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_WritePort,
				ImageUri = CanvasToolBarIconUri.WritePort,
				ButtonAction = InsertingAction.WritePort
			});
			#endregion

			#region Line
			MainButtonVM lineBtn = new MainButtonVM();
			lineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Line.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Line.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Line2Pt,
				ImageUri = CanvasToolBarIconUri.Line,
				ButtonAction = InsertingAction.Line
			});
			lineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Line2PT.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Line.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_LineSLA,
				ImageUri = CanvasToolBarIconUri.Line2PT,
				ButtonAction = InsertingAction.Line2PT
			});
			lineBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(lineBtn.ButtonAction));
			lineBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Line.ToString());
			#endregion

			#region DashedLine
			MainButtonVM dashedLineBtn = new MainButtonVM();
			dashedLineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(CustomInsertingType.DashLine.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Line.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Line2Pt,
				ImageUri = CanvasToolBarIconUri.DashLine,
				ButtonAction = CustomInsertingType.DashLine
			});
			dashedLineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(CustomInsertingType.DashLine2PT.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Line.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_LineSLA,
				ImageUri = CanvasToolBarIconUri.DashLine2PT,
				ButtonAction = CustomInsertingType.DashLine2PT
			});
			dashedLineBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(dashedLineBtn.ButtonAction));
			dashedLineBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Line.ToString());
			#endregion

			#region Circle
			// DefaultIndex 0 makes the first sub-button, CircleDiameter, the initial choice.
			MainButtonVM circleByBtn = new MainButtonVM()
			{
				DefaultIndex = 0
			};
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.CircleDiameter.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.CircleDiameter.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Circle2Pt,
				ImageUri = CanvasToolBarIconUri.Circle2Point,
				ButtonAction = InsertingAction.CircleDiameter
			});
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.CircleThreePoints.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.CircleThreePoints.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Circle3Pt,
				ImageUri = CanvasToolBarIconUri.Circle3Point,
				ButtonAction = InsertingAction.CircleThreePoints
			});
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.CircleCenterRadius.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.CircleCenterRadius.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_CircleCR,
				ImageUri = CanvasToolBarIconUri.CircleCenterRadius,
				ButtonAction = InsertingAction.CircleCenterRadius
			});
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.CircleCenterDiameter.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.CircleCenterDiameter.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_CircleCD,
				ImageUri = CanvasToolBarIconUri.CircleCenterDiameter,
				ButtonAction = InsertingAction.CircleCenterDiameter
			});
			circleByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.CircleTwoTangentsRadius.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.CircleTwoTangentsRadius.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_CircleTTR,
				ImageUri = CanvasToolBarIconUri.CircleTTRadius,
				ButtonAction = InsertingAction.CircleTwoTangentsRadius
			});
			circleByBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(circleByBtn.ButtonAction));
			circleByBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.CircleDiameter.ToString());
			#endregion

			#region Arc
			// DefaultIndex 0 makes the first sub-button, ArcStartEndCenter, the initial choice.
			MainButtonVM arcBtn = new MainButtonVM()
			{
				DefaultIndex = 0
			};
			// The key here is the value of a ShapeToolBarStrings resource, not an enum name. A
			// tooltip is found only if that value equals a property name in the tooltip resources.
			// If the resource text changes, for example through localisation, the lookup can
			// return an empty string. This applies to every key taken from ShapeToolBarStrings.
			arcBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Arc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.ArcStartEndCenter.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_ArcSEC,
				ImageUri = CanvasToolBarIconUri.ArcStartEndCenter,
				ButtonAction = InsertingAction.ArcStartEndCenter
			});
			arcBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Arc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.ArcStartCenterSweepAngle.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_ArcSCEA,
				ImageUri = CanvasToolBarIconUri.ArcStartCenterSweepAngle,
				ButtonAction = InsertingAction.ArcStartCenterSweepAngle
			});
			arcBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Arc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.ArcCenterStartSweepAngle.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_ArcCSEA,
				ImageUri = CanvasToolBarIconUri.ArcCenterStartSweepAngle,
				ButtonAction = InsertingAction.ArcCenterStartSweepAngle
			});
			arcBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Arc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Arc3Points.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Arc3Pt,
				ImageUri = CanvasToolBarIconUri.Arc3Point,
				ButtonAction = InsertingAction.Arc3Points
			});
			arcBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(arcBtn.ButtonAction));
			arcBtn.ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Arc);
			#endregion

			#region Polyline
			MainButtonVM polylineBtn = new MainButtonVM();
			polylineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Polyline),
				ToolTipDescription = GetToolTipDescription(InsertingAction.PolylinePoints.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_PolylinePoints,
				ImageUri = CanvasToolBarIconUri.PolylinePoints,
				ButtonAction = InsertingAction.PolylinePoints
			});
			polylineBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Polyline),
				ToolTipDescription = GetToolTipDescription(InsertingAction.PolylineLA.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_PolylineLA,
				ImageUri = CanvasToolBarIconUri.PolylineLA,
				ButtonAction = InsertingAction.PolylineLA
			});
			polylineBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(polylineBtn.ButtonAction));
			polylineBtn.ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Polyline);
			#endregion

			#region Rectangle
			MainButtonVM rectangleBtn = new MainButtonVM();
			rectangleBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Rectangle),
				ToolTipDescription = GetToolTipDescription(ShapeToolBarStrings.ShapeToolBar_Rectangle),
				Caption = ShapeToolBarStrings.ShapeToolBar_Rectangle,
				ImageUri = CanvasToolBarIconUri.Rectangle,
				ButtonAction = InsertingAction.RectangleLL
			});
			rectangleBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(rectangleBtn.ButtonAction));
			rectangleBtn.ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Rectangle);
			rectangleBtn.ToolTipDescription = GetToolTipDescription(ShapeToolBarStrings.ShapeToolBar_Rectangle);
			#endregion

			#region Polygon
			MainButtonVM polygonBtn = new MainButtonVM();
			polygonBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Polygon.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Polygon.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_SymmetricPolygon,
				ImageUri = CanvasToolBarIconUri.Polygon,
				ButtonAction = InsertingAction.Polygon
			});
			polygonBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(polygonBtn.ButtonAction));
			polygonBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Polygon.ToString());
			polygonBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Polygon.ToString());
			#endregion

			#region Ellipse
			MainButtonVM ellipseBtn = new MainButtonVM();
			ellipseBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Ellipse),
				ToolTipDescription = GetToolTipDescription(InsertingAction.EllipseCenterMajorMinor.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_EllipseCAB,
				ImageUri = CanvasToolBarIconUri.EllipseCenterMajorMinor,
				ButtonAction = InsertingAction.EllipseCenterMajorMinor
			});
			ellipseBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Ellipse),
				ToolTipDescription = GetToolTipDescription(InsertingAction.EllipseMajorMinorEnds.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_EllipseAB,
				ImageUri = CanvasToolBarIconUri.EllipseMajorMinor,
				ButtonAction = InsertingAction.EllipseMajorMinorEnds
			});
			ellipseBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(ellipseBtn.ButtonAction));
			ellipseBtn.ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_Ellipse);
			#endregion

			#region Elliptical Arc
			MainButtonVM ellipticalArcByBtn = new MainButtonVM();
			ellipticalArcByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_EllipticalArc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.EllipticalArcABSAEA.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_EllipticalArcABSAEA,
				ImageUri = CanvasToolBarIconUri.EllipticalArcABSAEA,
				ButtonAction = InsertingAction.EllipticalArcABSAEA
			});
			ellipticalArcByBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_EllipticalArc),
				ToolTipDescription = GetToolTipDescription(InsertingAction.EllipticalArcCABSAEA.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_EllipticalArcCABSAEA,
				ImageUri = CanvasToolBarIconUri.EllipticalArcCABSAEA,
				ButtonAction = InsertingAction.EllipticalArcCABSAEA
			});
			ellipticalArcByBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(ellipticalArcByBtn.ButtonAction));
			ellipticalArcByBtn.ToolTipTitle = GetToolTipTitle(ShapeToolBarStrings.ShapeToolBar_EllipticalArc);
			#endregion

			#region BezierPath
			MainButtonVM bezierPathBtn = new MainButtonVM();
			bezierPathBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.BezierPath.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.BezierPath.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_BezierPath,
				ImageUri = CanvasToolBarIconUri.BezierPath,
				ButtonAction = InsertingAction.BezierPath
			});
			bezierPathBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.FreehandPath.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.FreehandPath.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_FreehandPath,
				ImageUri = CanvasToolBarIconUri.Freehand,
				ButtonAction = InsertingAction.FreehandPath
			});
			bezierPathBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(bezierPathBtn.ButtonAction));
			bezierPathBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Path.ToString());
			#endregion

			#region Path
			MainButtonVM pathBtn = new MainButtonVM();
			pathBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Path.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Path.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Path,
				ImageUri = CanvasToolBarIconUri.Path,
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
				ToolTipTitle = GetToolTipTitle(InsertingAction.Text.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Text.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Text,
				ImageUri = CanvasToolBarIconUri.Text,
				ButtonAction = InsertingAction.Text
			});
			textBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(textBtn.ButtonAction));
			textBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Text.ToString());
			textBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Text.ToString());
			// The main button's own icon is set here, in addition to the sub-button's icon.
			textBtn.ImageUri = CanvasToolBarIconUri.Text;
			#endregion

			#region PathText
			MainButtonVM pathTextBtn = new MainButtonVM();
			pathTextBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(pathTextBtn.ButtonAction));
			pathTextBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Text.ToString());
			pathTextBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Text.ToString());
			pathTextBtn.ImageUri = CanvasToolBarIconUri.PathText;
			pathTextBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.PathText.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.PathText.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_PathText,
				ImageUri = CanvasToolBarIconUri.PathText,
				ButtonAction = InsertingAction.PathText
			});
			#endregion

			#region Raster Image
			MainButtonVM logoBtn = new MainButtonVM();
			logoBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(logoBtn.ButtonAction));
			logoBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.RasterImage.ToString());
			logoBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.RasterImage.ToString());
			// The main button shows the absolute-units icon. That is the icon of the second
			// sub-button, not the first.
			logoBtn.ImageUri = CanvasToolBarIconUri.RasterImageWithAbsoluteUnits;
			logoBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.RasterImage.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.RasterImage.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Logo,
				ImageUri = CanvasToolBarIconUri.RasterImageWithLocationAndSize,
				ButtonAction = InsertingAction.RasterImage
			});
			logoBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.RasterImage.ToString()),
				ToolTipDescription = GetToolTipDescription(CustomInsertingType.RasterImageUnscaled.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_LogoUnScaled,
				ImageUri = CanvasToolBarIconUri.RasterImageWithAbsoluteUnits,
				ButtonAction = (InsertingAction)CustomInsertingType.RasterImageUnscaled
			});
			#endregion

			#region Logo
			MainButtonVM logoShapeBtn = new MainButtonVM();
			logoShapeBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(logoShapeBtn.ButtonAction));
			logoShapeBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Logo.ToString());
			logoShapeBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Logo.ToString());
			logoShapeBtn.ImageUri = CanvasToolBarIconUri.LogoWithAbsoluteUnits;
			logoShapeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Logo.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Logo.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Logo,
				ImageUri = CanvasToolBarIconUri.LogoWithLocationAndSize,
				ButtonAction = InsertingAction.Logo
			});
			logoShapeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Logo.ToString()),
				ToolTipDescription = GetToolTipDescription(CustomInsertingType.LogoUnscaled.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_LogoUnScaled,
				ImageUri = CanvasToolBarIconUri.LogoWithAbsoluteUnits,
				ButtonAction = (InsertingAction)CustomInsertingType.LogoUnscaled
			});
			#endregion

			#region DrillShape
			MainButtonVM drillshapeBtn = new MainButtonVM();
			// The command is typed on CustomInsertingType, unlike the other buttons. Its parameter
			// is ignored like the others, and ButtonAction is still what goes to StartInserting.
			drillshapeBtn.CommandX = new DelegateCommand<CustomInsertingType>(action => StartInserting(drillshapeBtn.ButtonAction));
			drillshapeBtn.ToolTipTitle = GetToolTipTitle(CustomInsertingType.DrillImage.ToString());
			drillshapeBtn.ToolTipDescription = GetToolTipDescription(CustomInsertingType.DrillImage.ToString());
			drillshapeBtn.ImageUri = CanvasToolBarIconUri.DrillShapeWithAbsoluteUnits;
			drillshapeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(CustomInsertingType.DrillImage.ToString()),
				ToolTipDescription = GetToolTipDescription(CustomInsertingType.DrillImage.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Logo,
				ImageUri = CanvasToolBarIconUri.DrillShapeWithLocationAndSize,
				ButtonAction = (InsertingAction)CustomInsertingType.DrillImage
			});
			drillshapeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(CustomInsertingType.DrillImageUnscaled.ToString()),
				ToolTipDescription = GetToolTipDescription(CustomInsertingType.DrillImageUnscaled.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_LogoUnScaled,
				ImageUri = CanvasToolBarIconUri.DrillShapeWithAbsoluteUnits,
				ButtonAction = (InsertingAction)CustomInsertingType.DrillImageUnscaled
			});
			#endregion

			#region Barcode
			MainButtonVM barcodeBtn = new MainButtonVM();
			barcodeBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(barcodeBtn.ButtonAction));
			barcodeBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Barcode.ToString());
			barcodeBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Barcode.ToString());
			barcodeBtn.ImageUri = CanvasToolBarIconUri.Barcode;
			barcodeBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Barcode.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Barcode.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Barcode,
				ImageUri = CanvasToolBarIconUri.Barcode,
				ButtonAction = InsertingAction.Barcode
			});
			#endregion

			#region Spiral
			MainButtonVM spiralBtn = new MainButtonVM();
			spiralBtn.CommandX = new DelegateCommand<InsertingAction>(action => StartInserting(spiralBtn.ButtonAction));
			spiralBtn.ToolTipTitle = GetToolTipTitle(InsertingAction.Spiral.ToString());
			spiralBtn.ToolTipDescription = GetToolTipDescription(InsertingAction.Spiral.ToString());
			spiralBtn.ImageUri = CanvasToolBarIconUri.Spiral;
			spiralBtn.SubButtonItems.Add(new ButtonVM()
			{
				ToolTipTitle = GetToolTipTitle(InsertingAction.Spiral.ToString()),
				ToolTipDescription = GetToolTipDescription(InsertingAction.Spiral.ToString()),
				Caption = ShapeToolBarStrings.ShapeToolBar_Spiral,
				ImageUri = CanvasToolBarIconUri.Spiral,
				ButtonAction = InsertingAction.Spiral
			});
			#endregion

			#region Add event handler
			// Only buttons subscribed here update IsHorizontalButtonsVisible when their sub-button
			// row opens or closes.
			dotBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
			lineBtn.HorizontalButtonVisibilityChanged += OnHorizontalButtonVisibilityChanged;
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

			// This array order is the order the toolbar exposes through ShapeInsertingButtons. It
			// is also the order OnHorizontalButtonVisibilityChanged and UpdateCanvasToolBarButtons
			// walk.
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
		/// Visibility is recomputed from all buttons on every event rather than toggled from the
		/// sender. The result stays correct whatever order the rows open and close in. Example:
		/// with the line and arc rows open, closing the line row still leaves the flag true.
		/// </summary>
		void OnHorizontalButtonVisibilityChanged(object sender, EventArgs e)
		{
			_isHorizontalButtonsVisible = false;
			// ShapeInsertingButtons is assigned only at the end of ConstructButtons. This loop is
			// safe only because the events fire after construction has finished.
			for (int i = 0; i < ShapeInsertingButtons.Length; i++)
			{
				if (ShapeInsertingButtons[i].IsHorizontalButtonVisible)
				{
					_isHorizontalButtonsVisible = true;
					// One visible row is enough, so the scan stops at the first match.
					break;
				}
			}
			// Raised on every event, even when the value has not changed.
			RaisePropertyChanged(() => IsHorizontalButtonsVisible);
		}

		/// <summary>
		/// Sets canvas.
		/// </summary>
		public void SetCanvas(ICanvas canvas)
		{
			Canvas = canvas;
		}

		/// <summary>
		/// Updates buttons.
		/// </summary>
		public void UpdateCanvasToolBarButtons()
		{
			// Refreshes every main button, including ones not subscribed to visibility changes.
			// Call this only after the constructor has run, since the array is filled there.
			for (int i = 0; i < ShapeInsertingButtons.Length; i++)
			{
				ShapeInsertingButtons[i].RefreshButtonVM();
			}
		}
	}
}
