using System;
using ScanMasterDesigner.Framework.Wpf;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A 3D shape as the property pages show it, with the 3D engine's data model it belongs to.
    /// </summary>
    public abstract class Shape3DViewModel : PropertyStoreViewModelBase
    {
        public IntPtr DataModel { get; set; }

        public Shape3D Shape { get; set; }

        /// <summary>
        /// Reads the shape's properties from the data model, then tells the page they changed.
        /// </summary>
        public virtual void FillProperties()
        {
            this.Shape.FillProperties(this.DataModel);
            this.NotifyAllPropertiesChange();
        }

        protected virtual void NotifyAllPropertiesChange()
        {
            base.RaisePropertyChanged(() => this.Shape);
        }

        /// <summary>
        /// The unit of the model the shape belongs to.
        /// </summary>
        public Unit Unit { get; set; }

        public string ShapeId => this.Shape.ShapeId;

        public double MinX => this.Shape.MinX;

        public double MinY => this.Shape.MinY;

        public double MinZ => this.Shape.MinZ;

        public double MaxX => this.Shape.MaxX;

        public double MaxY => this.Shape.MaxY;

        public double MaxZ => this.Shape.MaxZ;

        /// <summary>
        /// Sends the location and sizes entered on the page to the shape in its data model; the
        /// model's editor hears of it through the shape's ShapePropertyChange.
        /// </summary>
        public DelegateCommand ModifyCommand => new DelegateCommand(() => this.Shape.ModifyShape(this.DataModel));

        /// <summary>
        /// The shape is shown in the 3D viewer; a change is told through VisibilityChanged.
        /// </summary>
        public bool Visibility
        {
            get { return this.Shape.Visibility; }
            set
            {
                if (this.Shape.Visibility != value)
                {
                    this.Shape.Visibility = value;
                    base.RaisePropertyChanged(() => this.Visibility);
                    this.VisibilityChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The shape is selected in the model's shape list; a change is told through
        /// SelectionChanged.
        /// </summary>
        public bool IsSelected
        {
            get { return base.GetFromStore(() => this.IsSelected); }
            set
            {
                if (base.SetToStore(() => this.IsSelected, value))
                {
                    this.SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler SelectionChanged;

        public event EventHandler VisibilityChanged;

        /// <summary>
        /// The shape is to be deleted from its model (the model's editor deletes it).
        /// </summary>
        public event EventHandler ShapeDeleted;
    }
}
