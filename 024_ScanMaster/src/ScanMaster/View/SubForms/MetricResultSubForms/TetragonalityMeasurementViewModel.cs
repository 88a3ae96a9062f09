/*
 * View model exposing an integer diffusion setting and an error container, both kept in the base
 * class's property store through expression-based get and set calls rather than fields.
 */
using A;
using System.Windows;
using System.Linq.Expressions;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Forms.Wpf;
using Ixtador.Forms;

namespace ScanMaster.View.SubForms.MetricResultSubForms
{
    class TetragonalityMeasurementViewModel : PropertyStoreViewModelBase
    {
        public TetragonalityMeasurementViewModel()
        {
            // Both values are set through their property setters, so each store entry exists from
            // construction.
            DiffusionValue = A.Constants.GetInt(99855);
            ErrorContainer = new ErrorContainer();
        }

        public int DiffusionValue
        {
            // The lambda identifies which stored value this property reads and writes.
            get { return GetFromStore(() => DiffusionValue); }
            set { SetToStore(() => DiffusionValue, value); }
        }

        // Error container
        public ErrorContainer ErrorContainer
        {
            get { return GetFromStore(() => ErrorContainer); }
            set { SetToStore(() => ErrorContainer, value); }
        }
    }
}
