/*
 * Defines view models for three dockable tool windows of the 2D scan project editor, plus a static
 * table of relative URIs for script help topics. Each tool window class sets its display Name from
 * MJJ and a ContentId from QOK.A in its constructor, and its DataTemplateView attribute binds it
 * to a view type. Bound values live in the base class store through GetFromStore and SetToStore,
 * keyed by a lambda that names the property. The output window's commands act on whatever
 * ScanProjectVM is assigned from outside, and do nothing while it is null. Most members wrap their
 * body in a try/catch that hands the exception and its context to QPK, then rethrows it.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.Base.ScriptMessaging;
using DevComponents.DotNetBar;
using Ixtador.Forms;
using ScanMaster;
using ScanMaster.Properties;
using ScanMaster.View;
using ScanMaster.ViewModel;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace A
{
	/// <summary>
	/// Output tool window: lists the active project's script messages, can clear them, and can jump
	/// from an error to the script line where it arose.
	/// </summary>
	[DataTemplateView(typeof(ScriptErrorsToolView))]
	internal sealed class OutputToolWindowVM : ToolWindowVM
	{
		/// <summary>
		/// Set from outside this class. Both ClearScriptMessages and NavigateToScriptError check it
		/// for null, so the two commands do nothing until a project editor is assigned.
		/// </summary>
		public TwoDScanProjectEditorVM ScanProjectVM
		{
			get
			{
				try
				{
					// The lambda names this same property as the store key. GetFromStore must not
					// invoke it, because that would call this getter again.
					return GetFromStore(() => ScanProjectVM);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					// A bare throw rethrows the same exception with its original stack trace, so
					// callers see the failure exactly as it arose.
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => ScanProjectVM, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Empties the active project's list of script messages.
		/// </summary>
		public DelegateCommand ClearCommand
		{
			get
			{
				try
				{
					// A new command is built on every read. It holds no state, so it always clears
					// against the ScanProjectVM current at execution time.
					return new DelegateCommand(ClearScriptMessages);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Takes the message chosen in the list: an error opens its script at its line.
		/// </summary>
		public DelegateCommand<ScriptMessage> NavigateToScriptErrorCommand
		{
			get
			{
				try
				{
					// The bound list passes its chosen item as the parameter, which may be null or
					// a non-error message. NavigateToScriptError filters out both.
					return new DelegateCommand<ScriptMessage>(NavigateToScriptError);
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Unlike ScriptHelpToolWindowVM's constructor, this one has no try/catch. A failure here
		/// reaches the caller without going through QPK.
		/// </summary>
		public OutputToolWindowVM()
		{
			base.Name = MJJ.ToolWindow_Name_Output;
			// A fixed key from QOK.A. Each tool window class passes its own argument here.
			base.ContentId = QOK.A(159354);
		}

		private void ClearScriptMessages()
		{
			try
			{
				if (ScanProjectVM != null)
				{
					// Clears the project's collection itself, so the messages are gone for every
					// view bound to that list, not only this window.
					ScanProjectVM.ScriptMessages.Clear();
				}
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// An error goes to the first frame of its stack that names a script (where it arose); a
		/// report, or no message, goes nowhere.
		/// </summary>
		private void NavigateToScriptError(ScriptMessage scriptMessage)
		{
			// Declared before the try so the catch can pass it to QPK.B. It is still null if the
			// failure came before or during the cast.
			ErrorMessage errorMessage = default(ErrorMessage);
			try
			{
				// Using as gives null both for a null argument and for a message that is not an
				// ErrorMessage, so both skip the block below.
				errorMessage = scriptMessage as ErrorMessage;
				if (ScanProjectVM != null && errorMessage != null)
				{
					foreach (ScriptStackFrame frame in errorMessage.ScriptStackFrames)
					{
						if (!string.IsNullOrEmpty(frame.ChunkName))
						{
							ScanProjectVM.NavigateToScriptError(frame.ChunkName, frame.LineNumber);
							// Stops after the first match, so one error opens at most one script
							// location.
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, scriptMessage, errorMessage);
				throw;
			}
		}
	}
	/// <summary>
	/// Script help tool window: hosts a help view that is built on demand by an application
	/// service.
	/// </summary>
	[DataTemplateView(typeof(ScriptHelpTreeView))]
	internal sealed class ScriptHelpToolWindowVM : ToolWindowVM
	{
		/// <summary>
		/// Stays null until LoadScriptHelpView succeeds. Its null state is also what makes that
		/// method try again.
		/// </summary>
		public IView ScriptHelpView
		{
			get
			{
				try
				{
					return GetFromStore(() => ScriptHelpView);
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
					SetToStore(() => ScriptHelpView, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public ScriptHelpToolWindowVM()
		{
			try
			{
				base.Name = MJJ.ToolWindow_Name_ScriptHelp;
				// The same pattern as the other tool windows, but here a failure in Name or
				// ContentId is reported through QPK.B before rethrowing.
				base.ContentId = QOK.A(159050);
			}
			catch (Exception ex)
			{
				QPK.B(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Lazy, one-time load. If the view already exists, the call returns at once. Otherwise the
		/// service is looked up by key, run on a file under the install folder with one string
		/// argument, and its result is kept.
		/// </summary>
		internal void LoadScriptHelpView(ITwoDScanProjectService owner)
		{
			// Declared before the try so the catch can report how far the load got. A null text
			// means the failure came before the path was built.
			ServiceInstance serviceInstance = default(ServiceInstance);
			string text = default(string);
			try
			{
				if (ScriptHelpView == null)
				{
					serviceInstance = owner.ApplicationService.ServiceCatalog.GetService(QOK.A(163908));
					// If the catalog has no such service, ScriptHelpView stays null and no error
					// is raised. A later call will look again.
					if (serviceInstance != null)
					{
						// Combine joins the install folder with a relative name, and GetFullPath
						// turns the result into a normalised absolute path before it is handed to
						// the service.
						text = Path.GetFullPath(Path.Combine(ApplicationFolders.InstalledPath, QOK.A(163971)));
						// The result is cast with as, so a non-IView result stores null. The next
						// call then repeats the whole lookup and execution.
						ScriptHelpView = (serviceInstance.Execute(text, new string[1] { QOK.A(164010) }) as IView);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, owner, serviceInstance, text);
				throw;
			}
		}
	}
	/// <summary>
	/// Properties tool window: shows shape properties through ShapesPropertyView. Its only state is
	/// the project editor it is bound to.
	/// </summary>
	[DataTemplateView(typeof(ShapesPropertyView))]
	internal sealed class PropertiesToolWindowVM : ToolWindowVM
	{
		/// <summary>
		/// Held the same way as OutputToolWindowVM.ScanProjectVM. Each window keeps its own
		/// reference, so each must be assigned separately.
		/// </summary>
		public TwoDScanProjectEditorVM ScanProjectVM
		{
			get
			{
				try
				{
					return GetFromStore(() => ScanProjectVM);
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
					SetToStore(() => ScanProjectVM, value);
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public PropertiesToolWindowVM()
		{
			base.Name = MJJ.ToolWindow_Name_Properties;
			base.ContentId = QOK.A(159079);
		}
	}
	/// <summary>
	/// A static lookup of help topic addresses, one per drawing command, script call or variable
	/// kind. Callers read them through the public getters.
	/// </summary>
	internal static class ScriptHelpTopics
	{
		/// <summary>
		/// All field initializers run once, in declaration order, when the type is first used. If
		/// any of these Uri constructors throws, that access fails with TypeInitializationException
		/// and so does every later use of the class.
		/// </summary>
		private static Uri dotUri = new Uri(QOK.A(164049), UriKind.Relative);

		/// <summary>
		/// Every topic is a relative Uri, so it must be resolved against a base before it names an
		/// actual location.
		/// </summary>
		private static Uri delayUri = new Uri(QOK.A(164199), UriKind.Relative);

		private static Uri waitForIOUri = new Uri(QOK.A(164353), UriKind.Relative);

		private static Uri writePortUri = new Uri(QOK.A(164511), UriKind.Relative);

		private static Uri lineUri = new Uri(QOK.A(164673), UriKind.Relative);

		private static Uri line2PTUri = new Uri(QOK.A(164837), UriKind.Relative);

		private static Uri dashLineUri = new Uri(QOK.A(165031), UriKind.Relative);

		private static Uri dashLine2PTUri = new Uri(QOK.A(165203), UriKind.Relative);

		private static Uri circle2PointUri = new Uri(QOK.A(165405), UriKind.Relative);

		private static Uri circle3PointUri = new Uri(QOK.A(165573), UriKind.Relative);

		private static Uri circleCenterRadiusUri = new Uri(QOK.A(165741), UriKind.Relative);

		private static Uri circleCenterDiameterUri = new Uri(QOK.A(165921), UriKind.Relative);

		private static Uri circleTTRadiusUri = new Uri(QOK.A(166105), UriKind.Relative);

		private static Uri arcStartEndCenterUri = new Uri(QOK.A(166301), UriKind.Relative);

		private static Uri arcCenterStartSweepAngleUri = new Uri(QOK.A(166479), UriKind.Relative);

		private static Uri arcStartCenterSweepAngleUri = new Uri(QOK.A(166671), UriKind.Relative);

		private static Uri arc3PointUri = new Uri(QOK.A(166863), UriKind.Relative);

		private static Uri polylinePointsUri = new Uri(QOK.A(167025), UriKind.Relative);

		private static Uri polylineLAUri = new Uri(QOK.A(167197), UriKind.Relative);

		private static Uri rectangleUri = new Uri(QOK.A(167361), UriKind.Relative);

		private static Uri polygonUri = new Uri(QOK.A(167523), UriKind.Relative);

		private static Uri ellipseCenterMajorMinorUri = new Uri(QOK.A(167699), UriKind.Relative);

		private static Uri ellipseMajorMinorUri = new Uri(QOK.A(167923), UriKind.Relative);

		private static Uri ellipticalArcABSAEAUri = new Uri(QOK.A(168137), UriKind.Relative);

		private static Uri ellipticalArcCABSAEAUri = new Uri(QOK.A(168331), UriKind.Relative);

		private static Uri bezierPathUri = new Uri(QOK.A(168537), UriKind.Relative);

		private static Uri pathUri = new Uri(QOK.A(168701), UriKind.Relative);

		private static Uri spiralUri = new Uri(QOK.A(168853), UriKind.Relative);

		private static Uri textUri = new Uri(QOK.A(169009), UriKind.Relative);

		private static Uri pathTextUri = new Uri(QOK.A(169161), UriKind.Relative);

		private static Uri logoWithAbsoluteUnitsUri = new Uri(QOK.A(169321), UriKind.Relative);

		private static Uri logoWithLocationAndSizeUri = new Uri(QOK.A(169473), UriKind.Relative);

		private static Uri drillShapeWithAbsoluteUnitsUri = new Uri(QOK.A(169637), UriKind.Relative);

		private static Uri drillShapeWithLocationAndSizeUri = new Uri(QOK.A(169791), UriKind.Relative);

		private static Uri rasterImageWithAbsoluteUnitsUri = new Uri(QOK.A(169957), UriKind.Relative);

		private static Uri rasterImageWithLocationAndSizeUri = new Uri(QOK.A(170135), UriKind.Relative);

		private static Uri barcodeUri = new Uri(QOK.A(170301), UriKind.Relative);

		private static Uri freehandUri = new Uri(QOK.A(170459), UriKind.Relative);

		private static Uri serializationVariableUri = new Uri(QOK.A(170619), UriKind.Relative);

		private static Uri laserVariableUri = new Uri(QOK.A(170789), UriKind.Relative);

		private static Uri dynamicTextVariableUri = new Uri(QOK.A(170943), UriKind.Relative);

		private static Uri dynamicPathTextVariableUri = new Uri(QOK.A(171109), UriKind.Relative);

		private static Uri dynamicBarcodeVariableUri = new Uri(QOK.A(171283), UriKind.Relative);

		private static Uri allVariablesUri = new Uri(QOK.A(171455), UriKind.Relative);

		public static Uri Dot
		{
			get
			{
				try
				{
					// Returns the same shared instance on every read. The try/catch only reports
					// and rethrows, and because the class is static it passes QPK.C the exception
					// alone, with no instance.
					return dotUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Delay
		{
			get
			{
				try
				{
					return delayUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri WaitForIO
		{
			get
			{
				try
				{
					return waitForIOUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri WritePort
		{
			get
			{
				try
				{
					return writePortUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Line
		{
			get
			{
				try
				{
					return lineUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The two-point form of Line. Its paired plain property is the separate Line topic above.
		/// </summary>
		public static Uri Line2PT
		{
			get
			{
				try
				{
					return line2PTUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri DashLine
		{
			get
			{
				try
				{
					return dashLineUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri DashLine2PT
		{
			get
			{
				try
				{
					return dashLine2PTUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Circle2Point
		{
			get
			{
				try
				{
					return circle2PointUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Circle3Point
		{
			get
			{
				try
				{
					return circle3PointUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri CircleCenterRadius
		{
			get
			{
				try
				{
					return circleCenterRadiusUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri CircleCenterDiameter
		{
			get
			{
				try
				{
					return circleCenterDiameterUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri CircleTTRadius
		{
			get
			{
				try
				{
					return circleTTRadiusUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The arc topics differ by the inputs that define the arc: start/end/center,
		/// center/start/sweep, start/center/sweep, or three points.
		/// </summary>
		public static Uri ArcStartEndCenter
		{
			get
			{
				try
				{
					return arcStartEndCenterUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri ArcCenterStartSweepAngle
		{
			get
			{
				try
				{
					return arcCenterStartSweepAngleUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri ArcStartCenterSweepAngle
		{
			get
			{
				try
				{
					return arcStartCenterSweepAngleUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Arc3Point
		{
			get
			{
				try
				{
					return arc3PointUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri PolylinePoints
		{
			get
			{
				try
				{
					return polylinePointsUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri PolylineLA
		{
			get
			{
				try
				{
					return polylineLAUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Rectangle
		{
			get
			{
				try
				{
					return rectangleUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Polygon
		{
			get
			{
				try
				{
					return polygonUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri EllipseCenterMajorMinor
		{
			get
			{
				try
				{
					return ellipseCenterMajorMinorUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri EllipseMajorMinor
		{
			get
			{
				try
				{
					return ellipseMajorMinorUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri EllipticalArcABSAEA
		{
			get
			{
				try
				{
					return ellipticalArcABSAEAUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri EllipticalArcCABSAEA
		{
			get
			{
				try
				{
					return ellipticalArcCABSAEAUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri BezierPath
		{
			get
			{
				try
				{
					return bezierPathUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Inside this class the simple name Path binds to this property, so any code here that
		/// needs System.IO.Path has to write it fully qualified.
		/// </summary>
		public static Uri Path
		{
			get
			{
				try
				{
					return pathUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Spiral
		{
			get
			{
				try
				{
					return spiralUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Text
		{
			get
			{
				try
				{
					return textUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri PathText
		{
			get
			{
				try
				{
					return pathTextUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Logo, drill shape and raster image each come in two topics: placement in absolute units,
		/// or by location and size.
		/// </summary>
		public static Uri LogoWithAbsoluteUnits
		{
			get
			{
				try
				{
					return logoWithAbsoluteUnitsUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri LogoWithLocationAndSize
		{
			get
			{
				try
				{
					return logoWithLocationAndSizeUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri DrillShapeWithAbsoluteUnits
		{
			get
			{
				try
				{
					return drillShapeWithAbsoluteUnitsUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri DrillShapeWithLocationAndSize
		{
			get
			{
				try
				{
					return drillShapeWithLocationAndSizeUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Barcode
		{
			get
			{
				try
				{
					return barcodeUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri Freehand
		{
			get
			{
				try
				{
					return freehandUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The getters are declared in a different order from their fields. Each getter still
		/// returns the field whose name matches it.
		/// </summary>
		public static Uri RasterImageWithLocationAndSize
		{
			get
			{
				try
				{
					return rasterImageWithLocationAndSizeUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri RasterImageWithAbsoluteUnits
		{
			get
			{
				try
				{
					return rasterImageWithAbsoluteUnitsUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The variable topics start here and run through AllVariables. Each is a separate relative
		/// Uri, like the shape topics.
		/// </summary>
		public static Uri SerializationVariable
		{
			get
			{
				try
				{
					return serializationVariableUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri LaserVariable
		{
			get
			{
				try
				{
					return laserVariableUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri DynamicBarcodeVariable
		{
			get
			{
				try
				{
					return dynamicBarcodeVariableUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri DynamicPathTextVariable
		{
			get
			{
				try
				{
					return dynamicPathTextVariableUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		public static Uri DynamicTextVariable
		{
			get
			{
				try
				{
					return dynamicTextVariableUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The last topic in the table, with the same shared-instance and rethrow behaviour as
		/// every other getter.
		/// </summary>
		public static Uri AllVariables
		{
			get
			{
				try
				{
					return allVariablesUri;
				}
				catch (Exception ex)
				{
					QPK.C(ex);
					throw;
				}
			}
		}
	}
}
