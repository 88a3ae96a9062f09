/*
 * View model for a dialog that picks a surface marking method over a 3D viewer and then confirms
 * or cancels. Setting Method switches the viewer between neutral and face selection, which depends
 * on whether the associated 3D model holds a shape of the required type. The same setter also
 * decides whether OkCommand can run. OkCommand raises Confirmed and CancelCommand raises
 * Cancelled, and cancelling also returns the viewer to neutral selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using ScanMaster.Data.Image3D.SurfaceMarking;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ThreeDCore;
using RALVELIO;
using ScanMaster.ViewModel;

namespace A
{
	internal class SurfaceMarkingVM : PropertyStoreViewModelBase
	{
		internal SurfaceMarkingVM(IScanProjectContext scanProjectServices, SurfaceMarkingEditorVM scanObject, ThreeDViewer viewer, SyncedCollection<SurfaceMarkingModelData, SurfaceMarkingImageVM> surfaceMarkings)
		{
			// The viewer starts in neutral mode, and the Method assignment at the end may then
			// switch it to face selection.
			viewer.SetSelectionModeNeutral();
			ScanProjectServices = scanProjectServices;
			// The scan image is preselected only when the collection count is above the looked-up
			// threshold; otherwise SelectedScanImageVM stays null.
			if (scanProjectServices.ProjectEditorVM.ScanImageVMCollection.Count > ROK.A(41323))
			{
				this.selectedScanImageVM = scanProjectServices.ProjectEditorVM.ScanImageVMCollection[ROK.A(41327)];
			}
			this.threeDViewer = viewer;
			this.surfaceMarkings = surfaceMarkings;
			this.scanObject = scanObject;
			// This goes through the property, not the field, so that the setter's viewer mode,
			// hint visibility and canConfirm logic runs. It has to come last because the setter
			// reads threeDViewer and scanObject.
			Method = (SurfaceMarkingMethod)ROK.A(41331);
		}

		public IScanProjectContext ScanProjectServices
		{
			get
			{
				return scanProjectServices;
			}
			set
			{
				scanProjectServices = value;
			}
		}

		public ObservableCollection<ScanImageVM> ScanImageVMCollection
		{
			get
			{
				return ScanProjectServices.ProjectEditorVM.ScanImageVMCollection;
			}
		}

		public ScanImageVM SelectedScanImageVM
		{
			get
			{
				return selectedScanImageVM;
			}
			set
			{
				selectedScanImageVM = value;
			}
		}

		public SurfaceMarkingMethod Method
		{
			get
			{
				return method;
			}
			set
			{
				method = value;
				bool flag = ROK.A(41291) != 0;
				// Only this method value turns on face selection, and only when the model holds
				// the required shape type. Every other value returns the viewer to neutral and
				// sets the hint visibility.
				if ((int)method == ROK.A(41295))
				{
					if (ContainsRequiredShape())
					{
						FaceSelectionTextVisibility = (Visibility)ROK.A(41299);
						threeDViewer.SetFacesSelectionMode();
						// Once faces can be picked, the markings that are already applied show
						// their projected shapes.
						ProcessAppliedMarkings();
					}
					else
					{
						// When the required shape is missing, the viewer mode and hint visibility
						// are left unchanged and only canConfirm is changed.
						flag = ROK.A(41303) != 0;
					}
				}
				else
				{
					threeDViewer.SetSelectionModeNeutral();
					FaceSelectionTextVisibility = (Visibility)ROK.A(41307);
				}
				// OkCommand's can-execute predicate reads this field through CanExecuteOk.
				canConfirm = flag;
				// The private setter raises nothing, so the visibility change is announced here
				// for both branches.
				RaisePropertyChanged<Visibility>(() => FaceSelectionTextVisibility);
			}
		}

		public Visibility FaceSelectionTextVisibility
		{
			get
			{
				return faceSelectionTextVisibility;
			}
			private set
			{
				faceSelectionTextVisibility = value;
			}
		}

		public event EventHandler Confirmed;

		public event EventHandler Cancelled;

		public DelegateCommand OkCommand
		{
			get
			{
				// Each get builds a new command around ExecuteOk, with a predicate that reads
				// canConfirm.
				return new DelegateCommand(new Action(ExecuteOk), () => CanExecuteOk());
			}
		}

		public DelegateCommand CancelCommand
		{
			get
			{
				return new DelegateCommand(new Action(ExecuteCancel));
			}
		}

		private void OnConfirmed()
		{
			if (Confirmed != null)
			{
				Confirmed(this, EventArgs.Empty);
			}
		}

		private void OnCancelled()
		{
			// Cancelling resets the viewer to neutral before notifying listeners. Confirming
			// leaves the viewer mode as it is.
			threeDViewer.SetSelectionModeNeutral();
			if (Cancelled != null)
			{
				Cancelled(this, EventArgs.Empty);
			}
		}

		private void ProcessAppliedMarkings()
		{
			foreach (SurfaceMarkingImageVM marking in surfaceMarkings)
			{
				// Markings that are not applied are left as they are.
				if (marking.IsApplied)
				{
					marking.ShowProjectedShapes();
				}
			}
		}

		private bool ContainsRequiredShape()
		{
			bool flag = ROK.A(41311) != 0;
			// Every shape is checked with no early exit, and its type is looked up in DataModel by
			// ShapeId. Any match sets the result, and an empty list returns the initial value.
			using (IEnumerator<Shape3D> enumerator = scanObject.Associated3DModel.Model3D.Shape3DList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Shape3D shape3D = enumerator.Current;
					if ((int)Shape3D.GetShapeType(scanObject.Associated3DModel.DataModel, shape3D.ShapeId) == ROK.A(41315))
					{
						flag = ROK.A(41319) != 0;
					}
				}
			}
			return flag;
		}

		private void ExecuteOk()
		{
			OnConfirmed();
		}

		private bool CanExecuteOk()
		{
			return canConfirm;
		}

		private void ExecuteCancel()
		{
			OnCancelled();
		}

		private ScanImageVM selectedScanImageVM;

		private SurfaceMarkingMethod method;

		private ThreeDViewer threeDViewer;

		private SyncedCollection<SurfaceMarkingModelData, SurfaceMarkingImageVM> surfaceMarkings;

		private SurfaceMarkingEditorVM scanObject;

		private bool canConfirm;

		private IScanProjectContext scanProjectServices;

		private Visibility faceSelectionTextVisibility;
	}
}
