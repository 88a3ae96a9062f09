/*
 * Everything a 2D shape property page asks of its host. It supplies the canvas maximum, document
 * unit, device scale and current layer. It takes paired before-and-after notices for shape and
 * layer edits, and opens the shape edit and serialization variable dialogs. It also exposes the
 * shape document, project, image, serial number services, editing mode and three read-only laser
 * timing values.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;
using ScanMaster.PropertyViewer.ShapeTree;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using System.Collections.ObjectModel;

namespace ScanMaster.PropertyViewer.ViewModel
{
    public interface IShape2DPropertyPageService
    {
        void UpdateCanvas();
        float CanvasMaximumLimit { get; }
        Unit CanvasDocumentUnit { get; }
        float DeviceScaleFactor { get; }
        IxtadorLayer CanvasCurrentLayer { get; }
        /// <summary>
        /// Takes the whole selection as one observable collection, so a single call covers one
        /// shape or many.
        /// </summary>
        void OnSelectedShapeChanged(ObservableCollection<IxtadorShape> selectedShapes);
        void OnEachShapePropertyChanging(IxtadorShape shapeBeforeChange);
        void OnEachShapePropertyChanged(IxtadorShape shapeAfterChange);
        void OnAllShapePropertyChanged();
        void OnShapeVisibilityChanged(ShapeItemViewModel shape2DVM);
        void ShowShapeEditDialog();
        bool VariableNameAlreadyExisting(string newName);
        void LayerPropertyChanging(IxtadorLayer layerBeforeChange);
        void LayerPropertyChanged(IxtadorLayer layerAfterChange);
        ShapeDocument ShapeDocument { get; }
        ILaserPropertyEditingHelperService LaserPropertyEditingHelperService { get; }
        ScanImage ScanImage { get; }        
        ScanProject ScanProject { get; }        
        ISerialNumberServices SerialNumberServices { get; }
        float LaserModulationDelay { get; }        
        float LaserPulseSkew { get; }
        float LaserOffLag { get; }
        /// <summary>
        /// Takes the full variable list and the selected variable, a flag for adding a new
        /// variable, and a flag for ignoring newlines in serialization text.
        /// </summary>
        bool ShowSerializationVaraibleEditDialog(bool addNewVaraible, ObservableCollection<SerialNumberVariableSettings> serializationVariableList, SerialNumberVariableSettings selectedSerializationVariable, bool isIgnoreNewLineInSerailizationText);
        /// <summary>
        /// Returns the variable to select next, given the list and the currently selected variable.
        /// </summary>
        SerialNumberVariableSettings DeleteSerializationVariableAndGetNextVariable(ObservableCollection<SerialNumberVariableSettings> serializationVariableList, SerialNumberVariableSettings selectedSerializationVariable);
        ShapeEditingStyle ShapeEditingMode { get; }
    }
}
