using System.Linq;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// The base class of view models holding the behavioral properties of controls representing a laser parameter.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class LaserPropertyUIProperty<T> : NotifyingSource where T : struct
    {
        #region Attributes

        #endregion Attributes

        #region c'tors

        /// <summary>
        /// Internal constructor, so only types in this assembly can derive from the class, even
        /// though the class is public.
        /// </summary>
        internal LaserPropertyUIProperty() : base()
        {
        }

        #endregion c'tors

        #region Properties

        /// <summary>
        /// The name of the parameter type represented by this property.
        /// </summary>
        public string TypeName { get; internal set; }

        /// <summary>
        /// The name of the parameter that this property represents.
        /// </summary>
        public string Name { get; internal set; }

        #endregion Properties

        #region member functions
        /// <summary>
        /// sets the min, max, current value and permissions from the given configuration
        /// </summary>
        /// <param name="config"></param>
        internal virtual void SetConfiguration(LaserPropertyUIConfig<T> config) { }

        /// <summary>
        /// resets the min, max, current value  and permissions to default min/max settings
        /// </summary>
        internal virtual void InvalidateConfiguration() { }
        #endregion member functions
    }
}
