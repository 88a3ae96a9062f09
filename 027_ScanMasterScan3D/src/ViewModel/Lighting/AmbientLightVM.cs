using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Image3D;
using ScanMaster.Data.Image3D.Lighting;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Lighting;

/// <summary>
/// Represents a view model class for exposing the properties of AmbientLight.
/// </summary>
public sealed class AmbientLightVM : LightBaseVM
{
    #region ctors

    /// <summary>
    /// Wraps the given ambient light for editing in the current unit, with a new error container
    /// whose changes this view model observes.
    /// </summary>
    public AmbientLightVM(AmbientLight ambientLight, Unit unit)
    {
        Light = ambientLight;
        CurrentUnit = unit;
        ErrorContainer = new ErrorContainer();
        ErrorContainer.PropertyChanged += ErrorContainer_PropertyChanged;
    }

    #endregion ctors
}
