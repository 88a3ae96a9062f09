/*
 * Edits a surface-marking process: it places 2D scan images on one 3D model, by projection or by
 * wrapping selected faces, and turns them into scan-document output and a generated script. The
 * editor wraps a SurfaceMarkingProcess and mirrors its model-data list in a synced collection of
 * image view models. Every add, delete or property change of an image goes through an action token
 * on the editor's own undo stack. A viewer is taken lazily from the associated model's editor, and
 * its events feed selection, zoom and cursor coordinates back into this editor. Selection flows
 * both ways between viewer and view models, and a shared flag stops a change that came from the
 * viewer from being pushed back to it. Export writes one vector image per entry, in collection
 * order, plus a script built from an embedded template whose image names match those vector
 * images.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image3D.SurfaceMarking;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.Scan3D.Misc;
using ScanMaster.Scan3D.UndoRedoCommands;
using ScanMaster.Scan3D.View.Dialogs;
using ScanMaster.Scan3D.ViewModel;
using ScriptEditor.Intellisense;
using ScriptEditor.ViewModel;
using ThreeDCore;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using RALVELIO;
using ScanMaster.AutoBuild;
using ScanMasterDesigner.SM.ViewModel.Application.Panel.SurfaceMarking;
using Unit = Ixtador.Framework.Unit;
using Model3D = ScanMaster.Data.Image3D.Model3D;
using Point3D = WelveVex.ScanDevice.Base.Point3D;
using SurfaceMarkingOperation = ScanMaster.Scan3D.Misc.SurfaceMarkingOperation;
using ScanMaster.AppObject;

namespace A;

[DataTemplateView(typeof(FNJ))]
internal sealed class SurfaceMarkingEditorVM : MarkingProcessVM, IDisposable, ILaserPropertyViewService, ISurfaceMarkingImageServices, ISurfaceMarkingModelGroup, ILaserVariableService
{
	/// <summary>
	/// Random number from 100 to 9999, fixed for this editor's life, passed to the script template
	/// as its second argument.
	/// </summary>
	private string scriptInstanceId;

	/// <summary>
	/// Editor of the 3D model the images are placed on; assign it through Associated3DModel so the
	/// viewer and IdModel3D follow.
	/// </summary>
	private Model3DEditorVM associated3DModel;

	private SurfaceMarkingViewType surfaceMarkingViewType;

	private Add2DImage add2DImageWindow;

	private ThreeDViewer threeDViewer;

	private bool disposed;

	/// <summary>
	/// True while selection is being copied from the viewer or cleared in bulk; the selection
	/// handlers then leave the viewer alone, so a change is not sent back to where it came from.
	/// </summary>
	private bool isSyncingSelection;

	private UndoRedoHistoryVM undoHistoryData;

	private UndoRedoHistoryVM redoHistoryData;

	private SurfaceMarkingProcess surfaceMarkingProcess;

	/// <summary>
	/// Set to false when the associated model reports a change, on activation and after an apply;
	/// this class never sets it to true.
	/// </summary>
	private bool isModel3DModified;

	private CanvasHelper3D canvasHelper;

	private SurfaceMarkingImageVM currentSurfaceMarkingDataVM;

	private SyncedCollection<SurfaceMarkingModelData, SurfaceMarkingImageVM> surfaceMarkingModelDataCollection;

	/// <summary>
	/// 0 is the design tab (3D view), 1 the script tab; most commands in ExecuteEditorCommand run
	/// only on tab 0.
	/// </summary>
	private int selectedTab;

	/// <summary>
	/// True only while InitializeAssociatedModel assigns the model, so loading a process does not
	/// ask whether to regenerate applied images.
	/// </summary>
	private bool isFileOpening;

	public SurfaceMarkingProcess SurfaceMarkingProcess
	{
		get
		{
			return surfaceMarkingProcess;
		}
		set
		{
			surfaceMarkingProcess = value;
		}
	}

	/// <summary>
	/// Builds a new tree view model on every read, so bindings get a fresh tree each time they
	/// re-query it.
	/// </summary>
	public SurfaceMarkingProcessTreeVM SurfaceMarkingShapeTreeVM
	{
		get
		{
			return new SurfaceMarkingProcessTreeVM(this);
		}
	}

	/// <summary>
	/// The ribbon is told of the new view type only when the value actually changes.
	/// </summary>
	public SurfaceMarkingViewType SurfaceMarkingViewType
	{
		get
		{
			return surfaceMarkingViewType;
		}
		private set
		{
			if (surfaceMarkingViewType != value)
			{
				surfaceMarkingViewType = value;
				UpdateRibbonViewType();
			}
		}
	}

	public override UndoRedoHistoryVM UndoHistoryData
	{
		get
		{
			return undoHistoryData;
		}
	}

	public override UndoRedoHistoryVM RedoHistoryData
	{
		get
		{
			return redoHistoryData;
		}
	}

	public bool IsModel3DModified
	{
		get
		{
			return isModel3DModified;
		}
		set
		{
			isModel3DModified = value;
		}
	}

	public CanvasHelper3D CanvasHelper
	{
		get
		{
			return canvasHelper;
		}
		private set
		{
			canvasHelper = value;
		}
	}

	public SyncedCollection<Model3D, Model3DEditorVM> Model3DCollection
	{
		get
		{
			return ScanProjectServices.ProjectEditorVM.Model3DVMCollection;
		}
	}

	/// <summary>
	/// Reports false while no model is associated instead of failing.
	/// </summary>
	public bool RulerVisibility
	{
		get
		{
			if (Associated3DModel != null)
			{
				return Associated3DModel.ThreeDViewerControl.RulerVisibility;
			}
			return false;
		}
	}

	/// <summary>
	/// The setter always runs OnAssociated3DModelChanged, even when the same model is assigned
	/// again.
	/// </summary>
	public Model3DEditorVM Associated3DModel
	{
		get
		{
			return associated3DModel;
		}
		set
		{
			associated3DModel = value;
			OnAssociated3DModelChanged();
		}
	}

	/// <summary>
	/// Created lazily: the first read after the field is cleared finds the model editor whose model
	/// id equals IdModel3D and asks it for a new viewer on the 3D project.
	/// </summary>
	public ThreeDViewer ThreeDViewerControl
	{
		get
		{
			if (threeDViewer == null)
			{
				Model3DEditorVM model3DVM = ScanProjectServices.ProjectEditorVM.Model3DVMCollection.First((Model3DEditorVM iter) => iter.Model3D.Id == SurfaceMarkingProcess.IdModel3D);
				if (model3DVM != null)
				{
					threeDViewer = model3DVM.ThreeDViewerControl.GetNewViewer(ScanProjectServices.ThreeDCoreProject.Project3D);
					threeDViewer.BindEvents();
					threeDViewer.Dock = DockStyle.Fill;
					// The canvas helper belongs to the model editor; it is pointed at this viewer,
					// and its redraw requests reach this editor through OnRedrawProcess.
					CanvasHelper = model3DVM.CanvasHelper;
					CanvasHelper.RedrawProcess += OnRedrawProcess;
					CanvasHelper.ThreeDViewerControl = threeDViewer;
					// Going through the setter here is what binds the zoom, key, mouse and
					// coordinate handlers to the new viewer.
					ThreeDViewerControl = threeDViewer;
				}
			}
			return threeDViewer;
		}
		private set
		{
			// Handlers are removed from the old viewer before the field changes, so a replaced
			// viewer stops calling into this editor and a viewer is never bound twice.
			UnbindViewerEvents();
			threeDViewer = value;
			BindViewerEvents();
			RaisePropertyChanged(() => ThreeDViewerControl);
		}
	}

	public override EditorKind EditorType
	{
		get
		{
			return EditorKind.J;
		}
	}

	/// <summary>
	/// A new name is stored only if it differs and AcceptName allows it; a rejected name leaves the
	/// process unchanged and raises no notification.
	/// </summary>
	public override string Name
	{
		get
		{
			return SurfaceMarkingProcess.Name;
		}
		set
		{
			if (SurfaceMarkingProcess.Name != value)
			{
				if (AcceptName(value))
				{
					SurfaceMarkingProcess.Name = value;
					RaisePropertyChanged(() => Name);
				}
			}
		}
	}

	public SurfaceMarkingImageVM CurrentSurfaceMarkingDataVM
	{
		get
		{
			return currentSurfaceMarkingDataVM;
		}
		set
		{
			currentSurfaceMarkingDataVM = value;
		}
	}

	public SyncedCollection<SurfaceMarkingModelData, SurfaceMarkingImageVM> SurfaceMarkingModelDataCollection
	{
		get
		{
			return surfaceMarkingModelDataCollection;
		}
		private set
		{
			surfaceMarkingModelDataCollection = value;
		}
	}

	public int SelectedTab
	{
		get
		{
			return selectedTab;
		}
		set
		{
			selectedTab = value;
		}
	}

	private bool IsFileOpening
	{
		get
		{
			return isFileOpening;
		}
		set
		{
			isFileOpening = value;
		}
	}

	public override bool CodeViewSelected
	{
		get
		{
			return GetFromStore(() => CodeViewSelected);
		}
		set
		{
			// Switching to the code view rebuilds the script text from the current images, so the
			// editor shows what export would write.
			SetToStore(() => CodeViewSelected, value);
			if (value)
			{
				UpdateScriptText();
			}
			ScanProjectVM.TwoDScanProjectService.RefreshRibbon();
		}
	}

	public ScriptEditorControlVM ScriptEditorControlVM
	{
		get
		{
			return GetFromStore(() => ScriptEditorControlVM);
		}
		set
		{
			SetToStore(() => ScriptEditorControlVM, value);
		}
	}

	/// <summary>
	/// Read fresh on each access from the laser type in the project settings, expressed in this
	/// editor's units; new images take their laser settings from here.
	/// </summary>
	private LaserProperties DefaultLaserProperties
	{
		get
		{
			return ScanMasterDesigner.Framework.LaserPropertyUtil.GetLaserProperties(ScanProjectServices.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(ScanProjectServices.ScanProject.ProjectSettings.LaserType), Units);
		}
	}

	public ViewModelBase SelectedViewModel
	{
		get
		{
			return GetFromStore(() => SelectedViewModel);
		}
		private set
		{
			// PropertyPage depends on the selection, so its change is raised only when the stored
			// selection really changed.
			if (SetToStore(() => SelectedViewModel, value))
			{
				RaisePropertyChanged(() => PropertyPage);
			}
		}
	}

	/// <summary>
	/// Only an image view model has a property page; a selected shape or no selection gives null.
	/// </summary>
	public ViewModelBase PropertyPage
	{
		get
		{
			if (SelectedViewModel is SurfaceMarkingImageVM)
			{
				return (SelectedViewModel as SurfaceMarkingImageVM).PropertyPage;
			}
			return null;
		}
	}

	public double MarkingProceeBreakLength
	{
		get
		{
			return BreakLength;
		}
	}

	public ILaserVariableService LaserVariableService
	{
		get
		{
			return this;
		}
	}

	public string BeforeImageFunctionName
	{
		get
		{
			return SurfaceMarkingProcess.BeforeMarkingFunctionName;
		}
		set
		{
			SurfaceMarkingProcess.BeforeMarkingFunctionName = value;
		}
	}

	public string AfterImageFunctionName
	{
		get
		{
			return SurfaceMarkingProcess.AfterMarkingFunctionName;
		}
		set
		{
			SurfaceMarkingProcess.AfterMarkingFunctionName = value;
		}
	}

	public bool AfterImageFunctionNamesShown
	{
		get
		{
			return GetFromStore(() => AfterImageFunctionNamesShown);
		}
		set
		{
			// The name list is re-raised only when the drop-down opens, so it is rebuilt from the
			// current user functions at that moment.
			if (SetToStore(() => AfterImageFunctionNamesShown, value) && value)
			{
				RaisePropertyChanged(() => AfterImageFunctionNames);
			}
		}
	}

	public bool BeforeImageFunctionNamesShown
	{
		get
		{
			return GetFromStore(() => BeforeImageFunctionNamesShown);
		}
		set
		{
			if (SetToStore(() => BeforeImageFunctionNamesShown, value) && value)
			{
				RaisePropertyChanged(() => BeforeImageFunctionNames);
			}
		}
	}

	/// <summary>
	/// All overload signature names of the user script functions, plus the assigned function name
	/// if no overload has that name, so a name assigned earlier is still listed.
	/// </summary>
	public IEnumerable<string> AfterImageFunctionNames
	{
		get
		{
			List<string> list = GetUserFunctionNames();
			if (!string.IsNullOrEmpty(SurfaceMarkingProcess.AfterMarkingFunctionName))
			{
				if (!list.Contains(SurfaceMarkingProcess.AfterMarkingFunctionName, false))
				{
					list.Add(SurfaceMarkingProcess.AfterMarkingFunctionName);
				}
			}
			return list;
		}
	}

	public IEnumerable<string> BeforeImageFunctionNames
	{
		get
		{
			List<string> list = GetUserFunctionNames();
			if (!string.IsNullOrEmpty(SurfaceMarkingProcess.BeforeMarkingFunctionName))
			{
				if (!list.Contains(SurfaceMarkingProcess.BeforeMarkingFunctionName, false))
				{
					list.Add(SurfaceMarkingProcess.BeforeMarkingFunctionName);
				}
			}
			return list;
		}
	}

	public double BreakLength
	{
		get
		{
			return SurfaceMarkingProcess.BreakDistance;
		}
		// Changing the break distance redraws the model and every image and clears selection.
		set
		{
			SurfaceMarkingProcess.BreakDistance = value;
			RedrawSurfaceMarking();
		}
	}

	/// <summary>
	/// The process is stored first because later steps, down to InitializeAssociatedModel, read its
	/// model list, name and model id.
	/// </summary>
	public SurfaceMarkingEditorVM(SurfaceMarkingProcess process, IScanProjectContext services)
		: base(process, services)
	{
		SurfaceMarkingProcess = process;
		UndoRedoStack = new Ixtador.Framework.UndoRedo.UndoRedoStack();
		// Units must be set before any image view model or laser setting asks for them.
		Units = ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit;
		SurfaceMarkingViewType = SurfaceMarkingViewType.ThreeDImageOnly;
		// Each model-data entry in the process gets an image view model built by
		// CreateSurfaceMarkingDataVM, so the handlers and the undo stack are wired for items that
		// already exist.
		SurfaceMarkingModelDataCollection = new SyncedCollection<SurfaceMarkingModelData, SurfaceMarkingImageVM>(process.SurfaceMarkingModelDataCollection, (SurfaceMarkingModelData iter) => CreateSurfaceMarkingDataVM(iter));
		scriptInstanceId = new Random().Next(100, 10000).ToString(CultureInfo.InvariantCulture);
		SelectedTab = 0;
		isSyncingSelection = false;
		IsFileOpening = false;
		// Building the editor must not leave the project marked as changed.
		ScanProjectVM.ProjectEditorDirty = false;
		UndoRedoStack.AfterUndoAction += OnUndoStackChanged;
		UndoRedoStack.AfterRedoAction += OnAfterRedoAction;
		UndoRedoStack.ActionTokenReturned += OnUndoStackChanged;
		// The undo target is the process's model-data list; the add, delete and property commands
		// recorded later all refer to this id.
		UndoRedoTargetId = UndoRedoStack.RegisterTarget(process.SurfaceMarkingModelDataCollection);
		CodeViewSelected = false;
		ScriptEditorControlVM = new ScriptEditorControlVM
		{
			ReadOnly = false
		};
		undoHistoryData = new UndoRedoHistoryVM
		{
			UndoRedoHistoryClickCommand = UndoHistoryClickCommand
		};
		redoHistoryData = new UndoRedoHistoryVM
		{
			UndoRedoHistoryClickCommand = RedoHistoryClickCommand
		};
		// Done last: it assigns the model, which reaches the viewer, and re-intersects applied
		// images, all of which need the collection and the undo stack to exist.
		InitializeAssociatedModel();
	}

	/// <summary>
	/// The canvas helper is shared with the model editor, so its redraw requests are ignored unless
	/// this editor is the selected one.
	/// </summary>
	private void OnRedrawProcess(object sender, EventArgs e)
	{
		if (IsSelected)
		{
			RedrawImages(true);
		}
	}

	private void OnMouseCoordinatesChanged(object sender, MouseCoordinatesChangedEventArgs e)
	{
		// The viewer's coordinates are narrowed to float for the canvas helper's readout.
		CanvasHelper.SetCoordinates((float)e.Coordinates[0], (float)e.Coordinates[1], (float)e.Coordinates[2]);
	}

	/// <summary>
	/// The flag is set for the whole method so the selection handlers do not write the same
	/// selection back into the viewer.
	/// </summary>
	private void OnThreeDViewerMouseUp(object sender, MouseEventArgs e)
	{
		isSyncingSelection = true;
		// With no plain object selected in the viewer, each image copies its picked shapes from
		// the viewer and reports how many; a total above zero means a surface-marking shape was
		// picked.
		if (ThreeDViewerControl.SelectedObjectIds.Count == 0)
		{
			int count = 0;
			foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
			{
				count += item.SyncSelectionFromViewer();
			}
			if (count > 0)
			{
				SelectedViewModel = null;
				// The first image is deselected and then selected again, which makes it pass
				// through a selection change even if it was already selected.
				SurfaceMarkingModelDataCollection[0].IsSelected = false;
				SurfaceMarkingModelDataCollection[0].IsSelected = true;
				// After that, every image's own highlight in the viewer is switched off.
				foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
				{
					item.SetSelected(false);
				}
			}
		}
		else
		{
			// An ordinary viewer selection clears every image and shape selection in the editor.
			SelectedViewModel = null;
			foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
			{
				item.IsSelected = false;
				foreach (SurfaceMarkingShapeVM shape in item.SurfaceMarkingShapeVMCollection)
				{
					shape.IsSelected = false;
				}
			}
		}
		isSyncingSelection = false;
	}

	private void OnThreeDViewerKeyUp(object sender, KeyEventArgs e)
	{
	}

	/// <summary>
	/// The viewer's zoom percentage becomes this editor's zoom factor, and the ribbon zoom box and
	/// icon follow.
	/// </summary>
	private void OnZoomValueChanged(object sender, EventArgs e)
	{
		ZoomFactor = ThreeDViewerControl.ZoomPercentage;
		UpdateZoomDisplay();
	}

	/// <summary>
	/// Reads the embedded template as text; if the resource is missing, the stream is null and the
	/// StreamReader constructor throws, which the caller receives.
	/// </summary>
	private string LoadScriptTemplate()
	{
		Stream stream = null;
		StreamReader streamReader = null;
		string result = string.Empty;
		try
		{
			// The template is a format string filled by BuildScript with thirteen arguments, so its
			// placeholders must match that order.
			stream = GetType().Assembly.GetManifestResourceStream("ScanMaster.Scan3D.Resources.MarkingProcessTemplate_FreeStyle.txt");
			streamReader = new StreamReader(stream);
			result = streamReader.ReadToEnd();
		}
		finally
		{
			if (streamReader != null)
			{
				streamReader.Close();
			}
			if (stream != null)
			{
				stream.Close();
			}
		}
		return result;
	}

	public void UpdateScriptText()
	{
		ScriptEditorControlVM.Script = BuildScript();
	}

	/// <summary>
	/// Builds seven comma-separated lists, one entry per image in collection order, and formats the
	/// template with them. For example, two projection images with view directions (0,0,-1) and
	/// (1,0,0) give directionsX "0,1", directionsY "0,0" and directionsZ "-1,0".
	/// </summary>
	public string BuildScript()
	{
		StringBuilder imageNames = new StringBuilder();
		StringBuilder directionsX = new StringBuilder();
		StringBuilder directionsY = new StringBuilder();
		StringBuilder directionsZ = new StringBuilder();
		StringBuilder screenDirectionsX = new StringBuilder();
		StringBuilder screenDirectionsY = new StringBuilder();
		StringBuilder screenDirectionsZ = new StringBuilder();
		for (int index = 0; index < SurfaceMarkingModelDataCollection.Count; index++)
		{
			SurfaceMarkingImageVM dataVM = SurfaceMarkingModelDataCollection[index];
			string imageName = GetVectorImageName(dataVM, index);
			// The separator goes before every entry except the first, so an empty collection gives
			// empty lists.
			if (index > 0)
			{
				imageNames.Append(",");
				directionsX.Append(",");
				directionsY.Append(",");
				directionsZ.Append(",");
				screenDirectionsX.Append(",");
				screenDirectionsY.Append(",");
				screenDirectionsZ.Append(",");
			}
			// Names come from GetVectorImageName, the same helper WriteProjectMarking uses to create the vector
			// images, so script and document refer to the same names; for example, process "P"
			// with images "A" and "B" gives "P_A_0","P_B_1".
			imageNames.Append("\"" + imageName + "\"");
			ProjectionModelData projectionData = dataVM.SurfaceMarkingModelData as ProjectionModelData;
			WrappingModelData wrappingData = dataVM.SurfaceMarkingModelData as WrappingModelData;
			// A projection image supplies its view direction; a wrapping image supplies the normal
			// at the centre of its wrapped face. Both supply the screen X direction.
			if (projectionData != null)
			{
				// Invariant culture keeps the decimal point a dot, so a locale using a decimal
				// comma cannot add commas inside the comma-separated list.
				directionsX.Append(projectionData.ViewDirectionX.ToString(CultureInfo.InvariantCulture));
				directionsY.Append(projectionData.ViewDirectionY.ToString(CultureInfo.InvariantCulture));
				directionsZ.Append(projectionData.ViewDirectionZ.ToString(CultureInfo.InvariantCulture));
				screenDirectionsX.Append(projectionData.XScreenDirectionX.ToString(CultureInfo.InvariantCulture));
				screenDirectionsY.Append(projectionData.XScreenDirectionY.ToString(CultureInfo.InvariantCulture));
				screenDirectionsZ.Append(projectionData.XScreenDirectionZ.ToString(CultureInfo.InvariantCulture));
			}
			else if (wrappingData != null)
			{
				directionsX.Append(wrappingData.WrappedFaceCenterNormalX.ToString(CultureInfo.InvariantCulture));
				directionsY.Append(wrappingData.WrappedFaceCenterNormalY.ToString(CultureInfo.InvariantCulture));
				directionsZ.Append(wrappingData.WrappedFaceCenterNormalZ.ToString(CultureInfo.InvariantCulture));
				screenDirectionsX.Append(wrappingData.XScreenDirectionX.ToString(CultureInfo.InvariantCulture));
				screenDirectionsY.Append(wrappingData.XScreenDirectionY.ToString(CultureInfo.InvariantCulture));
				screenDirectionsZ.Append(wrappingData.XScreenDirectionZ.ToString(CultureInfo.InvariantCulture));
			}
		}
		string beforeFunctionCall = string.Empty;
		string afterFunctionCall = string.Empty;
		string beforeFunctionComment = string.Empty;
		string afterFunctionComment = string.Empty;
		// With no before or after function assigned, the call and comment are empty strings, so
		// the template puts nothing in their place.
		if (!string.IsNullOrEmpty(SurfaceMarkingProcess.BeforeMarkingFunctionName))
		{
			beforeFunctionCall = string.Format(CultureInfo.InvariantCulture, "EditorFunctionScripts.{0}(image3D);\r\n", SurfaceMarkingProcess.BeforeMarkingFunctionName);
			beforeFunctionComment = string.Format(CultureInfo.InvariantCulture, "// BeforeImageFunction {0} to Image {1}\r\n", SurfaceMarkingProcess.BeforeMarkingFunctionName, Name);
		}
		if (!string.IsNullOrEmpty(SurfaceMarkingProcess.AfterMarkingFunctionName))
		{
			afterFunctionCall = string.Format(CultureInfo.InvariantCulture, "\r\n    EditorFunctionScripts.{0}(image3D);\r\n", SurfaceMarkingProcess.AfterMarkingFunctionName);
			afterFunctionComment = string.Format(CultureInfo.InvariantCulture, "// BeforeImageFunction {0} to Image {1}\r\n", SurfaceMarkingProcess.AfterMarkingFunctionName, Name);
		}
		// Arguments in template order: process name, instance id, image names, view X/Y/Z, screen
		// X/Y/Z, before call, after call, before comment, after comment.
		return string.Format(CultureInfo.InvariantCulture, LoadScriptTemplate(), Name, scriptInstanceId, imageNames.ToString(), directionsX.ToString(), directionsY.ToString(), directionsZ.ToString(), screenDirectionsX.ToString(), screenDirectionsY.ToString(), screenDirectionsZ.ToString(), beforeFunctionCall, afterFunctionCall, beforeFunctionComment, afterFunctionComment);
	}

	/// <summary>
	/// Example: process "Lid", image "Logo" at index 2 gives "Lid_Logo_2"; the index keeps two
	/// images with the same name apart.
	/// </summary>
	private string GetVectorImageName(SurfaceMarkingImageVM dataVM, int index)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", Name, dataVM.Name, index);
	}

	/// <summary>
	/// Shapes are removed from the viewer while the view model still holds them; the model-data
	/// removal then goes on the undo stack, and selection is cleared so no property page points at
	/// the deleted image.
	/// </summary>
	private void DeleteSurfaceMarkingData(SurfaceMarkingImageVM dataVM)
	{
		if (dataVM != null)
		{
			dataVM.RemoveShapesAndRedraw();
			RemoveSurfaceMarkingModelData(dataVM.SurfaceMarkingModelData);
			SurfaceMarkingModelDataCollection.Remove(dataVM);
			CurrentSurfaceMarkingDataVM = null;
			SelectedViewModel = null;
			RedrawImages(false);
		}
	}

	/// <summary>
	/// Every image view model shares this editor's undo stack and reports its selection and delete
	/// requests back to the handlers below.
	/// </summary>
	private SurfaceMarkingImageVM CreateSurfaceMarkingDataVM(SurfaceMarkingModelData modelData)
	{
		SurfaceMarkingImageVM aTJ = new SurfaceMarkingImageVM(modelData, ScanProjectServices, this);
		aTJ.ModelDataVMSelectionChanged += OnModelDataSelectionChanged;
		aTJ.ShapeVMSelectionChanged += OnShapeSelectionChanged;
		aTJ.Deleted += OnSurfaceMarkingDataDeleted;
		aTJ.UndoRedoStack = UndoRedoStack;
		return aTJ;
	}

	/// <summary>
	/// A selected shape replaces the current image, so a Delete command, which deletes the current
	/// image, does nothing while only a shape is selected.
	/// </summary>
	private void OnShapeSelectionChanged(object sender, EventArgs e)
	{
		SurfaceMarkingShapeVM fTJ = sender as SurfaceMarkingShapeVM;
		bool selected = false;
		if (fTJ.IsSelected)
		{
			selected = true;
			SelectedViewModel = fTJ;
			CurrentSurfaceMarkingDataVM = null;
		}
		else
		{
			SelectedViewModel = null;
		}
		// When the change came from the viewer, the viewer already shows it and is not called.
		if (!isSyncingSelection)
		{
			ThreeDViewerControl.SetSelectionForSurfaceMarkingImage(fTJ.ShapeDataHolder, selected);
		}
	}

	private void OnModelDataSelectionChanged(object sender, EventArgs e)
	{
		SurfaceMarkingImageVM aTJ = sender as SurfaceMarkingImageVM;
		bool selected;
		if (aTJ.IsSelected)
		{
			selected = true;
			SelectedViewModel = aTJ;
			CurrentSurfaceMarkingDataVM = aTJ;
			// An image that has not been applied yet and uses projection shows its projected
			// shapes when selected.
			if (!aTJ.IsApplied && aTJ.SurfaceMarkingModelData.Method == SurfaceMarkingMethod.Projection)
			{
				aTJ.ShowProjectedShapes();
			}
		}
		else
		{
			SelectedViewModel = null;
			selected = false;
		}
		if (!isSyncingSelection)
		{
			aTJ.SetSelected(selected);
		}
	}

	private void OnSurfaceMarkingDataDeleted(object sender, EventArgs e)
	{
		SurfaceMarkingImageVM dataVM = sender as SurfaceMarkingImageVM;
		DeleteSurfaceMarkingData(dataVM);
	}

	/// <summary>
	/// Only a change to this process's own model resets the modified flag.
	/// </summary>
	internal override void OnProjectModelChanged(Model3D model)
	{
		if (model.Id == SurfaceMarkingProcess.IdModel3D)
		{
			IsModel3DModified = false;
		}
	}

	/// <summary>
	/// Applying captures the current camera as the projection and intersects the image with the
	/// model; an image already applied is left as is. In both cases the project is marked changed.
	/// </summary>
	private void ApplyCurrentImage()
	{
		if (CurrentSurfaceMarkingDataVM != null)
		{
			if (!CurrentSurfaceMarkingDataVM.IsApplied)
			{
				// Neutral selection mode is set first, before the camera is captured.
				ThreeDViewerControl.SetSelectionModeNeutral();
				CurrentSurfaceMarkingDataVM.CaptureCameraProjection();
				CurrentSurfaceMarkingDataVM.IntersectWithModel();
				ThreeDViewerControl.Clear2DImageInlayer();
				RedrawImages(true);
				CurrentSurfaceMarkingDataVM.SetSelected(true);
			}
		}
		IsModel3DModified = false;
		ScanProjectVM.ProjectEditorDirty = true;
	}

	/// <summary>
	/// The 2D overlay is cleared before every image redraws itself, so images removed from the
	/// collection disappear; redraw is passed through to each image.
	/// </summary>
	private void RedrawImages(bool redraw)
	{
		ThreeDViewerControl.Clear2DImageInlayer();
		bool isImageView = SurfaceMarkingViewType == SurfaceMarkingViewType.ThreeDImageOnly;
		foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
		{
			item.RefreshInViewer(redraw, isImageView);
		}
	}

	/// <summary>
	/// After undo or redo the stored data may differ from what the viewer shows, so the model is
	/// redrawn, each image boundary is recomputed, and all selection is dropped.
	/// </summary>
	protected override void OnUndoRedo()
	{
		ThreeDViewerControl.RedrawModel();
		foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
		{
			item.UpdateArtworkBoundary();
			item.IsSelected = false;
		}
		RedrawImages(true);
		SelectedViewModel = null;
	}

	/// <summary>
	/// Same sequence as OnUndoRedo, used when the break distance changes.
	/// </summary>
	private void RedrawSurfaceMarking()
	{
		ThreeDViewerControl.RedrawModel();
		foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
		{
			item.UpdateArtworkBoundary();
			item.IsSelected = false;
		}
		RedrawImages(true);
		SelectedViewModel = null;
	}

	/// <summary>
	/// The token is issued before the list changes and returned after the command is added, so the
	/// insert is one undo step. Returning it raises ActionTokenReturned, which calls
	/// OnUndoStackChanged.
	/// </summary>
	private void AddSurfaceMarkingModelData(SurfaceMarkingModelData modelData)
	{
		int insertPosition = SurfaceMarkingProcess.SurfaceMarkingModelDataCollection.Count;
		ActionToken actionToken = UndoRedoStack.IssueNewToken(UndoRedoTargetId, EMJ.SurfaceMarkingProcess_AddModel);
		SurfaceMarkingProcess.SurfaceMarkingModelDataCollection.Insert(insertPosition, modelData);
		// The synced collection mirrors the insert at the end of the process list, so the new view
		// model is its last entry.
		CurrentSurfaceMarkingDataVM = SurfaceMarkingModelDataCollection[SurfaceMarkingModelDataCollection.Count - 1];
		CurrentSurfaceMarkingDataVM.IsSelected = true;
		SurfaceMarkingImageAddCommand surfaceMarkingImageAddCommand = new SurfaceMarkingImageAddCommand(UndoRedoTargetId, modelData, insertPosition);
		actionToken.AddCommand(surfaceMarkingImageAddCommand);
		UndoRedoStack.ReturnToken(actionToken);
	}

	/// <summary>
	/// oldData is the object now in the list, already changed; previousData is a copy from before
	/// the change. The command gets both, with the index, to swap them on undo and redo.
	/// </summary>
	private void RecordModelPropertyChange(int index, SurfaceMarkingModelData previousData)
	{
		SurfaceMarkingModelData oldData = SurfaceMarkingProcess.SurfaceMarkingModelDataCollection[index];
		ActionToken actionToken = UndoRedoStack.IssueNewToken(UndoRedoTargetId, EMJ.SurfaceMarkingProcess_ModelPropertyChanged);
		// The image's pending transformation is written into its data before the token is
		// returned.
		SurfaceMarkingModelDataCollection[index].ApplyTotalTransformation();
		SurfaceMarkingImagePropertyChangeCommand surfaceMarkingImagePropertyChangeCommand = new SurfaceMarkingImagePropertyChangeCommand(UndoRedoTargetId, oldData, previousData, index);
		actionToken.AddCommand(surfaceMarkingImagePropertyChangeCommand);
		UndoRedoStack.ReturnToken(actionToken);
	}

	/// <summary>
	/// modelData must be in the process list; for a missing entry IndexOf gives -1 and RemoveAt
	/// throws.
	/// </summary>
	private void RemoveSurfaceMarkingModelData(SurfaceMarkingModelData modelData)
	{
		int position = SurfaceMarkingProcess.SurfaceMarkingModelDataCollection.IndexOf(modelData);
		ActionToken actionToken = UndoRedoStack.IssueNewToken(UndoRedoTargetId, EMJ.SurfaceMarkingProcess_DeleteModel);
		SurfaceMarkingProcess.SurfaceMarkingModelDataCollection.RemoveAt(position);
		SurfaceMarkingImageDeleteCommand surfaceMarkingImageDeleteCommand = new SurfaceMarkingImageDeleteCommand(UndoRedoTargetId, modelData, position);
		actionToken.AddCommand(surfaceMarkingImageDeleteCommand);
		UndoRedoStack.ReturnToken(actionToken);
	}

	/// <summary>
	/// Example: 150 gives the zoom-in icon, 100 and 51 the normal icon, 50 and below the zoom-out
	/// icon.
	/// </summary>
	private static string GetZoomIcon(float zoomFactor)
	{
		if (zoomFactor > 100f)
		{
			return "renbetix_system_zoom_in.png";
		}
		if (zoomFactor > 50f)
		{
			return "renbetix_system_zoom_normal.png";
		}
		return "renbetix_system_zoom_out.png";
	}

	private void UpdateZoomDisplay()
	{
		string icon = GetZoomIcon((float)ZoomFactor);
		ScanProjectServices.TwoDScanProjectService.H((float)ZoomFactor, icon);
	}

	private void UpdateRibbonViewType()
	{
		ScanProjectServices.TwoDScanProjectService.Ribbon2DManager.SetSurfaceMarkingViewType(SurfaceMarkingViewType);
	}

	private void InitializeAssociatedModel()
	{
		// First throws if no model editor has this process's model id.
		Model3DEditorVM model3DVM = ScanProjectServices.ProjectEditorVM.Model3DVMCollection.First((Model3DEditorVM iter) => iter.Model3D.Id == SurfaceMarkingProcess.IdModel3D);
		IsFileOpening = true;
		Associated3DModel = model3DVM;
		IsFileOpening = false;
		foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
		{
			if (item.IsApplied)
			{
				item.IntersectWithModel();
			}
			// Each image becomes current in turn, so after the loop the last image is current; an
			// empty collection leaves it unchanged.
			CurrentSurfaceMarkingDataVM = item;
		}
	}

	protected override void ClearProcessFunction(bool before)
	{
		if (before)
		{
			BeforeImageFunctionName = null;
		}
		else
		{
			AfterImageFunctionName = null;
		}
	}

	/// <summary>
	/// The template resource and header comment depend on whether a before or after function is
	/// made; a blank name from the helper assigns nothing, but all four name properties are
	/// re-raised anyway.
	/// </summary>
	protected override string CreateProcessFunction(bool before)
	{
		string resourceName = ((!before) ? "ScanMaster.Scan3D.Resources.AfterMarkingFunction_MakeNew.txt" : "ScanMaster.Scan3D.Resources.BeforeMarkingFunction_MakeNew.txt");
		string comment = string.Empty;
		comment = (before ? "// BeforeImageFunction created in Image {0}\r\n" : "// AfterImageFunction created in Image {0}\r\n");
		string functionName = ScriptTemplateHelper.AddScriptFunction(resourceName, ScanProjectServices, comment);
		if (!string.IsNullOrWhiteSpace(functionName))
		{
			if (before)
			{
				BeforeImageFunctionName = functionName;
				BeforeImageFunctionNamesShown = false;
			}
			else
			{
				AfterImageFunctionName = functionName;
				AfterImageFunctionNamesShown = false;
			}
		}
		RaisePropertyChanged(() => BeforeImageFunctionNames);
		RaisePropertyChanged(() => AfterImageFunctionNames);
		RaisePropertyChanged(() => BeforeImageFunctionName);
		RaisePropertyChanged(() => AfterImageFunctionName);
		return functionName;
	}

	private List<string> GetUserFunctionNames()
	{
		List<string> result = new List<string>();
		foreach (ScanScriptFunction function in ScanProjectServices.UserScriptFunctions)
		{
			foreach (ScanScriptFunctionOverload overload in function.FunctionOverloads)
			{
				result.Add(overload.MethodSignatureName);
			}
		}
		return result;
	}

	private void UnbindViewerEvents()
	{
		if (threeDViewer != null)
		{
			threeDViewer.ZoomValueChanged -= OnZoomValueChanged;
			threeDViewer.ThreeDViewerKeyUp -= OnThreeDViewerKeyUp;
			threeDViewer.ThreeDViewerMouseUp -= OnThreeDViewerMouseUp;
			threeDViewer.MouseCoordinatesChanged -= OnMouseCoordinatesChanged;
		}
	}

	private void BindViewerEvents()
	{
		if (threeDViewer != null)
		{
			threeDViewer.ZoomValueChanged += OnZoomValueChanged;
			threeDViewer.ThreeDViewerKeyUp += OnThreeDViewerKeyUp;
			threeDViewer.ThreeDViewerMouseUp += OnThreeDViewerMouseUp;
			threeDViewer.MouseCoordinatesChanged += OnMouseCoordinatesChanged;
		}
	}

	/// <summary>
	/// The model id is written first because clearing the viewer makes the next ThreeDViewerControl
	/// read build a viewer for the model with that id.
	/// </summary>
	private void OnAssociated3DModelChanged()
	{
		if (associated3DModel != null)
		{
			SurfaceMarkingProcess.IdModel3D = associated3DModel.Model3D.Id;
			ThreeDViewerControl = null;
			// When the model is reassigned on an existing process with images, the first applied
			// image asks once whether to regenerate. OK clears IsApplied on every applied image;
			// Cancel keeps them all applied.
			if (!IsFileOpening && SurfaceMarkingProcess.SurfaceMarkingModelDataCollection.Count > 0)
			{
				bool questionAsked = false;
				bool keepApplied = false;
				ThreeDViewerControl.RedrawModel();
				foreach (SurfaceMarkingImageVM current in SurfaceMarkingModelDataCollection)
				{
					if (current.IsApplied)
					{
						if (!questionAsked)
						{
							// questionAsked is set on either answer, so the question is shown at
							// most once per model change.
							if (!keepApplied && MessageBoxUtil.ShowQuestion(MJJ.SufaceMarking_RegenerateProjection, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
							{
								questionAsked = true;
								keepApplied = true;
							}
							else
							{
								questionAsked = true;
								keepApplied = false;
							}
						}
						if (!keepApplied)
						{
							current.IsApplied = false;
						}
					}
					ThreeDViewerControl.Clear2DImageInlayer();
					bool isImageView = SurfaceMarkingViewType == SurfaceMarkingViewType.ThreeDImageOnly;
					// keepApplied is passed as the redraw flag, so images are redrawn only when
					// they stay applied.
					foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
					{
						item.RefreshInViewer(keepApplied, isImageView);
					}
				}
			}
		}
	}

	/// <summary>
	/// The flag stops the selection handlers from pushing each deselection to the viewer.
	/// </summary>
	private void ClearSelection()
	{
		isSyncingSelection = true;
		foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
		{
			item.IsSelected = false;
			foreach (SurfaceMarkingShapeVM shape in item.SurfaceMarkingShapeVMCollection)
			{
				shape.IsSelected = false;
			}
		}
		isSyncingSelection = false;
	}

	private void OnAdd2DImageClosed(object sender, EventArgs e)
	{
		add2DImageWindow = null;
	}

	/// <summary>
	/// Tab 0 is the 3D design view; view commands need it. Copy, Find and GoTo follow the code
	/// view. Delete needs the design tab without the code view, and the toolbar also needs the
	/// surface-marking feature right. Any other command is disabled.
	/// </summary>
	public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
	{
		switch (command)
		{
		case EditorCommandType.Undo:
			return UndoRedoStack.CanUndo;
		case EditorCommandType.Redo:
			return UndoRedoStack.CanRedo;
		case EditorCommandType.ZoomIn:
		case EditorCommandType.ZoomOut:
		case EditorCommandType.RotateView:
		case EditorCommandType.FitToScreen:
		case EditorCommandType.ZoomWindow:
		case EditorCommandType.PanView:
		case EditorCommandType.ShowField:
			return SelectedTab == 0;
		case EditorCommandType.Copy:
		case EditorCommandType.Find:
		case EditorCommandType.GoTo:
			return CodeViewSelected;
		case EditorCommandType.Delete:
			if (SelectedTab == 0)
			{
				return !CodeViewSelected;
			}
			return false;
		case EditorCommandType.SurfaceMarkingToolbar:
			if (SelectedTab == 0)
			{
				return UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.SurfaceMarking);
			}
			return false;
		default:
			return false;
		}
	}

	public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
	{
		// Nothing runs unless the design tab is shown, including the script commands Copy, Find
		// and GoTo.
		if (SelectedTab == 0)
		{
			switch (command)
			{
			case EditorCommandType.Undo:
			{
				// The name of the step is read before Undo moves it to the redo history; undoing a
				// shape delete skips the full redraw and selection reset of OnUndoRedo.
				string lastAction = UndoRedoStack.UndoHistory[0];
				UndoRedoStack.Undo();
				if (lastAction != SurfaceMarkingConstants.shapeDeleteActionName)
				{
					OnUndoRedo();
				}
				break;
			}
			case EditorCommandType.Redo:
			{
				// Same as Undo, reading the top of the redo history before Redo moves it.
				string lastAction = UndoRedoStack.RedoHistory[0];
				UndoRedoStack.Redo();
				if (lastAction != SurfaceMarkingConstants.shapeDeleteActionName)
				{
					OnUndoRedo();
				}
				break;
			}
			case EditorCommandType.ZoomIn:
				ThreeDViewerControl.ZoomIn();
				break;
			case EditorCommandType.ZoomOut:
				ThreeDViewerControl.ZoomOut();
				break;
			case EditorCommandType.FitToScreen:
				ThreeDViewerControl.FitToScreen();
				break;
			case EditorCommandType.RotateView:
				ThreeDViewerControl.StartOperation(OperationMode.ViewRotation);
				break;
			case EditorCommandType.ZoomWindow:
				ThreeDViewerControl.StartOperation(OperationMode.WindowZooming);
				break;
			case EditorCommandType.PanView:
				ThreeDViewerControl.StartOperation(OperationMode.Pan);
				break;
			case EditorCommandType.Delete:
				DeleteSurfaceMarkingData(CurrentSurfaceMarkingDataVM);
				break;
			case EditorCommandType.Copy:
				ScriptEditorControlVM.CopyText();
				break;
			case EditorCommandType.Find:
				ScriptEditorControlVM.StartFind();
				break;
			case EditorCommandType.GoTo:
				ScriptEditorControlVM.StartGoTo();
				break;
			case EditorCommandType.ShowField:
				ThreeDViewerControl.ShowField();
				ThreeDViewerControl.RedrawModel();
				RedrawImages(false);
				break;
			case EditorCommandType.ReImageCmd:
				RedrawImages(true);
				break;
			case EditorCommandType.RedrawCmd:
				RedrawImages(false);
				break;
			case EditorCommandType.SurfaceMarkingToolbar:
				switch ((SurfaceMarkingOperation)parameter)
				{
				case SurfaceMarkingOperation.Insert2DImage:
				{
					// The dialog edits a new image over the current viewer; its confirm and cancel
					// events come back here, and the window is kept so it can be hidden and shown
					// again when the editor is switched.
					SurfaceMarkingVM uSJ = new SurfaceMarkingVM(ScanProjectServices, this, ThreeDViewerControl, SurfaceMarkingModelDataCollection);
					uSJ.Confirmed += OnAdd2DImageAccepted;
					uSJ.Cancelled += OnAdd2DImageClosed;
					add2DImageWindow = new Add2DImage();
					add2DImageWindow.DataContext = uSJ;
					add2DImageWindow.Topmost = true;
					WindowHelper.Show(add2DImageWindow);
					break;
				}
				case SurfaceMarkingOperation.Apply:
					ApplyCurrentImage();
					// Once the image is applied, the viewer shows its apply button again.
					ThreeDViewerControl.ShowApply2DImageButton(true);
					break;
				case SurfaceMarkingOperation.ThreeDImageOnly:
				{
					// Image-only view removes everything from the viewer; images are redrawn only
					// when leaving the shape-and-mapped-image view.
					ThreeDViewerControl.RemoveAll();
					bool wasStacked = SurfaceMarkingViewType == SurfaceMarkingViewType.ShapeAndMappedImage;
					SurfaceMarkingViewType = SurfaceMarkingViewType.ThreeDImageOnly;
					RedrawImages(wasStacked);
					break;
				}
				case SurfaceMarkingOperation.ShapeAndMappedImage:
				{
					// The model is redrawn only when coming from the image-only view, which had
					// removed it; images are redrawn with true when coming from any other view.
					if (SurfaceMarkingViewType == SurfaceMarkingViewType.ThreeDImageOnly)
					{
						ThreeDViewerControl.RedrawModel();
					}
					bool wasAxisView = SurfaceMarkingViewType != SurfaceMarkingViewType.ThreeDImageOnly;
					SurfaceMarkingViewType = SurfaceMarkingViewType.ShapeAndMappedImage;
					RedrawImages(wasAxisView);
					break;
				}
				case SurfaceMarkingOperation.ShapeAndBoundingBox:
				{
					if (SurfaceMarkingViewType == SurfaceMarkingViewType.ThreeDImageOnly)
					{
						ThreeDViewerControl.RedrawModel();
					}
					SurfaceMarkingViewType = SurfaceMarkingViewType.BoundingBoxAndShape;
					RedrawImages(false);
					break;
				}
				}
				break;
			}
		}
	}

	private void OnAdd2DImageAccepted(object sender, EventArgs e)
	{
		// At most one unapplied image is kept: the first unapplied entry is removed from the
		// process list directly, without an undo step, before the new one is added.
		bool added = false;
		SurfaceMarkingVM uSJ = sender as SurfaceMarkingVM;
		if (uSJ != null)
		{
			foreach (SurfaceMarkingModelData current in SurfaceMarkingProcess.SurfaceMarkingModelDataCollection)
			{
				if (!current.IsApplied)
				{
					SurfaceMarkingProcess.SurfaceMarkingModelDataCollection.Remove(current);
					break;
				}
			}
			if (uSJ.SelectedScanImageVM != null)
			{
				// A projection image is added unapplied and the apply button is hidden until the
				// user applies it from the toolbar.
				if (uSJ.Method == SurfaceMarkingMethod.Projection)
				{
					ProjectionModelData projectionData = new ProjectionModelData();
					projectionData.LaserProperties = DefaultLaserProperties;
					projectionData.PositionStep = ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.SurfaceMarkingPreferences.SurfaceMarkingMoveStep;
					projectionData.AngleStep = ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.SurfaceMarkingPreferences.SurfaceMarkingRotationStep;
					projectionData.Associated2DImageId = uSJ.SelectedScanImageVM.ScanImage.Id;
					AddSurfaceMarkingModelData(projectionData);
					ThreeDViewerControl.ShowApply2DImageButton(false);
					added = true;
				}
				else
				{
					WrappingModelData wrappingData = new WrappingModelData();
					wrappingData.LaserProperties = DefaultLaserProperties;
					wrappingData.PositionStep = ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.SurfaceMarkingPreferences.SurfaceMarkingMoveStep;
					wrappingData.AngleStep = ScanProjectServices.TwoDScanProjectService.ProjectTypePreference.SurfaceMarkingPreferences.SurfaceMarkingRotationStep;
					wrappingData.Associated2DImageId = uSJ.SelectedScanImageVM.ScanImage.Id;
					string shapeId = null;
					int selectedFaceCount;
					int edgeCount;
					int vertexCount;
					// The engine writes into the buffer, so it is sized for every selected face first.
					ThreeDViewerControl.GetSelectedFaceEdgeVertexCount(out selectedFaceCount, out edgeCount, out vertexCount);
					int[] faces = new int[selectedFaceCount];
					// Returns how many of the selected faces belong to one shape and writes that
					// shape's id; with none, nothing is added.
					int faceCount = ThreeDViewerControl.GetSelectedFacesOfOneShape(ref shapeId, faces);
					if (faceCount > 0)
					{
						// Only the first faceCount entries of the buffer are copied as face
						// indexes.
						int[] faceIndexes = new int[faceCount];
						for (int i = 0; i < faceCount; i++)
						{
							faceIndexes[i] = faces[i];
						}
						wrappingData.WrappingShapeId = shapeId;
						wrappingData.SetWrappingFaceIndexes(faceIndexes);
						AddSurfaceMarkingModelData(wrappingData);
						// A wrapping image is applied as soon as it is added, using its selected
						// faces.
						ApplyCurrentImage();
						added = true;
					}
				}
				// The new image's transformation is written to its data and its canvas change
				// count recorded only when an image was actually added.
				if (added)
				{
					CurrentSurfaceMarkingDataVM.ApplyTotalTransformation();
					CurrentSurfaceMarkingDataVM.RecordCanvasModificationCount();
				}
			}
		}
		// The project is marked changed even when the dialog was confirmed without adding an
		// image.
		ScanProjectVM.ProjectEditorDirty = true;
		add2DImageWindow = null;
	}

	/// <summary>
	/// Reading ThreeDViewerControl here may create the viewer; activation then rebinds it, redraws
	/// the scene for the current view type, rebuilds changed images and clears selection.
	/// </summary>
	public override void OnActivated()
	{
		if (ThreeDViewerControl != null)
		{
			ThreeDViewerControl.BindEvents();
			ZoomFactor = ThreeDViewerControl.ZoomPercentage;
			if (SurfaceMarkingViewType == SurfaceMarkingViewType.ThreeDImageOnly)
			{
				ThreeDViewerControl.RemoveAll();
			}
			else
			{
				ThreeDViewerControl.RedrawModel();
			}
			ThreeDViewerControl.Clear2DImageInlayer();
			ThreeDViewerControl.RedrawGrid();
			ThreeDViewerControl.RedrawThreeDView();
			ThreeDViewerControl.SetSelectionModeNeutral();
			foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
			{
				if (item != null)
				{
					item.RebuildIfModified();
				}
			}
			ClearSelection();
			// The canvas helper is shared with the model editor, so it is pointed back at this
			// editor's viewer on every activation.
			CanvasHelper.ThreeDViewerControl = ThreeDViewerControl;
			IsModel3DModified = false;
			// A dialog hidden by OnEditorDeactivated is shown again when the editor returns.
			if (add2DImageWindow != null)
			{
				WindowHelper.Show(add2DImageWindow);
			}
			UpdateZoomDisplay();
			UpdateRibbonViewType();
		}
	}

	public override void OnEditorDeactivated()
	{
		if (add2DImageWindow != null)
		{
			add2DImageWindow.Hide();
		}
	}

	public override ItemNameMap GetScanningModeNames()
	{
		return new ItemNameMap
		{
			Names = 
			{
				{
					MarkingModeKey.ProjectScanningMode,
					MJJ.ScanningMode_ScanProject
				},
				{
					MarkingModeKey.SurfaceMarkingScanningMode,
					MJJ.ScanningMode_ScanSurfaceMarking
				},
				{
					MarkingModeKey.SelectedSurfaceMarkingScanningMode,
					MJJ.ScanningMode_ScanSelectedshapes
				}
			}
		};
	}

	/// <summary>
	/// Unites the shape boundaries of all images in X and Y; images with no boundary are skipped,
	/// and null comes back if none has one. For example, (0,0)-(10,5) and (-2,1)-(4,8) give
	/// (-2,0)-(10,8).
	/// </summary>
	public override IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		IxtadorRectangle bounds = null;
		foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
		{
			IxtadorRectangle itemBounds = item.GetShapesBoundary();
			if (itemBounds == null)
			{
				continue;
			}
			if (bounds == null)
			{
				// The first rectangle is cloned so widening the union never changes an image's own
				// boundary; Z is taken from that first rectangle and never widened.
				bounds = itemBounds.Clone();
			}
			else
			{
				if (bounds.LowerLeftPoint.X > itemBounds.LowerLeftPoint.X)
				{
					bounds.LowerLeftPoint.X = itemBounds.LowerLeftPoint.X;
				}
				if (bounds.LowerLeftPoint.Y > itemBounds.LowerLeftPoint.Y)
				{
					bounds.LowerLeftPoint.Y = itemBounds.LowerLeftPoint.Y;
				}
				if (bounds.UpperRightPoint.X < itemBounds.UpperRightPoint.X)
				{
					bounds.UpperRightPoint.X = itemBounds.UpperRightPoint.X;
				}
				if (bounds.UpperRightPoint.Y < itemBounds.UpperRightPoint.Y)
				{
					bounds.UpperRightPoint.Y = itemBounds.UpperRightPoint.Y;
				}
			}
		}
		return bounds;
	}

	public override IxtadorRectangle RetrieveMarkingArea(ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags)
	{
		return RetrieveMarkingArea(scanMode, services);
	}

	/// <summary>
	/// The box comes from the selected image or shape; with nothing selected it is null.
	/// </summary>
	public override IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		if (SelectedViewModel is SurfaceMarkingImageVM)
		{
			return (SelectedViewModel as SurfaceMarkingImageVM).GetShapesBoundary();
		}
		if (SelectedViewModel is SurfaceMarkingShapeVM)
		{
			return (SelectedViewModel as SurfaceMarkingShapeVM).GetLogoBoundary();
		}
		return null;
	}

	public override IxtadorRectangle RetrieveLaserMarkingBoundingBox(ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags)
	{
		return RetrieveLaserMarkingBoundingBox(scanMode, services);
	}

	public override Unit RetrieveShapeDocumentUnit(ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		return Units;
	}

	public override Unit RetrieveLaserMarkingBoundingBoxUnit(ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		return Units;
	}

	/// <summary>
	/// Writes one vector image per image in collection order, then the generated script as a chunk
	/// named after the process with "_MSoS" appended.
	/// </summary>
	public override void WriteProjectMarking(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		// Opens the process's script block, of type 1, through the scan document's non-public
		// metadata write, as the engraving opens its own.
		MethodInfo method = document.GetType().GetMethod(ScanMaster.Properties.Resources.Strings_Script.ScanDocument_StartScriptBlock_Method, BindingFlags.Instance | BindingFlags.NonPublic);
		// The block type and the method name and argument come from the resources, and the call is
		// made by reflection.
		int scriptBlockType = 1;
		method.Invoke(document, new object[] { ScanMaster.Properties.Resources.Strings_Script.ScanDocument_StartScriptBlock_Method_Arg, scriptBlockType.ToString(CultureInfo.InvariantCulture) });
		Unit units = Units;
		DistanceUnit distanceUnit = VectorDocumentUtil.ConvertSourceUnitType(units.UnitType);
		// Vector images are created in collection order with the same names BuildScript writes, so the
		// script matches the document.
		for (int index = 0; index < SurfaceMarkingModelDataCollection.Count; index++)
		{
			SurfaceMarkingImageVM dataVM = SurfaceMarkingModelDataCollection[index];
			string name = GetVectorImageName(dataVM, index);
			VectorImage vectorImage = document.CreateVectorImage(name, distanceUnit);
			dataVM.WriteToVectorImage(vectorImage);
		}
		string script = BuildScript();
		document.Scripts.Add(new ScanningScriptChunk(Name + "_MSoS", script));
	}

	public override void WriteMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		WriteProjectMarking(document, scanMode, services);
		// After the full project output, a further chunk calls ImageControl.ExecuteScript with the
		// process name and "_MOS".
		document.Scripts.Add(new ScanningScriptChunk("ExecuteMOSScriptsInSureceMarking_", string.Format(CultureInfo.InvariantCulture, "ImageControl.ExecuteScript(\"{0}_MOS\")", Name)));
	}

	/// <summary>
	/// Writes a closed outline of the marking area at the lower-left Z: five points, the first
	/// repeated at the end. Speed and repeat count come from the application's dry-run preferences.
	/// </summary>
	public override void WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		Unit unit = RetrieveShapeDocumentUnit(scanMode, services);
		DistanceUnit distanceUnit = VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType);
		VectorImage alignImage = document.CreateVectorImage(ScanMasterDesignerMessage.AlignImageName, distanceUnit);
		alignImage.VariablePolyDelayEnabled = services.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
		alignImage.SkyWritingEnabled = services.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
		alignImage.SetMarkSpeed(VectorDocumentUtil.GetPolygonHeadSpeed(services.TwoDScanProjectService.ApplicationService.ApplicationPreference, services.ScanProject));
		alignImage.SetRepeatCount(services.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);
		IxtadorRectangle bounds = RetrieveMarkingArea(scanMode, services);
		// With no marking area the align image stays empty and no outline is added.
		if (bounds == null)
		{
			return;
		}
		List<Point3D> list = new List<Point3D>();
		list.Add(new Point3D(bounds.LowerLeftPoint.X, bounds.LowerLeftPoint.Y, bounds.LowerLeftPoint.Z));
		list.Add(new Point3D(bounds.UpperRightPoint.X, bounds.LowerLeftPoint.Y, bounds.LowerLeftPoint.Z));
		list.Add(new Point3D(bounds.UpperRightPoint.X, bounds.UpperRightPoint.Y, bounds.LowerLeftPoint.Z));
		list.Add(new Point3D(bounds.LowerLeftPoint.X, bounds.UpperRightPoint.Y, bounds.LowerLeftPoint.Z));
		list.Add(new Point3D(bounds.LowerLeftPoint.X, bounds.LowerLeftPoint.Y, bounds.LowerLeftPoint.Z));
		((VectorBase)alignImage).AddPolyline(list);
	}

	public override void WriteArrowMarkScripting(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags)
	{
		WriteArrowMarkScripting(document, scanMode, services);
	}

	/// <summary>
	/// Writes only the selected image or shape into a test vector image; with nothing selected, the
	/// image stays empty.
	/// </summary>
	public override void WriteMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		Unit units = Units;
		DistanceUnit distanceUnit = VectorDocumentUtil.ConvertSourceUnitType(units.UnitType);
		VectorImage testImage = document.CreateVectorImage("SurfaceMarkingTestImage", distanceUnit);
		if (SelectedViewModel is SurfaceMarkingImageVM)
		{
			(SelectedViewModel as SurfaceMarkingImageVM).WriteToVectorImage(testImage);
		}
		else if (SelectedViewModel is SurfaceMarkingShapeVM)
		{
			(SelectedViewModel as SurfaceMarkingShapeVM).AddToVectorImage(testImage);
		}
		string script = "placeholder";
		document.Scripts.Add(new ScanningScriptChunk("SurfaceMarkingTestImageCommands", script));
	}

	/// <summary>
	/// Outlines the box of the selected image or shape, with the same five points and dry-run
	/// settings as WriteArrowMarkScripting.
	/// </summary>
	public override void WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services)
	{
		Unit unit = RetrieveShapeDocumentUnit(scanMode, services);
		DistanceUnit distanceUnit = VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType);
		VectorImage alignImage = document.CreateVectorImage(ScanMasterDesignerMessage.AlignImageName, distanceUnit);
		alignImage.VariablePolyDelayEnabled = services.ScanProject.ProjectSettings.VariablePolyDelayEnabled;
		alignImage.SkyWritingEnabled = services.ScanProject.ProjectSettings.SimulatedSkyWritingEnabled;
		alignImage.SetMarkSpeed(VectorDocumentUtil.GetPolygonHeadSpeed(services.TwoDScanProjectService.ApplicationService.ApplicationPreference, services.ScanProject));
		alignImage.SetRepeatCount(services.TwoDScanProjectService.ApplicationService.ApplicationPreference.DryRunCount);
		IxtadorRectangle bounds = RetrieveLaserMarkingBoundingBox(scanMode, services);
		List<Point3D> list = new List<Point3D>();
		list.Add(new Point3D(bounds.LowerLeftPoint.X, bounds.LowerLeftPoint.Y, bounds.LowerLeftPoint.Z));
		list.Add(new Point3D(bounds.UpperRightPoint.X, bounds.LowerLeftPoint.Y, bounds.LowerLeftPoint.Z));
		list.Add(new Point3D(bounds.UpperRightPoint.X, bounds.UpperRightPoint.Y, bounds.LowerLeftPoint.Z));
		list.Add(new Point3D(bounds.LowerLeftPoint.X, bounds.UpperRightPoint.Y, bounds.LowerLeftPoint.Z));
		list.Add(new Point3D(bounds.LowerLeftPoint.X, bounds.LowerLeftPoint.Y, bounds.LowerLeftPoint.Z));
		((VectorBase)alignImage).AddPolyline(list);
	}

	public override void WriteArrowMarkScriptingForSelectedShapes(ScanDocument document, ITwoDScanProjectService scanMode, IScanProjectContext services, IxtadorShapeFlags flags)
	{
		WriteArrowMarkScriptingForSelectedShapes(document, scanMode, services);
	}

	/// <summary>
	/// Exposes the process name to intellisense as one local variable.
	/// </summary>
	internal override IntellisenseDataBlock GetIntellisenseBlock()
	{
		IntellisenseDataBlock intellisenseDataBlock = new IntellisenseDataBlock();
		ScanScriptVariable scanScriptVariable = new ScanScriptVariable(Name, Scope.Local, 0, 0, false, "// Surface marking processes are stored in TwoDImageCollection.", "placeholder");
		intellisenseDataBlock.VariableSet.Add(scanScriptVariable);
		return intellisenseDataBlock;
	}

	public void ShowDesignTab()
	{
		SelectedTab = 0;
	}

	public void ShowScriptTab()
	{
		SelectedTab = 1;
	}

	public LaserSettings LaserSettings
	{
		get
		{
			return ScanProjectServices.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(ScanProjectServices.ScanProject.ProjectSettings.LaserType);
		}
	}

	public bool ShowModulationAsFrequency
	{
		get
		{
			return ScanProjectServices.ScanProject.ProjectSettings.ShowModulationAsFrequency;
		}
	}

	public bool ShowRepeatCount
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Field width is 100 mm divided by the project X factor, in the editor's units; for example, a
	/// factor of 2 gives 50 mm.
	/// </summary>
	public float MarkingFieldBaseWidth
	{
		get
		{
			float width = 100f / ScanProjectServices.ScanProject.ProjectSettings.XFactor;
			return Unit.ConvertToUnits(Unit.Millimeters, Units, width);
		}
	}

	public Unit Units
	{
		get
		{
			return GetFromStore(() => Units);
		}
		private set
		{
			SetToStore(() => Units, value);
		}
	}

	public void OnLaserPropertyValueChanged()
	{
	}

	public void OnLaserPropertyValueChanging()
	{
	}

	public bool IsEditingAllowed
	{
		get
		{
			return UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.SurfaceMarking.Modify);
		}
	}

	internal override bool MarksOnModel(Model3D model)
	{
		return model.Id == SurfaceMarkingProcess.IdModel3D;
	}

	/// <summary>
	/// The zoom text is parsed with the current culture, first as is and then without a trailing
	/// "%", so "150" and "150%" both give 150.
	/// </summary>
	public override void ApplyZoom(string zoomText)
	{
		double result = 1.0;
		bool parsed = false;
		if (SelectedTab == 0)
		{
			if (!string.IsNullOrEmpty(zoomText))
			{
				parsed = double.TryParse(zoomText, out result);
				if (!parsed && zoomText[zoomText.Length - 1] == '%')
				{
					parsed = double.TryParse(zoomText.Substring(0, zoomText.Length - 1), out result);
				}
			}
		}
		if (parsed)
		{
			// The parsed value is kept between 0.001 and 2000; text that does not parse, or any
			// text off the design tab, only refreshes the zoom display to the current value.
			result = (float)Math.Max(result, 0.001);
			result = Math.Min(result, 2000.0);
			ThreeDViewerControl.Zoom(result);
		}
		else
		{
			UpdateZoomDisplay();
		}
	}

	/// <summary>
	/// The break distance is converted from the old unit to the new one, and every image scales its
	/// shapes and laser properties the same way.
	/// </summary>
	public override void OnUnitChanged(Unit newUnit)
	{
		Unit oldUnit = Units;
		Units = newUnit;
		SurfaceMarkingProcess.BreakDistance = Unit.ConvertToUnits(oldUnit, newUnit, (float)BreakLength);
		RaisePropertyChanged(() => BreakLength);
		foreach (SurfaceMarkingImageVM item in SurfaceMarkingModelDataCollection)
		{
			item.ScaleShapesLaserProperties(oldUnit, newUnit);
		}
		// The grid is redrawn only when this editor is the active one.
		if (ScanProjectServices.ProjectEditorVM.ActiveEditor.Equals(this))
		{
			threeDViewer.RedrawGrid();
		}
		// Undo and redo history is emptied after the conversion, so no step recorded before it can
		// be undone or redone across the unit change.
		UndoRedoStack.ClearUndoRedoStack();
		base.UpdateUndoRedoHistory();
	}

	internal override IntellisenseDataBlock GetInteractiveIntellisenseBlock()
	{
		IntellisenseDataBlock intellisenseDataBlock = new IntellisenseDataBlock();
		ScanScriptVariable scanScriptVariable = new ScanScriptVariable(Name, Scope.Local, 0, 0, false, "// Surface marking processes are stored in TwoDImageCollection.", "placeholder");
		intellisenseDataBlock.VariableSet.Add(scanScriptVariable);
		return intellisenseDataBlock;
	}

	/// <summary>
	/// The image's pending transformation is written to its data and a copy taken before change
	/// runs, so the undo command holds the state before and after. Always returns true.
	/// </summary>
	public bool ApplyImageChange(Action change, SurfaceMarkingImageVM dataVM)
	{
		dataVM.ApplyTotalTransformation();
		SurfaceMarkingModelData previousData = dataVM.SurfaceMarkingModelData.Clone();
		// The index is taken before change runs and is used to find the entry again when
		// recording.
		int index = SurfaceMarkingProcess.SurfaceMarkingModelDataCollection.IndexOf(dataVM.SurfaceMarkingModelData);
		change();
		CurrentSurfaceMarkingDataVM = dataVM;
		RecordModelPropertyChange(index, previousData);
		ScanProjectVM.ProjectEditorDirty = true;
		bool isImageView = SurfaceMarkingViewType == SurfaceMarkingViewType.ThreeDImageOnly;
		bool redraw = false;
		// Only the changed image is refreshed, without a full redraw, followed by one repaint of
		// the 3D view.
		CurrentSurfaceMarkingDataVM.RefreshInViewer(redraw, isImageView);
		ThreeDViewerControl.RedrawThreeDView();
		return true;
	}

	public Dictionary<string, LaserVariable> LaserVariables
	{
		get
		{
			return ScanProjectServices.ScanProject.LaserVariables;
		}
	}

	/// <summary>
	/// 100 in the project's default unit, given in this editor's units; with the same unit it stays
	/// 100.
	/// </summary>
	public float GetDistanceScaleFactor()
	{
		return Unit.ConvertToUnits(ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit, Units, 100f);
	}

	void IDisposable.Dispose()
	{
		ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// The undo stack is disposed only on the first call from Dispose; later calls do nothing
	/// because disposed is then true.
	/// </summary>
	private void ReleaseResources(bool disposing)
	{
		if (!disposed)
		{
			if (disposing && UndoRedoStack != null)
			{
				UndoRedoStack.Dispose();
			}
		}
		disposed = true;
	}
}
