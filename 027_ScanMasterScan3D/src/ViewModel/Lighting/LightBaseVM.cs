using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Image3D.Lighting;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Media;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Lighting
{
    /// <summary>
    /// Base for the light view models. Edits write straight into the wrapped LightBase. Subclass
    /// constructors must set Light and ErrorContainer, because Name, Color and HasError dereference
    /// them.
    /// </summary>
    public abstract class LightBaseVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Gets or set the current unit.
        /// </summary>
        public Unit CurrentUnit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Light.
        /// </summary>
        public LightBase Light
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.Light.Name;
            }
            set
            {
                this.Light.Name = value;
                RaisePropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public Color Color
        {
            get
            {
                return this.Light.Color;
            }
            set
            {
                this.Light.Color = value;
                RaisePropertyChanged(() => this.Color);
            }
        }

        /// <summary>
        /// Gets or sets the error container.
        /// </summary>
        public ErrorContainer ErrorContainer { get; set; }

        /// <summary>
        /// Gets the maximum value that can be set for each axis of location.
        /// </summary>        
        public float MaxLocationLimit
        {
            get
            {
                // Any unit other than MM gets the inch limit.
                return CurrentUnit == Unit.Millimeter ? Shape3D.MaxLocationLimitMillimeterMode : Shape3D.MaxLocationLimitInchMode;
            }
        }

        /// <summary>
        /// Gets the minimum value that can be set for each axis of location.
        /// </summary>
        public float MinLocationLimit
        {
            // The allowed range is symmetric around zero, so MaxLocationLimit 100 allows -100 to
            // 100.
            get { return -MaxLocationLimit; }
        }

        /// <summary>
        /// Gets a value indicating whether there is any error or not.
        /// </summary>
        public virtual bool HasError
        {
            // An override must still raise HasError whenever one of its own inputs changes, or the
            // dialog misses it.
            get { return this.ErrorContainer.HasError; }
        }

        /// <summary>
        /// Raised, when property changed in the ErrorContainer.
        /// </summary>
        /// <param name="sender">Instance, that raised this event.</param>
        /// <param name="e">EventArgs that contains event information.</param>
        protected void ErrorContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwarded as HasError, because the dialog watches only that property on each light
            // to update the Ok state.
            this.RaisePropertyChanged(() => this.HasError);
        }
    }
}
