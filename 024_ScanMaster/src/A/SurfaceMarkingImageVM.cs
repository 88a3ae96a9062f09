/*
 * Connects the shapes of a 2D scan image to a 3D surface-marking model and keeps the two in step.
 * A SyncedCollection of shape view models mirrors the model data's shape collection.
 * RebuildShapeData reconciles that collection with the 2D document's layers. UpdateArtworkBoundary
 * hands every shape a common boundary, and IntersectWithModel projects the shapes onto the 3D data
 * model through a native intersector before recording the canvas count and marking the image
 * applied. Property-page events route each transform through
 * ISurfaceMarkingImageServices.ApplyImageChange, undo and redo replay the boundary, intersect and
 * show sequence, and WriteToVectorImage pushes laser settings and shapes into a vector image.
 * State shared across these paths: IsApplied on the model data, the saved canvas modification
 * count, and an undo target id that is registered lazily.
 */
namespace A
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Windows;
	using WelveVex.ScanDevice;
	using Ixtador.Framework.Algorithms;
	using Ixtador.Framework;
	using Ixtador.Framework.Shapes;
	using Ixtador.Framework.UndoRedo;
	using Ixtador.Framework.Util;
	using ScanMaster.Data.Image3D.SurfaceMarking;
	using ScanMaster.Data.Laser;
	using ScanMaster.Scan3D.UndoRedoCommands;
	using ScanMaster.Scan3D.Util;
	using ScanMaster.Scan3D.Misc;
	using ScanMasterDesigner.Framework.Extensions;
	using ScanMasterDesigner.Framework.UsersAndGroups;
	using ScanMasterDesigner.Framework.Wpf;
	using System.Collections;
	using System.Linq;
	using System.Text;
	using ThreeDCore;
	using ScanMaster.ViewModel;
	using ScanMasterDesigner.SM.ViewModel.Application.Panel.SurfaceMarking;
	using Forms = System.Windows.Forms;

	/// <summary>
	/// Implements ISurfaceMarkingModelDataServices for one surface-marking image. IsSelected and
	/// IsExpanded live in the base property store, and everything else lives in the fields below.
	/// Every member wraps its body in a try/catch that passes the exception and a context array to
	/// a QPK method and then rethrows.
	/// </summary>
	internal class SurfaceMarkingImageVM : PropertyStoreViewModelBase, ISurfaceMarkingModelDataServices
	{
		/// <summary>
		/// Allocated once in the constructor and refilled in place by UpdateArtworkBoundary, so
		/// every shape view model receives the same rectangle instance through CreateShapeData.
		/// </summary>
		private IxtadorRectangle boundary;

		/// <summary>
		/// Lazy cache for the AssociatedScanImageVM getter. The constructor sets it to null, and it
		/// stays null until a matching scan image is found.
		/// </summary>
		private ScanImageVM associatedScanImageVM;

		/// <summary>
		/// Snapshot of the canvas NumberOfModifications, taken by RecordCanvasModificationCount and
		/// compared against the live count in Is2DImageModified.
		/// </summary>
		private int modificationCount;

		/// <summary>
		/// Starts at ROK.A(41891). OnShapeDeleted compares it with ROK.A(41791) to decide whether
		/// the undo stack still needs subscribing and registering, then overwrites it with the id
		/// RegisterTarget returns.
		/// </summary>
		private int undoRedoTargetId;

		/// <summary>
		/// Mirrors SurfaceMarkingModelData.SurfaceMarkingShapeCollection, turning each entry into a
		/// view model through ConvertShapeData so that each view model gets this instance's event
		/// handlers.
		/// </summary>
		private SyncedCollection<SurfaceMarkingShapeData, SurfaceMarkingShapeVM> shapeVMCollection;

		private SurfaceMarkingModelData surfaceMarkingModelData;

		/// <summary>
		/// Native handle created by ThreeDCoreMain.CreateShapeIntersectorArray. IntersectWithModel
		/// both creates and frees it within the same call.
		/// </summary>
		private IntPtr shapeIntersectorHolder;

		/// <summary>
		/// Built once by CreatePropertyPage. Its events are the entry point for scale, move,
		/// rotate, flip, keystone and mouse-move edits.
		/// </summary>
		private SurfaceMarkingImagePropertyPageVM propertyPage;

		private IScanProjectContext scanProjectServices;

		private ISurfaceMarkingImageServices surfaceMarkingProcessServices;

		private Boolean aspectRatioMaintained;

		private LogoBasePoint scaleBasePoint;

		private LogoBasePoint rotationBasePoint;

		/// <summary>
		/// Assigned from outside through the public setter. OnShapeDeleted dereferences it, so it
		/// must be set before any shape view model raises ShapeDeleted.
		/// </summary>
		private UndoRedoStack undoRedoStack;

		/// <summary>
		/// Raised by the IsSelected setter, and only when the stored value actually changes.
		/// </summary>
		public event System.EventHandler ModelDataVMSelectionChanged;

		/// <summary>
		/// Forwarded from OnShapeSelectionChanged with the shape view model as sender, not this
		/// image.
		/// </summary>
		public event System.EventHandler ShapeVMSelectionChanged;

		/// <summary>
		/// Raised through DeleteCommand → OnDelete → RaiseDeleted. This class does not remove
		/// itself; subscribers act on the event.
		/// </summary>
		public event System.EventHandler Deleted;

		public SyncedCollection<SurfaceMarkingShapeData, SurfaceMarkingShapeVM> SurfaceMarkingShapeVMCollection
		{
			get
			{
				try
				{
					return this.shapeVMCollection;
				}
				catch (Exception exception)
				{
					// The array carries this instance as context for QPK.A. The bare throw below
					// rethrows the original exception with its stack trace intact, and the same
					// pattern repeats in every member.
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			// Private. Only the constructor assigns the collection, so its identity is fixed for
			// the life of the instance.
			private set
			{
				try
				{
					this.shapeVMCollection = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Walks ScanProjectServices.ScanProject.ProjectSettings on every read. A null link
		/// anywhere in that chain surfaces as a NullReferenceException, which the catch rethrows.
		/// </summary>
		private Ixtador.Framework.Unit ProjectUnit
		{
			get
			{
				try
				{
					return this.ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Units of the associated 2D shape document. Paired with ProjectUnit, it gives the
		/// conversion UpdateArtworkBoundary applies to the boundary corners.
		/// </summary>
		private Ixtador.Framework.Unit AssociatedImage2DUnit
		{
			get
			{
				try
				{
					return this.AssociatedScanImageVM.ScanImage.ShapeDocument.Units;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Runs the same feature check as IsModifyAllowed, but on every read, so a change in the
		/// user's rights shows at the next binding refresh.
		/// </summary>
		public virtual Boolean IsPropertyEditable
		{
			get
			{
				try
				{
					return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.SurfaceMarking.Modify);
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Builds a new DelegateCommand on each read. Two reads therefore return two different
		/// command objects that both call OnDelete.
		/// </summary>
		public DelegateCommand DeleteCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(new Action(this.OnDelete));
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// The private setter is used only by the constructor. Model-level settings such as ScaleX,
		/// Angle, IsApplied and LaserProperties are read and written through this instance.
		/// </summary>
		public SurfaceMarkingModelData SurfaceMarkingModelData
		{
			get
			{
				try
				{
					return this.surfaceMarkingModelData;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			private set
			{
				try
				{
					this.surfaceMarkingModelData = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Publicly settable, but IntersectWithModel overwrites it each time the collection is
		/// non-empty enough to intersect.
		/// </summary>
		public IntPtr ShapeIntersectorHolder
		{
			get
			{
				try
				{
					return this.shapeIntersectorHolder;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			set
			{
				try
				{
					this.shapeIntersectorHolder = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		public SurfaceMarkingImagePropertyPageVM PropertyPage
		{
			get
			{
				try
				{
					return this.propertyPage;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			private set
			{
				try
				{
					this.propertyPage = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Linear search of ProjectEditorVM.ScanImageVMCollection for the image whose ScanImage.Id
		/// equals Associated2DImageId. Example: with images of ids 4, 7 and 9 and
		/// Associated2DImageId 7, the second is cached and the loop stops. If nothing matches, null
		/// is returned and the search reruns on the next read. Callers such as Name,
		/// RebuildShapeData and UpdateArtworkBoundary dereference the result directly.
		/// </summary>
		public ScanImageVM AssociatedScanImageVM
		{
			get
			{
				IEnumerator<ScanImageVM> enumerator = null;
				ScanImageVM scanImageVM = null;
				try
				{
					// Only the cached value short-circuits the search. A null result leaves the
					// cache empty, so a later call can still find an image added afterwards.
					if (this.associatedScanImageVM == null)
					{
						enumerator = this.ScanProjectServices.ProjectEditorVM.ScanImageVMCollection.GetEnumerator();
						try
						{
							while (enumerator.MoveNext())
							{
								scanImageVM = enumerator.Current;
								if (this.SurfaceMarkingModelData.Associated2DImageId != scanImageVM.ScanImage.Id)
								{
									continue;
								}
								this.associatedScanImageVM = scanImageVM;
								break;
							}
						}
						finally
						{
							// Disposes the enumerator explicitly in finally, as a foreach would,
							// so an exception in the Id comparison still releases it.
							if (enumerator != null)
							{
								enumerator.Dispose();
							}
						}
					}
					return this.associatedScanImageVM;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, enumerator, scanImageVM };
					QPK.B(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Taken from the associated scan image view model, so this throws if no associated image
		/// can be found.
		/// </summary>
		public String Name
		{
			get
			{
				try
				{
					return this.AssociatedScanImageVM.Name;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// True when the 2D canvas modification count differs from the count saved by RecordCanvasModificationCount at the
		/// last apply.
		/// </summary>
		public Boolean Is2DImageModified
		{
			get
			{
				try
				{
					return (this.modificationCount == this.AssociatedScanImageVM.CanvasHelper.NumberOfModifications ? 1 : 0) == ROK.A(41335);
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Kept in the base property store and keyed by the property expression rather than by a
		/// field.
		/// </summary>
		public Boolean IsSelected
		{
			get
			{
				try
				{
					return base.GetFromStore<Boolean>(() => this.IsSelected);
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			set
			{
				try
				{
					// The guard suppresses both the store write and ModelDataVMSelectionChanged
					// when the value is unchanged. The flag SetToStore returns does not affect
					// whether the event fires.
					if (this.IsSelected != value)
					{
						Boolean flag = base.SetToStore<Boolean>(() => this.IsSelected, value);
						if (this.ModelDataVMSelectionChanged != null)
						{
							this.ModelDataVMSelectionChanged(this, EventArgs.Empty);
						}
					}
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Unlike IsSelected, there is no equality guard and no event of its own. Any notification
		/// comes only from what SetToStore does.
		/// </summary>
		public Boolean IsExpanded
		{
			get
			{
				try
				{
					return base.GetFromStore<Boolean>(() => this.IsExpanded);
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			set
			{
				try
				{
					Boolean flag = base.SetToStore<Boolean>(() => this.IsExpanded, value);
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Set only by the constructor. ProjectUnit, AssociatedScanImageVM and CreatePropertyPage
		/// all depend on it.
		/// </summary>
		public IScanProjectContext ScanProjectServices
		{
			get
			{
				try
				{
					return this.scanProjectServices;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			private set
			{
				try
				{
					this.scanProjectServices = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Set only by the constructor. It supplies ThreeDViewerControl, IsModel3DModified,
		/// SurfaceMarkingViewType and ApplyImageChange to the rest of the class.
		/// </summary>
		public ISurfaceMarkingImageServices SurfaceMarkingProcessServices
		{
			get
			{
				try
				{
					return this.surfaceMarkingProcessServices;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			private set
			{
				try
				{
					this.surfaceMarkingProcessServices = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Like ScaleBasePoint and RotationBasePoint, this is initialised from ROK in the
		/// constructor and otherwise only stored and exposed by this class.
		/// </summary>
		public Boolean AspectRatioMaintained
		{
			get
			{
				try
				{
					return this.aspectRatioMaintained;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			set
			{
				try
				{
					this.aspectRatioMaintained = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		public LogoBasePoint ScaleBasePoint
		{
			get
			{
				try
				{
					return this.scaleBasePoint;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			set
			{
				try
				{
					this.scaleBasePoint = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		public LogoBasePoint RotationBasePoint
		{
			get
			{
				try
				{
					return this.rotationBasePoint;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			set
			{
				try
				{
					this.rotationBasePoint = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Reads and writes SurfaceMarkingModelData.IsApplied, so the flag travels with the model
		/// data. The setter raises PropertyChanged on every write, even when the value is the same.
		/// SetSelected, RemoveShapesFromViewer, ShowProjectedShapes, Show2DSurfaceMarkingImage and
		/// RefreshInViewer all branch on it.
		/// </summary>
		public Boolean IsApplied
		{
			get
			{
				try
				{
					return this.SurfaceMarkingModelData.IsApplied;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			set
			{
				try
				{
					this.SurfaceMarkingModelData.IsApplied = value;
					this.RaisePropertyChanged(() => this.IsApplied);
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// The public setter is the only way this stack is supplied. OnShapeDeleted subscribes to
		/// it the first time a shape is deleted.
		/// </summary>
		public UndoRedoStack UndoRedoStack
		{
			get
			{
				try
				{
					return this.undoRedoStack;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this };
					QPK.A(exception, objArray);
					throw;
				}
			}

			set
			{
				try
				{
					this.undoRedoStack = value;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, value };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}

		/// <summary>
		/// Static counterpart of IsPropertyEditable, usable without an instance. Its catch passes
		/// only the exception to QPK.C because there is no instance to report.
		/// </summary>
		private static Boolean IsModifyAllowed()
		{
			try
			{
				return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.SurfaceMarking.Modify);
			}
			catch (Exception exception)
			{
				QPK.C(exception);
				throw;
			}
		}

		/// <summary>
		/// Order matters here. The model data must be assigned before the SyncedCollection wraps
		/// its shape collection, and ScanProjectServices must be set before RebuildShapeData
		/// resolves AssociatedScanImageVM through ProjectEditorVM.
		/// </summary>
		public SurfaceMarkingImageVM(SurfaceMarkingModelData modelData, IScanProjectContext scanProjectServices, ISurfaceMarkingImageServices processServices)
		{
			this.undoRedoTargetId = ROK.A(41891);
			this.SurfaceMarkingModelData = modelData;
			this.ScanProjectServices = scanProjectServices;
			this.SurfaceMarkingProcessServices = processServices;
			// The converter is a delegate to ConvertShapeData, so every view model in this
			// collection is wired to OnShapeSelectionChanged and OnShapeDeleted.
			this.SurfaceMarkingShapeVMCollection = new SyncedCollection<SurfaceMarkingShapeData, SurfaceMarkingShapeVM>(this.SurfaceMarkingModelData.SurfaceMarkingShapeCollection, new System.Converter<SurfaceMarkingShapeData, SurfaceMarkingShapeVM>(this.ConvertShapeData));
			this.AspectRatioMaintained = ROK.A(41895) != 0;
			this.ScaleBasePoint = (LogoBasePoint)ROK.A(41899);
			this.RotationBasePoint = (LogoBasePoint)ROK.A(41903);
			// Nothing can be subscribed to ModelDataVMSelectionChanged yet, so even if this write
			// changes the stored value, the null check in the setter skips the event.
			this.IsSelected = ROK.A(41907) != 0;
			this.modificationCount = ROK.A(41911);
			// Forces the first AssociatedScanImageVM read to search the project for the image
			// matching Associated2DImageId.
			this.associatedScanImageVM = null;
			this.boundary = new IxtadorRectangle();
			// RebuildShapeData must run before CreatePropertyPage. It fills the shape collection and computes
			// the boundary, and the property page may read both.
			this.RebuildShapeData();
			this.CreatePropertyPage();
		}

		/// <summary>
		/// Invokes handlers synchronously on the calling thread. Nothing happens when there are no
		/// subscribers.
		/// </summary>
		private void RaiseDeleted()
		{
			try
			{
				if (this.Deleted != null)
				{
					this.Deleted(this, EventArgs.Empty);
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this };
				QPK.A(exception, objArray);
				throw;
			}
		}

		protected void OnActionTokenReturned(object sender, ActionTokenIssueEventArgs e)
		{
			try
			{
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// After undo, the model collection has changed under the viewer. UpdateArtworkBoundary recomputes the
		/// boundary, IntersectWithModel reprojects, and ShowProjectedShapes redraws, in that order, because IntersectWithModel needs the
		/// boundary-updated shapes and ShowProjectedShapes shows the result.
		/// </summary>
		protected void OnAfterUndo(object sender, UndoRedoEventArgs e)
		{
			try
			{
				this.UpdateArtworkBoundary();
				this.IntersectWithModel();
				this.ShowProjectedShapes();
				// Refresh runs last so the viewer repaints once after the recomputed boundary and
				// the reprojected, re-shown shapes are in place.
				this.SurfaceMarkingProcessServices.ThreeDViewerControl.Refresh();
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Runs the same four steps as OnAfterUndo. If either sequence changes, the other should
		/// change with it.
		/// </summary>
		protected void OnAfterRedo(object sender, UndoRedoEventArgs e)
		{
			try
			{
				this.UpdateArtworkBoundary();
				this.IntersectWithModel();
				this.ShowProjectedShapes();
				this.SurfaceMarkingProcessServices.ThreeDViewerControl.Refresh();
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Called through ApplyImageChange from OnMouseMoveStarted. It switches the 3D viewer into
		/// the operation mode ROK.A(41795) selects.
		/// </summary>
		private void StartMouseMoveOperation()
		{
			try
			{
				this.SurfaceMarkingProcessServices.ThreeDViewerControl.StartOperation((RALVELIO.OperationMode)ROK.A(41795));
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this };
				QPK.A(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Flattens a shape document into one list of doubles. For each polyline from ShapeExploder
		/// it writes a count, then scaled X,Y pairs. A closed polyline's count is offset by
		/// ROK.A(41819), and one extra X,Y pair is appended after its vertices. Example: an open
		/// three-vertex polyline contributes 7 entries, its count then six coordinates. A final
		/// ROK.esx(41831) value is appended even for a null document.
		/// </summary>
		private List<Double> GetShapeVertexData(ShapeDocument document)
		{
			List<Double> doubles = null;
			try
			{
				doubles = new List<Double>();
				if (document != null)
				{
					foreach (IxtadorLayer layer in document.LayerList)
					{
						foreach (IxtadorShape shape in layer.ShapeList)
						{
							// The per-shape segmentation error starts at ROK.esw(41799) and is
							// replaced by the shape extender's registered QOK.A(81850) property
							// when one exists.
							Single segmentationError = ROK.esw(41799);
							if (shape.Extender != null && shape.Extender.IsPropertyRegistered(QOK.A(81850)))
							{
								segmentationError = shape.Extender.GetProperty<Single>(QOK.A(81850));
							}
							// Values below ROK.esw(41803) fall back to the project's
							// MaximumSegmentationError, passed through UnitHelper3D.Convert with
							// the document and project units.
							if (segmentationError < ROK.esw(41803))
							{
								segmentationError = UnitHelper3D.Convert(document.Units, this.ProjectUnit, this.ScanProjectServices.ScanProject.ProjectSettings.MaximumSegmentationError);
							}
							// Recomputed for every shape even though it depends only on the two
							// units. Every coordinate written below is multiplied by this factor.
							Single scale = UnitHelper3D.Convert(this.ProjectUnit, document.Units, ROK.esw(41807));
							foreach (IxtadorShape ixtadorShape in ShapeExploder.ExplodeShapes(shape, (ExplodeOption)ROK.A(41811), ROK.A(41815) != 0, segmentationError).ResultShapes)
							{
								IxtadorPolyline ixtadorPolyline = ixtadorShape as IxtadorPolyline;
								// ShapeExploder may return shapes that are not polylines. Those
								// are skipped and add nothing to the list.
								if (ixtadorPolyline == null)
								{
									continue;
								}
								if (ixtadorPolyline.Closed)
								{
									doubles.Add((Double)(ixtadorPolyline.Vertices.Count + ROK.A(41819)));
								}
								else
								{
									doubles.Add((Double)ixtadorPolyline.Vertices.Count);
								}
								foreach (IxtadorPoint vertex in ixtadorPolyline.Vertices)
								{
									doubles.Add((Double)(vertex.X * scale));
									doubles.Add((Double)(vertex.Y * scale));
								}
								if (!ixtadorPolyline.Closed)
								{
									continue;
								}
								// The extra pair for a closed polyline takes its X from vertex
								// ROK.A(41823) and its Y from vertex ROK.A(41827).
								doubles.Add((Double)(ixtadorPolyline.Vertices[ROK.A(41823)].X * scale));
								doubles.Add((Double)(ixtadorPolyline.Vertices[ROK.A(41827)].Y * scale));
							}
						}
					}
				}
				doubles.Add(ROK.esx(41831));
				return doubles;
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, document, doubles };
				QPK.A(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// The image-level laser settings are written to vectorImage first. The shape data is then
		/// refreshed if stale, and finally each shape view model appends itself through
		/// AddToVectorImage.
		/// </summary>
		public void WriteToVectorImage(VectorImage vectorImage)
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				vectorImage.SetMarkSpeed(this.SurfaceMarkingModelData.LaserProperties.MarkingSpeed);
				vectorImage.SetJumpSpeed(this.SurfaceMarkingModelData.LaserProperties.JumpSpeed);
				vectorImage.SetLaserPowerPercentage(this.SurfaceMarkingModelData.LaserProperties.Power);
				vectorImage.SetModulationFrequency(this.SurfaceMarkingModelData.LaserProperties.ModulationFrequency);
				vectorImage.SetChannelOneDutyCycle(this.SurfaceMarkingModelData.LaserProperties.DutyCycleOne);
				vectorImage.SetChannelTwoDutyCycle(this.SurfaceMarkingModelData.LaserProperties.DutyCycleTwo);
				vectorImage.EnableWobble(this.SurfaceMarkingModelData.LaserProperties.WobbleOverlapPercentage, this.SurfaceMarkingModelData.LaserProperties.WobbleThickness);
				vectorImage.SetPulseWaveform(this.SurfaceMarkingModelData.LaserProperties.PulseWaveform);
				vectorImage.SetRepeatCount(this.SurfaceMarkingModelData.LaserProperties.RepeatCount);
				vectorImage.SetJumpDelay(this.SurfaceMarkingModelData.LaserProperties.JumpDelay);
				vectorImage.SetMarkDelay(this.SurfaceMarkingModelData.LaserProperties.MarkDelay);
				vectorImage.SetPolyDelay(this.SurfaceMarkingModelData.LaserProperties.PolyDelay);
				vectorImage.SetLaserOnDelay(this.SurfaceMarkingModelData.LaserProperties.LaserOnDelay);
				vectorImage.SetLaserOffDelay(this.SurfaceMarkingModelData.LaserProperties.LaserOffDelay);
				vectorImage.SetPipelineDelay(this.SurfaceMarkingModelData.LaserProperties.PipelineDelay);
				vectorImage.SetVelocityCompensationMode(this.SurfaceMarkingModelData.LaserProperties.VelocityCompensationMode, this.SurfaceMarkingModelData.LaserProperties.VelocityCompensationLimit, this.SurfaceMarkingModelData.LaserProperties.VelocityCompensationAggressiveness);
				vectorImage.SetMaxRadialError(this.SurfaceMarkingModelData.LaserProperties.MaxRadialError);
				vectorImage.SetBreakAngle(this.SurfaceMarkingModelData.LaserProperties.BreakAngle);
				// Refreshes only when the 2D canvas or the 3D model changed. A changed 2D canvas,
				// or any change for WrappingModelData, forces a full rebuild. Re-intersection
				// happens only when the image is applied. Example: 2D unchanged, 3D changed,
				// applied ProjectionModelData gives no rebuild and one IntersectWithModel.
				if (this.Is2DImageModified || this.SurfaceMarkingProcessServices.IsModel3DModified)
				{
					if (this.Is2DImageModified || this.SurfaceMarkingModelData is WrappingModelData)
					{
						this.RebuildShapeData();
					}
					if (this.IsApplied)
					{
						this.IntersectWithModel();
					}
				}
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SurfaceMarkingShapeVM current = enumerator.Current;
						LaserProperties laserProperties = current.GetLaserProperties();
						current.AddToVectorImage(vectorImage);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, vectorImage, enumerator };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Reconciles the model's shape collection with the current 2D document. Layers and shapes
		/// with the excluded flag bits are skipped. Each remaining shape keeps its existing data,
		/// matched by AssociatedShapeId, or gets new data. Example: the collection holds ids 5 and
		/// 8 and the document has 8 and 11, giving data for 8 (kept as is), then new data for 11; 5
		/// is dropped. Order follows document layer and shape order.
		/// </summary>
		public void RebuildShapeData()
		{
			ObservableCollection<SurfaceMarkingShapeData> surfaceMarkingShapeData = null;
			IEnumerator<IxtadorLayer> enumerator = null;
			IxtadorLayer current = null;
			IEnumerator<IxtadorShape> enumerator1 = null;
			SurfaceMarkingImageVM.ShapeIdMatcher matcher = null;
			SurfaceMarkingShapeData surfaceMarkingShapeDatum = null;
			IEnumerator<SurfaceMarkingShapeData> enumerator2 = null;
			SurfaceMarkingShapeData surfaceMarkingShapeData1 = null;
			try
			{
				surfaceMarkingShapeData = new ObservableCollection<SurfaceMarkingShapeData>();
				// Must run while the old view models are still in the collection, because
				// RemoveShapesFromViewer walks them to remove their projected shapes or clears the
				// 2D inlay.
				this.RemoveShapesFromViewer();
				enumerator = this.AssociatedScanImageVM.ScanImage.ShapeDocument.LayerList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						current = enumerator.Current;
						// A layer is skipped when either mask, ROK.A(41547) or ROK.A(41555),
						// leaves bits above its paired threshold. The shape test below applies the
						// same logic with its own masks.
						if (((int)current.LayerFlag & ROK.A(41547)) > ROK.A(41551) || ((int)current.LayerFlag & ROK.A(41555)) > ROK.A(41559))
						{
							continue;
						}
						enumerator1 = current.ShapeList.GetEnumerator();
						try
						{
							while (enumerator1.MoveNext())
							{
								matcher = new SurfaceMarkingImageVM.ShapeIdMatcher()
								{
									Shape = enumerator1.Current
								};
								if (((int)matcher.Shape.ShapeFlag & ROK.A(41563)) > ROK.A(41567) || ((int)matcher.Shape.ShapeFlag & ROK.A(41571)) > ROK.A(41575))
								{
									continue;
								}
								// SingleOrDefault throws InvalidOperationException if two existing
								// entries carry the same AssociatedShapeId. Within this method the
								// lookup reads the old collection, which is not cleared until
								// after the loop.
								surfaceMarkingShapeDatum = this.SurfaceMarkingModelData.SurfaceMarkingShapeCollection.SingleOrDefault<SurfaceMarkingShapeData>(new System.Func<SurfaceMarkingShapeData, Boolean>(matcher.Matches));
								if (surfaceMarkingShapeDatum == null)
								{
									// A new shape starts from a Clone of the image's
									// LaserProperties rather than the same reference, so per-shape
									// laser edits are kept separate from the image-level object.
									surfaceMarkingShapeDatum = new SurfaceMarkingShapeData()
									{
										AssociatedShapeId = matcher.Shape.Id,
										LaserProperties = this.SurfaceMarkingModelData.LaserProperties.Clone()
									};
								}
								surfaceMarkingShapeData.Add(surfaceMarkingShapeDatum);
							}
						}
						finally
						{
							if (enumerator1 != null)
							{
								enumerator1.Dispose();
							}
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				// The collection is replaced only after the whole document has been walked, so
				// every lookup above saw the previous entries. Refilling it runs the
				// SyncedCollection converter for the entries added.
				this.SurfaceMarkingModelData.SurfaceMarkingShapeCollection.Clear();
				enumerator2 = surfaceMarkingShapeData.GetEnumerator();
				try
				{
					while (enumerator2.MoveNext())
					{
						surfaceMarkingShapeData1 = enumerator2.Current;
						this.SurfaceMarkingModelData.SurfaceMarkingShapeCollection.Add(surfaceMarkingShapeData1);
					}
				}
				finally
				{
					if (enumerator2 != null)
					{
						enumerator2.Dispose();
					}
				}
				// Recomputes the boundary and shape data for the new set. The constructor relies
				// on this before it builds the property page.
				this.UpdateArtworkBoundary();
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, surfaceMarkingShapeData, enumerator, current, enumerator1, matcher, surfaceMarkingShapeDatum, enumerator2, surfaceMarkingShapeData1 };
				QPK.E(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Sets the image-level IsSelected, which raises ModelDataVMSelectionChanged on change. The
		/// viewer is updated only when the image is applied, and then every shape gets the same
		/// selection state.
		/// </summary>
		public void SetSelected(System.Boolean isSelected)
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			SurfaceMarkingShapeVM current = null;
			try
			{
				this.IsSelected = isSelected;
				if (this.IsApplied)
				{
					enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							current = enumerator.Current;
							this.SurfaceMarkingProcessServices.ThreeDViewerControl.SetSelectionForSurfaceMarkingImage(current.ShapeDataHolder, isSelected);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, isSelected, enumerator, current };
				QPK.E(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Called by IntersectWithModel and ReapplyWithoutIntersecting, so Is2DImageModified
		/// compares against the canvas state at the last apply.
		/// </summary>
		public void RecordCanvasModificationCount()
		{
			try
			{
				this.modificationCount = this.AssociatedScanImageVM.CanvasHelper.NumberOfModifications;
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this };
				QPK.A(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Acts only while the image is not applied and Method is default(SurfaceMarkingMethod),
		/// the enum's zero value. Otherwise the call does nothing.
		/// </summary>
		private void Show2DSurfaceMarkingImage(System.Boolean value)
		{
			List<IntPtr> shapeDataHolders = null;
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			SurfaceMarkingShapeVM fTJ = null;
			try
			{
				if (!this.IsApplied && this.SurfaceMarkingModelData.Method == default(SurfaceMarkingMethod))
				{
					shapeDataHolders = new List<IntPtr>();
					enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							fTJ = enumerator.Current;
							shapeDataHolders.Add(fTJ.ShapeDataHolder);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					// The holders of all shape view models go to the viewer in one array call,
					// together with the show flag.
					this.SurfaceMarkingProcessServices.ThreeDViewerControl.Show2DSurfaceMarkingImage(shapeDataHolders.ToArray(), value);
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, value, shapeDataHolders, enumerator, fTJ };
				QPK.C(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Asks each shape view model to apply its own transformation. No image-level model data is
		/// changed here.
		/// </summary>
		public void ApplyShapeTransformations()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						enumerator.Current.ApplyTransformation();
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Scale accumulates multiplicatively in the model data. Example: a stored ScaleX of 2 and
		/// a property-page ScaleX of 1.5 give 3. Each shape is then scaled by the page's relative
		/// factor about the page's ScaleBasePoint.
		/// </summary>
		private void ApplyScale()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				this.SurfaceMarkingModelData.ScaleX = this.SurfaceMarkingModelData.ScaleX * this.PropertyPage.ScaleX;
				this.SurfaceMarkingModelData.ScaleY = this.SurfaceMarkingModelData.ScaleY * this.PropertyPage.ScaleY;
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SurfaceMarkingShapeVM current = enumerator.Current;
						current.ScaleLogo(this.PropertyPage.ScaleX, this.PropertyPage.ScaleY, this.PropertyPage.ScaleBasePoint);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Unlike scale and rotation, a move stores no running total in the model data here. Only
		/// the shapes receive the page's MoveX and MoveY.
		/// </summary>
		private void ApplyMove()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SurfaceMarkingShapeVM current = enumerator.Current;
						current.MoveLogo(this.PropertyPage.MoveX, this.PropertyPage.MoveY);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// The model Angle accumulates by addition with no range wrap. Example: 30 plus an
		/// AngleDifference of 15 gives 45. Each shape rotates by the difference about the page's
		/// RotationBasePoint.
		/// </summary>
		private void ApplyRotation()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				this.SurfaceMarkingModelData.Angle = this.SurfaceMarkingModelData.Angle + this.PropertyPage.AngleDifference;
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SurfaceMarkingShapeVM current = enumerator.Current;
						current.RotateLogo(this.PropertyPage.AngleDifference, this.PropertyPage.RotationBasePoint);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Flips every shape horizontally. No flip state is recorded in the model data by this
		/// method.
		/// </summary>
		private void ApplyHorizontalFlip()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SurfaceMarkingShapeVM current = enumerator.Current;
						current.FlipLogoHorizontal();
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// The vertical counterpart of ApplyHorizontalFlip, again with no model-data change.
		/// </summary>
		private void ApplyVerticalFlip()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SurfaceMarkingShapeVM current = enumerator.Current;
						current.FlipLogoVertical();
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Keystone ratios replace the stored values instead of accumulating. SetKeystone takes the
		/// vertical ratio first and the horizontal second, the reverse of the assignment order
		/// above.
		/// </summary>
		private void ApplyKeystone()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				this.SurfaceMarkingModelData.KeystoneHorizontalRatio = this.PropertyPage.HorizontalCorrectionRatio;
				this.SurfaceMarkingModelData.KeystoneVerticalRatio = this.PropertyPage.VerticalCorrectionRatio;
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SurfaceMarkingShapeVM current = enumerator.Current;
						current.SetKeystone(this.PropertyPage.VerticalCorrectionRatio, this.PropertyPage.HorizontalCorrectionRatio);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// For ProjectionModelData the first three values are stored as the view direction. For
		/// WrappingModelData they are stored as the wrapped-face centre normal. The screen X
		/// direction is stored for both. Any other model-data type is left unchanged without error.
		/// </summary>
		private void SetProjectionDirections(double directionX, double directionY, double directionZ, double screenX, double screenY, double screenZ)
		{
			try
			{
				if (this.SurfaceMarkingModelData is ProjectionModelData)
				{
					ProjectionModelData projectionModelData = this.SurfaceMarkingModelData as ProjectionModelData;
					projectionModelData.ViewDirectionX = directionX;
					projectionModelData.ViewDirectionY = directionY;
					projectionModelData.ViewDirectionZ = directionZ;
					projectionModelData.XScreenDirectionX = screenX;
					projectionModelData.XScreenDirectionY = screenY;
					projectionModelData.XScreenDirectionZ = screenZ;
				}
				else if (this.SurfaceMarkingModelData is WrappingModelData)
				{
					WrappingModelData wrappingModelData = this.SurfaceMarkingModelData as WrappingModelData;
					wrappingModelData.WrappedFaceCenterNormalX = directionX;
					wrappingModelData.WrappedFaceCenterNormalY = directionY;
					wrappingModelData.WrappedFaceCenterNormalZ = directionZ;
					wrappingModelData.XScreenDirectionX = screenX;
					wrappingModelData.XScreenDirectionY = screenY;
					wrappingModelData.XScreenDirectionZ = screenZ;
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, directionX, directionY, directionZ, screenX, screenY, screenZ };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Seeds the six direction values from ROK defaults. For the default method it overwrites
		/// them with the viewer's camera direction and screen X axis, pushes those and the viewer
		/// position into every shape's native data, and stores the position.
		/// SetProjectionDirections then runs in every case, so a non-default method writes the ROK
		/// defaults into the model data.
		/// </summary>
		public void CaptureCameraProjection()
		{
			Double viewX = 0;
			Double viewY = 0;
			Double viewZ = 0;
			Double screenX = 0;
			Double screenY = 0;
			Double screenZ = 0;
			Double positionX = 0;
			Double positionY = 0;
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				viewX = ROK.esx(41403);
				viewY = ROK.esx(41411);
				viewZ = ROK.esx(41419);
				screenX = ROK.esx(41427);
				screenY = ROK.esx(41435);
				screenZ = ROK.esx(41443);
				if (this.SurfaceMarkingModelData.Method == default(SurfaceMarkingMethod))
				{
					// The out parameters replace the ROK seed values and also return the position
					// later stored in PositionX and PositionY.
					this.SurfaceMarkingProcessServices.ThreeDViewerControl.GetViewerDirection(out viewX, out viewY, out viewZ, out positionX, out positionY);
					this.SurfaceMarkingProcessServices.ThreeDViewerControl.GetScreenXDirIn3D(out screenX, out screenY, out screenZ);
					enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							SurfaceMarkingShapeVM current = enumerator.Current;
							ThreeDCoreMain.SetProjectionAxisForSurfaceMarking(current.ShapeDataHolder, viewX, viewY, viewZ, screenX, screenY, screenZ);
							// Each shape gets the projection axes before the pixel move, in the
							// same order for every shape.
							ThreeDCoreMain.OnMoveSurfaceMarkingLogoInPixels(current.ShapeDataHolder, positionX, positionY);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					this.SurfaceMarkingModelData.PositionX = positionX;
					this.SurfaceMarkingModelData.PositionY = positionY;
				}
				this.SetProjectionDirections(viewX, viewY, viewZ, screenX, screenY, screenZ);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, viewX, viewY, viewZ, screenX, screenY, screenZ, positionX, positionY, enumerator };
				QPK.H(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Runs only when Method casts to ROK.A(41451) and the collection count exceeds
		/// ROK.A(41455). The axes are read from the shape at index ROK.A(41507) and copied into the
		/// model data through SetProjectionDirections.
		/// </summary>
		public void ReadProjectionAxesFromFirstShape()
		{
			Double viewX = 0;
			Double viewY = 0;
			Double viewZ = 0;
			Double screenX = 0;
			Double screenY = 0;
			Double screenZ = 0;
			try
			{
				if ((int)this.SurfaceMarkingModelData.Method == ROK.A(41451) && this.SurfaceMarkingShapeVMCollection.Count > ROK.A(41455))
				{
					viewX = ROK.esx(41459);
					viewY = ROK.esx(41467);
					viewZ = ROK.esx(41475);
					screenX = ROK.esx(41483);
					screenY = ROK.esx(41491);
					screenZ = ROK.esx(41499);
					ThreeDCoreMain.GetProjectionAxisParameters(this.SurfaceMarkingShapeVMCollection[ROK.A(41507)].ShapeDataHolder, out viewX, out viewY, out viewZ, out screenX, out screenY, out screenZ);
					this.SetProjectionDirections(viewX, viewY, viewZ, screenX, screenY, screenZ);
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, viewX, viewY, viewZ, screenX, screenY, screenZ };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// When the count exceeds ROK.A(41511), builds one intersector from the viewer's DataModel
		/// and a shape's holder, lets every shape process against it, then frees it. The
		/// bookkeeping that follows runs even with no shapes: it records the canvas count, so
		/// Is2DImageModified resets, applies the total transformation, reads the axes back and sets
		/// IsApplied.
		/// </summary>
		public void IntersectWithModel()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				if (this.SurfaceMarkingShapeVMCollection.Count > ROK.A(41511))
				{
					this.ShapeIntersectorHolder = ThreeDCoreMain.CreateShapeIntersectorArray(this.SurfaceMarkingProcessServices.ThreeDViewerControl.DataModel, this.SurfaceMarkingShapeVMCollection[ROK.A(41515)].ShapeDataHolder);
					enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							enumerator.Current.ProcessTargetObject(this.ShapeIntersectorHolder);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					// A zero handle is never passed to FreeShapeIntersectorArray.
					if (this.ShapeIntersectorHolder != IntPtr.Zero)
					{
						ThreeDCoreMain.FreeShapeIntersectorArray(this.ShapeIntersectorHolder);
					}
				}
				this.RecordCanvasModificationCount();
				this.ApplyTotalTransformation();
				// ReadProjectionAxesFromFirstShape reads the projection axes back from the shape, so it must follow ApplyTotalTransformation.
				this.ReadProjectionAxesFromFirstShape();
				this.IsApplied = ROK.A(41519) != 0;
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// When applied, removes each shape's projected geometry and returns early without clearing
		/// the 2D inlay. Otherwise only the 2D inlay is cleared. The return inside the try still
		/// runs the finally, so the enumerator is disposed.
		/// </summary>
		private void RemoveShapesFromViewer()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			SurfaceMarkingShapeVM fTJ = null;
			try
			{
				if (this.IsApplied)
				{
					enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							fTJ = enumerator.Current;
							this.SurfaceMarkingProcessServices.ThreeDViewerControl.RemoveProjectedShape(fTJ.ShapeDataHolder);
						}
						return;
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				this.SurfaceMarkingProcessServices.ThreeDViewerControl.Clear2DImageInlayer();
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator, fTJ };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// The page receives this instance. Each of the seven handlers sends one Apply method
		/// through ApplyImageChange, so every edit goes through the services layer.
		/// </summary>
		private void CreatePropertyPage()
		{
			try
			{
				this.PropertyPage = new SurfaceMarkingImagePropertyPageVM(this, this.ScanProjectServices);
				this.PropertyPage.AngleChanged += new System.EventHandler(this.OnAngleChanged);
				this.PropertyPage.Moved += new System.EventHandler(this.OnMoved);
				this.PropertyPage.Scaled += new System.EventHandler(this.OnScaled);
				this.PropertyPage.HorizontalFlipClicked += new System.EventHandler(this.OnHorizontalFlipClicked);
				this.PropertyPage.VerticalFlipClicked += new System.EventHandler(this.OnVerticalFlipClicked);
				this.PropertyPage.MouseMoveStarted += new System.EventHandler(this.OnMouseMoveStarted);
				this.PropertyPage.KeystoneDataChanged += new System.EventHandler(this.OnKeystoneDataChanged);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this };
				QPK.A(exception, objArray);
				throw;
			}
		}

		private void OnMouseMoveStarted(object sender, EventArgs e)
		{
			try
			{
				// Every edit goes through ApplyImageChange with this image as context. The returned flag is
				// ignored, so a refused action is dropped silently.
				Boolean flag = this.SurfaceMarkingProcessServices.ApplyImageChange(new System.Action(this.StartMouseMoveOperation), this);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Same routing as the other property-page handlers: the flip runs inside ApplyImageChange,
		/// and its returned flag is not used.
		/// </summary>
		private void OnVerticalFlipClicked(object sender, EventArgs e)
		{
			try
			{
				ISurfaceMarkingImageServices processServices = this.SurfaceMarkingProcessServices;
				Action action = new Action(this.ApplyVerticalFlip);
				Boolean flag = processServices.ApplyImageChange(action, this);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		private void OnHorizontalFlipClicked(object sender, EventArgs e)
		{
			try
			{
				ISurfaceMarkingImageServices processServices = this.SurfaceMarkingProcessServices;
				Action action = new Action(this.ApplyHorizontalFlip);
				Boolean flag = processServices.ApplyImageChange(action, this);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// ApplyScale reads the page's ScaleX, ScaleY and ScaleBasePoint at the moment
		/// ApplyImageChange invokes it, not when the event fired.
		/// </summary>
		private void OnScaled(object sender, EventArgs e)
		{
			try
			{
				ISurfaceMarkingImageServices processServices = this.SurfaceMarkingProcessServices;
				Action action = new Action(this.ApplyScale);
				Boolean flag = processServices.ApplyImageChange(action, this);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// ApplyMove reads MoveX and MoveY from the page when it runs.
		/// </summary>
		private void OnMoved(object sender, EventArgs e)
		{
			try
			{
				ISurfaceMarkingImageServices processServices = this.SurfaceMarkingProcessServices;
				Action action = new Action(this.ApplyMove);
				Boolean flag = processServices.ApplyImageChange(action, this);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// ApplyRotation reads AngleDifference when it runs, so the page must hold the difference
		/// and not the absolute angle.
		/// </summary>
		private void OnAngleChanged(object sender, EventArgs e)
		{
			try
			{
				ISurfaceMarkingImageServices processServices = this.SurfaceMarkingProcessServices;
				Action action = new Action(this.ApplyRotation);
				Boolean flag = processServices.ApplyImageChange(action, this);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// ApplyKeystone copies both correction ratios into the model data and then into each
		/// shape.
		/// </summary>
		private void OnKeystoneDataChanged(object sender, EventArgs e)
		{
			try
			{
				ISurfaceMarkingImageServices processServices = this.SurfaceMarkingProcessServices;
				Action action = new Action(this.ApplyKeystone);
				Boolean flag = processServices.ApplyImageChange(action, this);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Sender must be an SurfaceMarkingShapeVM. Any other sender throws on the IsSelected read.
		/// </summary>
		private void OnShapeSelectionChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.ShapeVMSelectionChanged != null)
				{
					// Listeners receive the shape view model as sender, so they can tell which
					// shape changed.
					this.ShapeVMSelectionChanged(sender, EventArgs.Empty);
				}
				// Only a selection expands this image's node, using the ROK.A(41787) value. A
				// deselection leaves IsExpanded as it was.
				if ((sender as SurfaceMarkingShapeVM).IsSelected)
				{
					this.IsExpanded = ROK.A(41787) != 0;
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Records an undoable shape deletion. The undo target is registered on the first deletion.
		/// The shape's index is captured, a token is issued, the viewer deletes its selected
		/// shapes, the data is removed from the model collection, and the delete command goes into
		/// the token before it is returned.
		/// </summary>
		private void OnShapeDeleted(object sender, EventArgs e)
		{
			SurfaceMarkingShapeVM fTJ = null;
			Int32 num = 0;
			SurfaceMarkingShapeDeleteCommand surfaceMarkingShapeDeleteCommand = null;
			ActionToken actionToken = null;
			try
			{
				fTJ = sender as SurfaceMarkingShapeVM;
				if (this.undoRedoTargetId == ROK.A(41791))
				{
					this.UndoRedoStack.AfterUndoAction += new System.EventHandler<UndoRedoEventArgs>(this.OnAfterUndo);
					this.UndoRedoStack.AfterRedoAction += new System.EventHandler<UndoRedoEventArgs>(this.OnAfterRedo);
					this.UndoRedoStack.ActionTokenReturned += new System.EventHandler<ActionTokenIssueEventArgs>(this.OnActionTokenReturned);
					// Replacing the initial id means later deletions skip this block, so the undo,
					// redo and token handlers are attached only once per instance.
					this.undoRedoTargetId = this.UndoRedoStack.RegisterTarget(this.SurfaceMarkingModelData.SurfaceMarkingShapeCollection);
				}
				// Must be read before Remove, because afterwards IndexOf would no longer find the
				// item. The index lets the delete command know where the item stood.
				num = this.SurfaceMarkingModelData.SurfaceMarkingShapeCollection.IndexOf(fTJ.SurfaceMarkingShapeData);
				surfaceMarkingShapeDeleteCommand = new SurfaceMarkingShapeDeleteCommand(this.undoRedoTargetId, num, fTJ.SurfaceMarkingShapeData);
				actionToken = this.UndoRedoStack.IssueNewToken(this.undoRedoTargetId, SurfaceMarkingConstants.shapeDeleteActionName);
				// The viewer deletes whatever shapes it currently has selected, not only the
				// sender. The returned count is not used.
				Int32 num1 = this.SurfaceMarkingProcessServices.ThreeDViewerControl.DeleteSelectedShapes();
				Boolean flag = this.SurfaceMarkingModelData.SurfaceMarkingShapeCollection.Remove(fTJ.SurfaceMarkingShapeData);
				actionToken.AddCommand(surfaceMarkingShapeDeleteCommand);
				this.UndoRedoStack.ReturnToken(actionToken);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, sender, e, fTJ, num, surfaceMarkingShapeDeleteCommand, actionToken };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Every view model built here reports selection changes and deletions back to this image
		/// through the two handlers.
		/// </summary>
		private SurfaceMarkingShapeVM CreateShapeViewModel(SurfaceMarkingShapeData shapeData)
		{
			SurfaceMarkingShapeVM fTJ;
			try
			{
				fTJ = new SurfaceMarkingShapeVM(shapeData, this);
				fTJ.SelectionChanged += new System.EventHandler(this.OnShapeSelectionChanged);
				fTJ.ShapeDeleted += new System.EventHandler(this.OnShapeDeleted);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, shapeData };
				QPK.D(exception, objArray);
				throw;
			}
			return fTJ;
		}

		/// <summary>
		/// Raises Deleted and nothing else. Removing the image is left to whoever subscribes.
		/// </summary>
		private void OnDelete()
		{
			try
			{
				this.RaiseDeleted();
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this };
				QPK.A(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Returns the union of all non-null logo boundaries, or null when there are none. Example:
		/// (0,0)-(2,3) and (1,-1)-(4,2) give (0,-1)-(4,3).
		/// </summary>
		public Ixtador.Framework.Shapes.IxtadorRectangle GetShapesBoundary()
		{
			Ixtador.Framework.Shapes.IxtadorRectangle ixtadorRectangle;
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			IxtadorRectangle ixtadorRectangle1 = null;
			IxtadorRectangle ixtadorRectangle2 = null;
			try
			{
				ixtadorRectangle2 = null;
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ixtadorRectangle1 = enumerator.Current.GetLogoBoundary();
						if (ixtadorRectangle1 == null)
						{
							continue;
						}
						if (ixtadorRectangle2 == null)
						{
							// The first rectangle is cloned, so widening it below never alters a
							// shape's own boundary object.
							ixtadorRectangle2 = ixtadorRectangle1.Clone();
						}
						else
						{
							if (ixtadorRectangle2.LowerLeftPoint.X > ixtadorRectangle1.LowerLeftPoint.X)
							{
								ixtadorRectangle2.LowerLeftPoint.X = ixtadorRectangle1.LowerLeftPoint.X;
							}
							if (ixtadorRectangle2.LowerLeftPoint.Y > ixtadorRectangle1.LowerLeftPoint.Y)
							{
								ixtadorRectangle2.LowerLeftPoint.Y = ixtadorRectangle1.LowerLeftPoint.Y;
							}
							if (ixtadorRectangle2.UpperRightPoint.X < ixtadorRectangle1.UpperRightPoint.X)
							{
								ixtadorRectangle2.UpperRightPoint.X = ixtadorRectangle1.UpperRightPoint.X;
							}
							if (ixtadorRectangle2.UpperRightPoint.Y >= ixtadorRectangle1.UpperRightPoint.Y)
							{
								continue;
							}
							ixtadorRectangle2.UpperRightPoint.Y = ixtadorRectangle1.UpperRightPoint.Y;
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				ixtadorRectangle = ixtadorRectangle2;
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, ixtadorRectangle2, enumerator, ixtadorRectangle1 };
				QPK.E(exception, objArray);
				throw;
			}
			return ixtadorRectangle;
		}

		/// <summary>
		/// Copies the viewer's per-shape selection into the view models. A shape reported selected
		/// while SurfaceMarkingViewType casts to ROK.A(41347) stops the loop, so later shapes keep
		/// their previous IsSelected. In other view types, each selected shape adds ROK.A(41363) to
		/// the returned count, and an unselected one sets the flag.
		/// </summary>
		public int SyncSelectionFromViewer()
		{
			Int32 num = 0;
			Boolean flag = false;
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			SurfaceMarkingShapeVM current = null;
			try
			{
				num = ROK.A(41339);
				flag = ROK.A(41343) != 0;
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						current = enumerator.Current;
						if (this.SurfaceMarkingProcessServices.ThreeDViewerControl.IsLogoSelected(current.ShapeDataHolder))
						{
							if ((int)this.SurfaceMarkingProcessServices.SurfaceMarkingViewType == ROK.A(41347))
							{
								current.IsSelected = ROK.A(41351) != 0;
								flag = ROK.A(41355) != 0;
								break;
							}
							else
							{
								current.IsSelected = ROK.A(41359) != 0;
								num = num + ROK.A(41363);
							}
						}
						else
						{
							current.IsSelected = ROK.A(41367) != 0;
							flag = ROK.A(41371) != 0;
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				// When the flag is set, image selection depends on the count exceeding
				// ROK.A(41375). Otherwise it comes from ROK.A(41379). The setter raises
				// ModelDataVMSelectionChanged only on change.
				this.IsSelected = (flag ? (num > ROK.A(41375) ? 1 : 0) : ROK.A(41379)) != 0;
				if (!this.IsSelected)
				{
					// The shape count is returned only while the image as a whole is not selected.
					// A selected image returns ROK.A(41383) instead.
					return num;
				}
				return ROK.A(41383);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, num, flag, enumerator, current };
				QPK.C(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// A selected image is pushed through SetSelected, which reaches the viewer only when the
		/// image is applied. Otherwise each shape's own IsSelected is sent to the viewer, whether
		/// or not the image is applied.
		/// </summary>
		public void PushSelectionToViewer()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			SurfaceMarkingShapeVM current = null;
			try
			{
				if (this.IsSelected)
				{
					this.SetSelected(ROK.A(41387) != 0);
					return;
				}
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						current = enumerator.Current;
						this.SurfaceMarkingProcessServices.ThreeDViewerControl.SetSelectionForSurfaceMarkingImage(current.ShapeDataHolder, current.IsSelected);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator, current };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Delegates the unit change to each shape view model. The image-level LaserProperties on
		/// the model data are not converted here.
		/// </summary>
		public void ScaleShapesLaserProperties(Ixtador.Framework.Unit fromUnit, Ixtador.Framework.Unit toUnit)
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SurfaceMarkingShapeVM current = enumerator.Current;
						current.ScaleLaserProperties(fromUnit, toUnit);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, fromUnit, toUnit, enumerator };
				QPK.E(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Sends the model data's GetTransformationMatrix to the native core through the shape at
		/// index ROK.A(41399), with a flag from ROK.A(41395). ApplyScale, ApplyRotation and
		/// ApplyKeystone update the model values this matrix is built from.
		/// </summary>
		public void ApplyTotalTransformation()
		{
			Boolean flag = false;
			try
			{
				if (this.SurfaceMarkingShapeVMCollection.Count > ROK.A(41391))
				{
					flag = ROK.A(41395) != 0;
					ThreeDCoreMain.SurfaceMarkingTotalTransformation(this.SurfaceMarkingShapeVMCollection[ROK.A(41399)].ShapeDataHolder, this.SurfaceMarkingModelData.GetTransformationMatrix(), flag);
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, flag };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Reapplies without re-intersecting. Only the first shape is asked to update, followed by
		/// the same bookkeeping as IntersectWithModel.
		/// </summary>
		public void ReapplyWithoutIntersecting()
		{
			try
			{
				if (this.SurfaceMarkingShapeVMCollection.Count > ROK.A(41523))
				{
					// Only this shape projects its boundary. No intersector is created, so
					// ShapeIntersectorHolder keeps its previous value.
					this.SurfaceMarkingShapeVMCollection[ROK.A(41527)].ProjectBoundary();
				}
				this.RecordCanvasModificationCount();
				this.ApplyTotalTransformation();
				this.ReadProjectionAxesFromFirstShape();
				this.IsApplied = ROK.A(41531) != 0;
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this };
				QPK.A(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// The same rebuild rule as in WriteToVectorImage. When nothing changed, only the current
		/// shapes are shown again.
		/// </summary>
		public void RebuildIfModified()
		{
			try
			{
				if (this.Is2DImageModified || this.SurfaceMarkingProcessServices.IsModel3DModified)
				{
					if (this.Is2DImageModified || this.SurfaceMarkingModelData is WrappingModelData)
					{
						this.RebuildShapeData();
					}
					if (this.IsApplied)
					{
						this.IntersectWithModel();
					}
				}
				else
				{
					// With neither the 2D canvas nor the 3D model changed, nothing is rebuilt.
					// ShowProjectedShapes then picks the projected or 2D display from IsApplied.
					this.ShowProjectedShapes();
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this };
				QPK.A(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// An applied image shows each shape's projected geometry. Otherwise it shows the 2D image,
		/// which Show2DSurfaceMarkingImage further restricts to the default method.
		/// </summary>
		public void ShowProjectedShapes()
		{
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			SurfaceMarkingShapeVM current = null;
			try
			{
				if (this.IsApplied)
				{
					enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							current = enumerator.Current;
							this.SurfaceMarkingProcessServices.ThreeDViewerControl.ShowProjectedShape(current.ShapeDataHolder);
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				else
				{
					this.Show2DSurfaceMarkingImage(ROK.A(41543) != 0);
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, enumerator, current };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Measures the whole 2D document, converts both corners into the project unit, and gives
		/// that one rectangle to every shape through CreateShapeData. Example: if the converted
		/// factor were 10, a corner at (1.5, 2) would become (15, 20). The 2D display is refreshed
		/// last.
		/// </summary>
		public void UpdateArtworkBoundary()
		{
			Single scale = 0f;
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				// The Boolean result is not checked, so the corners are scaled and used whatever
				// Boundary reports.
				Boolean hasBoundary = ShapeUtil.Boundary(this.AssociatedScanImageVM.ScanImage.ShapeDocument, this.boundary);
				scale = UnitHelper3D.Convert(this.AssociatedImage2DUnit, this.ProjectUnit, ROK.esw(41535));
				this.boundary.LowerLeftPoint.Scale(scale);
				this.boundary.UpperRightPoint.Scale(scale);
				enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						enumerator.Current.CreateShapeData(this.boundary);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				this.Show2DSurfaceMarkingImage(ROK.A(41539) != 0);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, scale, enumerator };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Three outcomes. With refresh false, the shapes are only re-shown. With refresh true,
		/// they are first removed; then an unapplied image re-shows in 2D with reapply as the flag,
		/// while an applied one calls ReapplyWithoutIntersecting when reapply is set and a full
		/// IntersectWithModel otherwise.
		/// </summary>
		public void RefreshInViewer(System.Boolean refresh, System.Boolean reapply)
		{
			try
			{
				if (!refresh)
				{
					this.ShowProjectedShapes();
				}
				else
				{
					this.RemoveShapesFromViewer();
					if (!this.IsApplied)
					{
						this.Show2DSurfaceMarkingImage(reapply);
					}
					else if (reapply)
					{
						this.ReapplyWithoutIntersecting();
					}
					else
					{
						this.IntersectWithModel();
					}
				}
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, refresh, reapply };
				QPK.B(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Removing before RedrawModel means the redrawn model no longer carries this image's
		/// shapes or 2D inlay.
		/// </summary>
		public void RemoveShapesAndRedraw()
		{
			try
			{
				this.RemoveShapesFromViewer();
				this.SurfaceMarkingProcessServices.ThreeDViewerControl.RedrawModel();
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this };
				QPK.A(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Maps a LogoBasePoint onto the GetExtents box. "Bottom" uses yMax and "Top" uses yMin.
		/// Example: with x from 0 to 10 and y from 0 to 4, BottomLeft gives (0,4) and TopRight
		/// gives (10,0). Middle divides each sum by ROK.esx(41623) and ROK.esx(41631). When
		/// GetExtents fails, x and y are left untouched.
		/// </summary>
		public bool GetBasePoint(LogoBasePoint basePoint, ref double x, ref double y, ThreeDCore.Unit unit)
		{
			Boolean flag = false;
			Double xMin = 0;
			Double yMin = 0;
			Double xMax = 0;
			Double yMax = 0;
			try
			{
				flag = ROK.A(41579) != 0;
				if (this.SurfaceMarkingShapeVMCollection.Count<SurfaceMarkingShapeVM>() > ROK.A(41583))
				{
					xMin = ROK.esx(41587);
					yMin = ROK.esx(41595);
					xMax = ROK.esx(41603);
					yMax = ROK.esx(41611);
					if (this.GetExtents(ref xMin, ref yMin, ref xMax, ref yMax, unit))
					{
						flag = ROK.A(41619) != 0;
						switch (basePoint)
						{
							// Enum values outside these five cases match no branch, so x and y
							// keep their incoming values while the flag stays at ROK.A(41619).
							case LogoBasePoint.BottomLeft:
							{
								x = xMin;
								y = yMax;
								break;
							}
							case LogoBasePoint.BottomRight:
							{
								x = xMax;
								y = yMax;
								break;
							}
							case LogoBasePoint.Middle:
							{
								x = (xMin + xMax) / ROK.esx(41623);
								y = (yMin + yMax) / ROK.esx(41631);
								break;
							}
							case LogoBasePoint.TopLeft:
							{
								x = xMin;
								y = yMin;
								break;
							}
							case LogoBasePoint.TopRight:
							{
								x = xMax;
								y = yMin;
								break;
							}
						}
					}
				}
			}
			catch (Exception exception)
			{
				Object[] objArray = new Object[] { this, basePoint, x, y, unit, flag, xMin, yMin, xMax, yMax };
				QPK.H(exception, objArray);
				throw;
			}
			return flag;
		}

		/// <summary>
		/// Seeds the box from the shape at index ROK.A(41711), then widens it with every shape's
		/// box, that one included. Example: x[1,3] y[0,2] and x[-1,2] y[1,5] give -1, 0, 3, 5. The
		/// ref outputs are written only on this path.
		/// </summary>
		public Boolean GetExtents(ref Double xMin, ref Double yMin, ref Double xMax, ref Double yMax, ThreeDCore.Unit unit)
		{
			Boolean flag = false;
			Double minX = 0;
			Double minY = 0;
			Double maxX = 0;
			Double maxY = 0;
			Double shapeMinX = 0;
			Double shapeMinY = 0;
			Double shapeMaxX = 0;
			Double shapeMaxY = 0;
			IEnumerator<SurfaceMarkingShapeVM> enumerator = null;
			try
			{
				flag = ROK.A(41639) != 0;
				if (this.SurfaceMarkingShapeVMCollection.Count<SurfaceMarkingShapeVM>() > ROK.A(41643))
				{
					minX = ROK.esx(41647);
					minY = ROK.esx(41655);
					maxX = ROK.esx(41663);
					maxY = ROK.esx(41671);
					shapeMinX = ROK.esx(41679);
					shapeMinY = ROK.esx(41687);
					shapeMaxX = ROK.esx(41695);
					shapeMaxY = ROK.esx(41703);
					// GetDataBoundingBox takes its arguments as minX, maxX, minY, maxY, a
					// different order from this method's own parameters.
					this.SurfaceMarkingShapeVMCollection[ROK.A(41711)].GetDataBoundingBox(ref minX, ref maxX, ref minY, ref maxY, unit);
					enumerator = this.SurfaceMarkingShapeVMCollection.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							enumerator.Current.GetDataBoundingBox(ref shapeMinX, ref shapeMaxX, ref shapeMinY, ref shapeMaxY, unit);
							if (shapeMinX < minX)
							{
								minX = shapeMinX;
							}
							if (shapeMinY < minY)
							{
								minY = shapeMinY;
							}
							if (shapeMaxX > maxX)
							{
								maxX = shapeMaxX;
							}
							if (shapeMaxY <= maxY)
							{
								continue;
							}
							maxY = shapeMaxY;
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
					flag = ROK.A(41715) != 0;
					xMin = minX;
					yMin = minY;
					xMax = maxX;
					yMax = maxY;
				}
			}
			catch (Exception exception)
			{
				Object[] objArray = new Object[] { this, xMin, yMin, xMax, yMax, unit, flag, minX, minY, maxX, maxY, shapeMinX, shapeMinY, shapeMaxX, shapeMaxY, enumerator };
				QPK.A(exception, objArray);
				throw;
			}
			return flag;
		}

		/// <summary>
		/// Target of the SyncedCollection converter delegate. It forwards to CreateShapeViewModel
		/// so the event wiring lives in one place.
		/// </summary>
		private SurfaceMarkingShapeVM ConvertShapeData(SurfaceMarkingShapeData shapeData)
		{
			try
			{
				return this.CreateShapeViewModel(shapeData);
			}
			catch (Exception exception)
			{
				object[] objArray = new object[] { this, shapeData };
				QPK.D(exception, objArray);
				throw;
			}
		}

		/// <summary>
		/// Holds the shape for the id lookup in RebuildShapeData. One instance is made per shape, so each
		/// predicate compares against its own shape.
		/// </summary>
		private sealed class ShapeIdMatcher
		{
			/// <summary>
			/// Set by the object initializer in RebuildShapeData before Matches is used. A null
			/// Shape would make Matches throw.
			/// </summary>
			public IxtadorShape Shape;

			public ShapeIdMatcher()
			{
			}

			/// <summary>
			/// Used as the SingleOrDefault predicate. It compares each entry's AssociatedShapeId
			/// with the Id of the shape this instance holds.
			/// </summary>
			internal bool Matches(SurfaceMarkingShapeData shapeData)
			{
				try
				{
					return shapeData.AssociatedShapeId == this.Shape.Id;
				}
				catch (Exception exception)
				{
					object[] objArray = new object[] { this, shapeData };
					QPK.D(exception, objArray);
					throw;
				}
			}
		}
	}
}
