/*
 * Presents a mesh 3D shape on a property page and adds face and node counts, which are read from
 * the mesh on each get. FillProperties fills the shape from the data-model pointer, then raises
 * change notices for the base properties and both counts.
 */
using System;

using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
	[DataTemplateView(typeof(View.Shapes3D.Mesh3DPropertyPage))]
	public class Mesh3DViewModel : Shape3DViewModel
	{
		MeshShape3D MeshShape;
		public Mesh3DViewModel(MeshShape3D meshShape, IntPtr dataModel)
		{
			this.DataModel = dataModel;
			// The typed reference lets the count getters read mesh members without casting the
			// base Shape.
			this.MeshShape = meshShape;
			this.Shape = meshShape;
		}

		public int NumberOfFaces
		{
			get
			{
				return this.MeshShape.NumberOfFaces;
			}
		}

		public int NumberOfNodes
		{
			get
			{
				return this.MeshShape.NumberOfNodes;
			}
		}

		public static Uri ImageURI
		{
			get
			{
				return new Uri("/ScanMaster.PropertyViewer;component/Resources/3dObj.png", UriKind.Relative);
			}
		}

		public override void FillProperties()
		{
			this.Shape.FillProperties(this.DataModel);
			// This runs after filling so that bound views re-read the updated values.
			this.NotifyAllPropertiesChange();
		}

		protected override void NotifyAllPropertiesChange()
		{
			base.NotifyAllPropertiesChange();
			base.RaisePropertyChanged<int>(() => this.NumberOfFaces);
			base.RaisePropertyChanged<int>(() => this.NumberOfNodes);
		}
	}

}
