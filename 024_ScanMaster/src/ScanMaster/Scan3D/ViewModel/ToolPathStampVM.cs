/*
 * Holds one 3D tool path: it links a ToolPathProcess to a 3D model by Id, splits that model's data
 * into tool path lines in a native data holder, and shows them in its own 3D viewer. The
 * constructor runs the first split, so a model whose Id matches the process must already exist.
 * Later edits to the model or to the chosen model only set IsModel3DModified, and the next view
 * activation or viewer load splits again. For scanning, UpdateScriptDocument reads the split lines
 * back into a vector image with the process's laser settings and adds a script chunk built from an
 * embedded template.
 */
using A;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Ixtador.Framework;
using Newtonsoft.Json;
using ScanMaster.Data.Image3D;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.Scan3D.ViewModel;
using ScanMaster.Scan3D.Util;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.Extensions;
using ScanMaster.Data.Laser;
using System;
using ScriptEditor.ViewModel;
using ThreeDCore;
using ScriptEditor.Intellisense;
using RALVELIO;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using System.Xml.Serialization;
using System.Globalization;
using Unit = Ixtador.Framework.Unit;

namespace ScanMaster.Scan3D.ViewModel
{
    /// <summary>
    /// View model of a single 3D tool path.
    /// </summary>
	[DataTemplateView(typeof(ToolPathStampView))]
	internal sealed class ToolPathStampVM : ScanDataProcessorVM, ILaserPropertyViewService
	{
		/// <summary>
		/// Native handle to the tool path data. It is fetched once, on the first split, and reused
		/// by every later split, redraw and line export.
		/// </summary>
		private IntPtr DataHolder;
		private ThreeDViewer _ThreeDViewerControl;
		/// <summary>
		/// A random value in [0x100000, 0x200000), that is 1048576 to 2097151, so always seven
		/// decimal digits. It fills the second slot of the code view template.
		/// </summary>
		private string _ScriptId;
		private bool _ShowStampOutline;
		private ToolPathProcess _ToolPathProcess;
		private CanvasHelper3D _CanvasHelper;
		private bool _IsModel3DModified;
		private LaserPropertyPageVM _LaserPropertyPageVM;
		private Unit _Units;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="process">Represents the associated data model</param>
		public ToolPathStampVM(ToolPathProcess process, ToolPathStampCollection parent)
			: base(process, parent)
		{
			IsModel3DModified = _ShowStampOutline = false;
			ToolPathProcess = process;
			// Units must be set before any line export, since GetToolPathLineData asks for
			// coordinates in these units.
			Units = DefaultUnit;
			_ScriptId = new System.Random().Next(0x100000, 0x200000).ToString(CultureInfo.InvariantCulture);
			UpdateThreeDData();
			ScriptEditorControlVM = new ScriptEditorControlVM { ReadOnly = true };

			if (process.LaserProperties == null)
			{
				// A clone is stored, so edits to this process's laser settings do not reach the
				// object that DefaultLaserProperties returns.
				process.LaserProperties = DefaultLaserProperties.Clone();
			}

			LaserPropertyPageVM = new LaserPropertyPageVM(this, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform);
			LaserPropertyPageVM.SetLaserProperties(process.LaserProperties);

			// Starts inactive, so the first activation passes through the setter's re-split check.
			IsToolPathViewAcive = false;
		}

		/// <summary>
		/// Represents the nane of this processor instance
		/// </summary>
		public override string Name
		{
			get
			{
				try
				{
					return ToolPathProcess.Name;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (ToolPathProcess.Name != value)
					{
						// The rename is applied and announced only if OnPreRenameChannel approves
						// it. A value equal to the current name is ignored.
						if (OnPreRenameChannel(value))
						{
							ToolPathProcess.Name = value;
							RaisePropertyChanged(() => Name);
						}
					}
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public SyncedCollection<Model3D, Model3DVM> Model3DCollection
		{
			get
			{
				try
				{
					return ScanProjectServices.S.Model3DVMCollection;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// ToolPathProcess
		/// </summary>
		public ToolPathProcess ToolPathProcess
		{
			get
			{
				try
				{
					return _ToolPathProcess;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					_ToolPathProcess = value;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public CanvasHelper3D CanvasHelper
		{
			get
			{
				try
				{
					return _CanvasHelper;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					_CanvasHelper = value;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Associated3DModel is 3DModel which is delected for tool path creation.  
		/// </summary>                
		public Model3DVM Associated3DModel
		{
			get
			{
				try
				{
					// FirstOrDefault returns null when nothing matches, so the null check in
					// ThreeDViewerControl can skip building the viewer.
					return ScanProjectServices.S.Model3DVMCollection.FirstOrDefault(isSelected);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					// Only the Id is stored. The getter finds the model again through isSelected,
					// and the flag makes the next activation re-split against the new model.
					ToolPathProcess.IdModel3D = value.Model3D.Id;
					IsModel3DModified = true;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public ThreeDViewer ThreeDViewerControl
		{
			get
			{
				try
				{
					// The viewer is created lazily, once. While no model matches, each read
					// returns null and the creation is tried again on the next read.
					if (this._ThreeDViewerControl == null)
					{
						if (Associated3DModel != null)
						{
							this._ThreeDViewerControl = Associated3DModel.ThreeDViewerControl.GetNewViewer(ScanProjectServices.ThreeDCoreProject.Project3D);
							this._ThreeDViewerControl.BindEvents();
							this._ThreeDViewerControl.RedrawGrid();
							this._ThreeDViewerControl.Dock = System.Windows.Forms.DockStyle.Fill;
							// The model's own CanvasHelper is shared rather than copied. Pointing
							// it at the new viewer moves that helper's drawing target to this
							// view.
							CanvasHelper = Associated3DModel.CanvasHelper;
							this.CanvasHelper.ThreeDViewerControl = this._ThreeDViewerControl;
						}
					}
					return this._ThreeDViewerControl;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
		}

		public override EditorType EditorType
		{
			get
			{
				try
				{
					// The tool path reports the MarkingStampCollection editor type, although its
					// script variables use EditorType.Scan3DToolPath.
					return EditorType.MarkingStampCollection;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// Ture if CodeView is visible
		/// </summary>
		public override bool CodeViewSelected
		{
			get
			{
				try
				{
					return GetFromStore(() => CodeViewSelected);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => CodeViewSelected, value);
					// The editor script is refreshed only when the code view opens. The document
					// update runs whether it opens or closes.
					if (value == true)
					{
						InitializeScriptEditor();
					}

					ScanProjectVM.TwoDScanProjectService.UpdateDocument();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public Unit DefaultUnit
		{
			get
			{
				try
				{
					return ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
		}

		private LaserProperties DefaultLaserProperties
		{
			get
			{
				try
				{
					// Built from the laser setting for the project's laser type, expressed in the
					// project's default unit.
					return LaserPropertyUtil.GetLaserProperties(ScanProjectServices.TwoDScanProjectService.ApplicationService.
					GetLaserSettingOfLaserType(ScanProjectServices.ScanProject.ProjectSettings.LaserType), DefaultUnit);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// IsModel3DModified
		/// </summary>                        
		public bool IsModel3DModified
		{
			get
			{
				try
				{
					return _IsModel3DModified;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					_IsModel3DModified = value;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public ScriptEditorControlVM ScriptEditorControlVM
		{
			get
			{
				try
				{
					return GetFromStore(() => ScriptEditorControlVM);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => ScriptEditorControlVM, value);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public bool IsToolPathViewAcive
		{
			get
			{
				try
				{
					return GetFromStore(() => IsToolPathViewAcive);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					// The re-split runs only when SetToStore returns true and the view is becoming
					// active. Nothing in this class sets IsModel3DModified back to false after the
					// constructor, so once it is set, each such activation splits and redraws
					// again.
					if (SetToStore(() => IsToolPathViewAcive, value) && value == true)
					{
						if (IsModel3DModified == true)
						{
							UpdateThreeDData();
							RedrawThreeDView();
						}
					}
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public LaserPropertyPageVM LaserPropertyPageVM
		{
			get
			{
				try
				{
					return _LaserPropertyPageVM;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					_LaserPropertyPageVM = value;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public LaserSettings LaserSettings
		{
			get
			{
				try
				{
					return ScanProjectServices.TwoDScanProjectService.ApplicationService.
						GetLaserSettingOfLaserType(ScanProjectServices.ScanProject.ProjectSettings.LaserType);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
		}

		public bool ShowModulationAsFrequency
		{
			get
			{
				try
				{
					return ScanProjectServices.ScanProject.ProjectSettings.ShowModulationAsFrequency;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
		}

		public bool ShowRepeatCount
		{
			get
			{
				try
				{
					// Always false, so the laser property page is told not to show a repeat count
					// for tool paths.
					return false;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
		}

		public float MarkingFieldBaseWidth
		{
			get
			{
				float w = default;
				try
				{
					// convert to units
					w = Constants.RENBETIX_AVALANCHE_BASE_WIDTH / ScanProjectServices.ScanProject.ProjectSettings.XFactor;
					return Unit.ConvertToUnits(Unit.Millimeters, Units, w);
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, w);
					throw;
				}
			}
		}

		public Unit Units
		{
			get
			{
				try
				{
					return _Units;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					_Units = value;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, value);
					throw;
				}
			}
		}

		public void OnLaserPropertyValueChanged()
		{
			try
			{
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this);
				throw;
			}
		}

		public void OnLaserPropertyValueChanging()
		{
			try
			{

			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Editing is always allowed for tool path laser properties.
		/// </summary>
		public bool IsEditingAllowed => true;

		public void UpdateThreeDData()
		{
			try
			{
				// A new splitter is created on every call. Only the native DataHolder carries
				// results between calls.
				var splitter = ProcessFactory3D.CreateProcess(Process3DType.Splitter);
				// Associated3DModel is null when no model carries this process's IdModel3D, so
				// this throws then; the constructor calls this method, so a matching model must
				// already exist when the view model is built.
				splitter.DataModel = Associated3DModel.DataModel;
				if (this.DataHolder == IntPtr.Zero)
				{
					this.DataHolder = ThreeDCoreMain.GetToolPathDataHolder();
				}
				splitter.DataHolder = this.DataHolder;
				splitter.ExecuteProcess();
				// Any split marks the project dirty, including the first one run by the
				// constructor.
				ScanProjectVM.ProjectEditorDirty = true;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this);
				throw;
			}
		}

		public void RedrawThreeDView()
		{
			try
			{
				// Draws the lines held in DataHolder. _ShowStampOutline is false in all code here.
				ThreeDViewerControl.ShowToolPath(this.DataHolder, this._ShowStampOutline);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this);
				throw;
			}
		}

		public override void LoadedViewerControl()
		{
			try
			{
				// BindEvents runs again here on the same lazily created viewer, because the getter
				// already called it once.
				ThreeDViewerControl.BindEvents();
				this.ZoomFactor = ThreeDViewerControl.ZoomPercentage;
				// Re-split before drawing so the grid and tool path reflect the model's current
				// data.
				if (IsModel3DModified)
				{
					// This can happen if project is deserialized
					UpdateThreeDData();
				}
				ThreeDViewerControl.RedrawGrid();
				CanvasHelper.ThreeDViewerControl = ThreeDViewerControl;
				ThreeDViewerControl.RedrawThreeDView();
				ThreeDViewerControl.SetSelectionModeNeutral();

				RedrawThreeDView();
				RaisePropertyChanged(() => Name);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this);
				throw;
			}
		}

		internal override void ModelChanged(Model3D model)
		{
			try
			{
				// Changes to other models are ignored. A matching change only sets the flag, and
				// the work is deferred to the next activation or load.
				if (model.Id == this.ToolPathProcess.IdModel3D)
				{
					// This call comes only when user changes data of the 3D model.
					IsModel3DModified = true;
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, model);
				throw;
			}
		}

		/// <summary>
		/// Executes the channel's processor
		/// </summary>
		/// <param name="controller"></param>
		/// <param name="response"></param>
		/// <returns></returns>
		public override bool Shoot(ScanDeviceController controller, object response)
		{
			try
			{
				// Returns true without sending anything to the controller.
				return true;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, controller, response);
				throw;
			}
		}

		public override void ProcessResponse(ScanDeviceController controller, object response)
		{
			try
			{

			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, controller, response);
				throw;
			}
		}

		public override void UpdateScriptDocument(ScanDocument doc, IProgress progress, ToolPathStampCollection parent)
		{
			DistanceUnit distanceUnit = default;
			string defineStatement = default;
			VectorImage ci = default;
			double[] arr = default;
			string scrptfs = default;
			Unit docUnit = default;
			int index = default, count = default;
			List<Point3D> pnts = default;
			int i = default;
			try
			{
				docUnit = ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit;
				distanceUnit = ScanDeviceHelper2D.Get2DUnit(docUnit.UnitType);

				defineStatement = string.Format("define {0}", Name);
				// The vector image is named by the define statement. For example, Name "Part1"
				// gives "define Part1", which is the same text GetAssociatedScriptView passes into
				// the template.
				ci = doc.CreateVectorImage(defineStatement, distanceUnit);

				// Each laser property of the process is copied onto the image. Floating values are
				// cast to float and the channel one duty cycle is cast to int.
				ci.SetMarkSpeed((float)this.ToolPathProcess.LaserProperties.MarkingSpeed);
				ci.SetJumpSpeed((float)this.ToolPathProcess.LaserProperties.JumpSpeed);
				ci.SetLaserPowerPercentage((float)this.ToolPathProcess.LaserProperties.Power);
				ci.SetModulationFrequency((float)this.ToolPathProcess.LaserProperties.ModulationFrequency);
				ci.SetChannelOneDutyCycle((int)this.ToolPathProcess.LaserProperties.DutyCycleOne);
				ci.EnableWobble((float)this.ToolPathProcess.LaserProperties.WobbleOverlapPercentage, (float)this.ToolPathProcess.LaserProperties.WobbleThickness);
				ci.SetRepeatCount(this.ToolPathProcess.LaserProperties.RepeatCount);
				ci.SetJumpDelay(this.ToolPathProcess.LaserProperties.JumpDelay);
				ci.SetMarkDelay(this.ToolPathProcess.LaserProperties.MarkDelay);
				ci.SetPolyDelay(this.ToolPathProcess.LaserProperties.PolyDelay);
				ci.SetLaserOnDelay(this.ToolPathProcess.LaserProperties.LaserOnDelay);
				ci.SetLaserOffDelay(this.ToolPathProcess.LaserProperties.LaserOffDelay);
				ci.SetPipelineDelay(this.ToolPathProcess.LaserProperties.PipelineDelay);
				ci.SetVelocityCompensationMode(this.ToolPathProcess.LaserProperties.VelocityCompensationMode, (float)this.ToolPathProcess.LaserProperties.VelocityCompensationLimit, (float)this.ToolPathProcess.LaserProperties.VelocityCompensationAggressiveness);
				ci.SetMaxRadialError((float)this.ToolPathProcess.LaserProperties.MaxRadialError);
				ci.SetBreakAngle((float)this.ToolPathProcess.LaserProperties.BreakAngle);

				// The flat array holds one record per path: a point count, followed by that many
				// x, y, z triples. These coordinates are in Units, while the image was created in
				// the project's default unit.
				arr = ThreeDCoreMain.GetToolPathLineData(this.DataHolder, UnitHelper3D.Get3DUnit(Units));

				if (arr.Length > 0)
				{
					index = 0;
					while (index != arr.Length)
					{
						// For example, [2, x1,y1,z1, x2,y2,z2, 3, ...] reads count 2 at index 0.
						// AddLine then takes indices 1 to 6, and index 7 holds the next count, 3,
						// whose nine values go to AddPolyline.
						count = (int)arr[index++];
						if (count == 2)
						{
							// Single line
							ci.AddLine((float)arr[index++], (float)arr[index++], (float)arr[index++], (float)arr[index++], (float)arr[index++],
								   (float)arr[index++]);
							// With count 2 this adds (2 - 2) * 3 = 0, so index is left after the
							// six coordinates just read.
							index = index + (count - 2) * 3;
						}
						else
						{
							// Polyline
							pnts = new List<Point3D>();
							for (i = 0; i < count; i += 1)
							{
								pnts.Add(new Point3D((float)arr[index++], (float)arr[index++], (float)arr[index++]));
							}
							ci.AddPolyline(pnts);
						}

						// This stops the loop when the last record ends at or past the array end,
						// so the != test never has to meet an index beyond Length.
						if (index >= arr.Length)
						{
							break;
						}
					}
				}

				scrptfs = GetAssociatedScriptView();
				// The chunk is keyed by the name plus a fixed suffix, so tool paths with different
				// names produce distinct chunks.
				doc.Scripts.Add(new ScanningScriptChunk(Name + "__StampToolPathVariables", scrptfs));
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, doc, progress, parent, distanceUnit, defineStatement, ci, arr, scrptfs, docUnit, index, count, pnts, i);
				throw;
			}
		}

		public override void UpdateRunScriptDocument(ScanDocument doc, IProgress progress, ToolPathStampCollection parent)
		{
			try
			{
				UpdateScriptDocument(doc, progress, parent);

				// The execute command follows the define and variable chunks added by
				// UpdateScriptDocument, so the image is defined before it is executed.
				doc.Scripts.Add(new ScanningScriptChunk(Constants.EXECUTE_PAUSE_COMMAND, string.Format(CultureInfo.InvariantCulture, "execute {0}", Name)));
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, doc, progress, parent);
				throw;
			}
		}

		public void InitializeScriptEditor()
		{
			try
			{
				ScriptEditorControlVM.Script = GetAssociatedScriptView();
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this);
				throw;
			}
		}

		public string GetAssociatedScriptView()
		{
			string defineMangled = default;
			try
			{
				defineMangled = string.Format("define {0}", Name);
				// The template receives {0} = Name, {1} = _ScriptId and {2} = the define
				// statement. InvariantCulture keeps the formatting independent of the user's
				// locale.
				return string.Format(CultureInfo.InvariantCulture, CodeViewTemplate, Name, _ScriptId, defineMangled);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, defineMangled);
				throw;
			}
		}

		/// <summary>
		/// Perform the force units conversion
		/// </summary>
		public override void ForceUnitsConversion(Unit newUnit)
		{
			Unit oldUnit = default;
			try
			{
				oldUnit = Units;
				// The old unit is read first because the scaling needs both the old and the new
				// unit. Units is replaced only after the scaling succeeds.
				LaserPropertyUtil.ScaleLaserProperties(ToolPathProcess.LaserProperties, oldUnit, newUnit);
				// Update the unit
				Units = newUnit;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, newUnit, oldUnit);
				throw;
			}
		}

		internal override IntellisenseDataBlock GetIntellisenseDataGlobalTo()
		{
			ScanScriptVariable dataVar = default;
			try
			{
				IntellisenseDataBlock dataBlock = new IntellisenseDataBlock();

				// Insert a enum variable name

				dataVar = new ScanScriptVariable(Name, Scope.GlobalTo, (int)EditorType.Scan3DToolPath, 0, false, "Define a 3DToolPath.",
					"var Name, show");

				dataBlock.VariableSet.Add(dataVar);
				return dataBlock;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, dataVar);
				throw;
			}
		}

		internal override IntellisenseDataBlock GetIntellisenseDataLocalTo()
		{
			ScanScriptVariable dataVar = default;
			try
			{
				IntellisenseDataBlock dataBlock = new IntellisenseDataBlock();

				// Insert a enum variable name
				dataVar = new ScanScriptVariable(Name, Scope.LocalTo, (int)EditorType.Scan3DToolPath, 0, false, "Call a 3DToolPath.",
					"Call Name");

				dataBlock.VariableSet.Add(dataVar);
				return dataBlock;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, dataVar);
				throw;
			}
		}

		private string CodeViewTemplate
		{
			get
			{
				System.IO.Stream s = null;
				System.IO.StreamReader sr = null;
				string fileContent = string.Empty;

				try
				{
					try
					{
						// The embedded resource is read again on every access. If it is absent,
						// the stream is null and the StreamReader constructor throws
						// ArgumentNullException, which is logged and rethrown.
						s = this.GetType().Assembly.GetManifestResourceStream("ScanMaster.Scan3D.Resources.Scan3DToolPathTemplate.header");
						sr = new System.IO.StreamReader(s);
						fileContent = sr.ReadToEnd();
					}
					finally
					{
						// The reader is closed before the stream. Both checks are needed because
						// either may still be null if opening failed.
						if (sr != null)
							sr.Close();
						if (s != null)
							s.Close();
					}

					return fileContent;
				}
				catch (Exception ex)
				{
					Debug.LogException(ex, this, s, sr, fileContent);
					throw;
				}
			}
		}

		private bool isSelected(Model3DVM model)
		{
			try
			{
				// Models are matched only by Id. This predicate drives the Associated3DModel
				// lookup.
				return model.Model3D.Id == this.ToolPathProcess.IdModel3D;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex, this, model);
				throw;
			}
		}
	}
}
