/*
 * Backs a project's general-settings page. The constructor stores the settings object, the owning
 * project model and the 2D project editor, subscribes to the owner's ProjectSettingChanged event,
 * and then loads the default unit and the serialization-state values into the property store.
 * Property edits stay in the store until SaveSettings writes them back onto the settings object.
 * ApplyEditorUnits pushes each per-editor unit choice to the matching 2D scan image or 3D model by
 * index, and then updates the composite image with the project unit.
 */
namespace A;

using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ScanMaster.Data.Project;
using Ixtador.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMaster.Scan3D.Util;
using ScanMaster.ViewModel;

/// <summary>
/// Most properties read and write through GetFromStore/SetToStore from PropertyStoreViewModelBase.
/// ApplicationService and IsEditable are the exceptions.
/// </summary>
internal class GeneralProjectSettingsVM : PropertyStoreViewModelBase {

    private ProjectSettings settings;
    private IProjectSettingsOwner scanProjectModel;
    private IApplicationService applicationService;
    private TwoDScanProjectEditorVM projectProperties;
    public GeneralProjectSettingsVM(TwoDScanProjectEditorVM ProjectProperties,ProjectSettings Properties, IProjectSettingsOwner scanProject, IApplicationService appService) {
        
       
        projectProperties = ProjectProperties;
        settings = Properties;
        scanProjectModel = scanProject;
       
      
       // The subscription is made before InitializeSettings, so unit changes raised by the owner
       // keep ProjectUnit in step from then on.
       scanProjectModel.ProjectSettingChanged+= new EventHandler<ProjectSettingChangedEventArgs>(OnScanProjectPropertyChanged);
        ApplicationService = appService;
        InitializeSettings(ProjectProperties);
        
    }
    /// <summary>
    /// Each accessor in this class passes any exception, with its context, to a QPK method and then
    /// uses a bare throw, so the caller still gets the original exception and stack trace.
    /// </summary>
    public IApplicationService ApplicationService {
        get {
    try {
return applicationService ;
}
catch(Exception E){QPK.A(E, this);throw;}


}
set {
try {
applicationService = value ;
}
catch(Exception E){QPK.D(E, this, value);throw;}
         }
    }
    /// <summary>
    /// The value is rechecked against UserManager on every read and is not cached.
    /// </summary>
    public bool IsEditable {
        get {
    try {
return UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.GeneralSettings);

}
catch(Exception E){QPK.A(E, this);throw;}

        }
    }

    public Unit ProjectUnit {
        get {
try {
return GetFromStore(() => ProjectUnit);
}
catch(Exception E){QPK.A(E, this);throw;}
 }
set {
try {
SetToStore(() => ProjectUnit, value); 
}
catch(Exception E){QPK.D(E, this, value);throw;}
 }
    }

    public KVJ ScanProjectEditorWithUnits {
        get {
try {
return GetFromStore(() => ScanProjectEditorWithUnits);
}
catch(Exception E){QPK.A(E, this);throw;}
 }
set {
try {
SetToStore(() => ScanProjectEditorWithUnits, value); 
}
catch(Exception E){QPK.D(E, this, value);throw;}
 }
    }
    public bool ShowModulationAsFrequency {
        get {
try {
return GetFromStore(() => ShowModulationAsFrequency);
}
catch(Exception E){QPK.A(E, this);throw;}
 }
set {
try {
bool oldValue = SetToStore(() => ShowModulationAsFrequency, value); 
}
catch(Exception E){QPK.D(E, this, value);throw;}
 }
    } 

    public bool IsSaveAndUseSerailizationState {
        get  {
            try {
                return GetFromStore(() => IsSaveAndUseSerailizationState);
            }
            catch(Exception E){QPK.A(E, this);throw;}
        }
        set {
            try {
                bool oldValue = SetToStore(() => IsSaveAndUseSerailizationState, value);
            }
            catch(Exception E){QPK.D(E, this, value);throw;}
        }
    }

    /// <summary>
    /// Like IsSaveAndUseSerailizationState, this is loaded from settings at construction and
    /// reaches settings again only through SaveSettings.
    /// </summary>
    public float SerailizationStateSaveDataExpirationTime {
        get {
            try {
                return GetFromStore(() => SerailizationStateSaveDataExpirationTime);
            }
            catch(Exception E){QPK.A(E, this);throw;}
        }
        set {
            try {
                bool oldValue = SetToStore(() => SerailizationStateSaveDataExpirationTime, value);                
            }
            catch(Exception E){QPK.D(E, this, value);throw;}
        }
    }

    private void InitializeSettings(TwoDScanProjectEditorVM ScanProject) {
        try {
        // ProjectUnit must be set before the next line, because KVJ receives ProjectUnit as an
        // argument.
        ProjectUnit = settings.DefaultUnit;
        ScanProjectEditorWithUnits = new KVJ(scanProjectModel, ScanProject, ScanProject, ScanProject.ProjectName, ProjectUnit);
        IsSaveAndUseSerailizationState = settings.IsSaveAndUseSerailizationState;
        SerailizationStateSaveDataExpirationTime = settings.SerailizationStateSaveDataExpirationTime;
}
catch(Exception E){QPK.D(E, this, ScanProject);throw;}
 }

    /// <summary>
    /// Reacts only when ChangedPropertyName matches the name built below, using an ordinal-style
    /// string comparison. Any other name is ignored. A ChangedProperty that is not a Unit makes the
    /// cast throw.
    /// </summary>
    private void OnScanProjectPropertyChanged(object sender, ProjectSettingChangedEventArgs e) {
    // Declared outside the try so the catch can report whatever value was reached.
    Unit newValue = default(Unit);
        try {
        if(string.Compare(e.ChangedPropertyName, QOK.A(200566), (StringComparison)ROK.A(49015)) == 0) {
                newValue = (Unit)e.ChangedProperty;
                ProjectUnit = newValue;
            }
        }
catch(Exception E){QPK.E(E, this, sender, e,newValue);throw;}

    }

    


    public void SaveSettings() {
        try {
        // ZF gets the old DefaultUnit and the new ProjectUnit. It must run before the next line,
        // otherwise both arguments would be the same.
        projectProperties.ZF(settings.DefaultUnit, ProjectUnit);
        settings.DefaultUnit = ProjectUnit;
        settings.IsSaveAndUseSerailizationState = IsSaveAndUseSerailizationState;
        settings.SerailizationStateSaveDataExpirationTime = SerailizationStateSaveDataExpirationTime;
           
}
catch(Exception E){QPK.A(E, this);throw;}
 }

    public void ApplyEditorUnits() {
    // These locals are hoisted so the catch block can report the loop state at the point of
    // failure.
    int i = default(int);
    Unit Selectedunit = default(Unit);
    KeyValuePair<Unit, string> selectedUnit = default(KeyValuePair<Unit, string>);
    int i0 = default(int);
    ThreeDCore.Unit scanUnit = default(ThreeDCore.Unit);
        try {
        // ScanImageVMCollection[i] is paired with TwoDEditors[i] by position, so TwoDEditors must
        // hold at least as many entries, in the same order.
        for(i = ROK.A(49019); i < projectProperties.ScanImageVMCollection.Count; i += ROK.A(49023)) {
            ScanImageVM n = projectProperties.ScanImageVMCollection[i];
            
            Unit dataunit = n.Canvas.Document.Units;
            DynamicEditorInfo unit = ScanProjectEditorWithUnits.TwoDEditors[i];
            selectedUnit = unit.SelectedUnit;
            Selectedunit = selectedUnit.Key;
            n.WE(Selectedunit);
            // Grid limits are recomputed after the unit change so they match the new unit.
            n.CanvasHelper.UpdateGridBoxLimits();
        }
        // XF runs only when this count check passes, and before any 3D model receives its unit.
        if(projectProperties.Model3DVMCollection.Count > ROK.A(49027)) {
            projectProperties.XF();
        }
        for(i0 = ROK.A(49031); i0 < projectProperties.Model3DVMCollection.Count; i0 += ROK.A(49035)) {
            Model3DEditorVM s3d = projectProperties.Model3DVMCollection[i0];
            DynamicEditorInfo unit = ScanProjectEditorWithUnits.ThreeDEditors[i0];
            selectedUnit = unit.SelectedUnit;
            // The selected 2D Unit key is converted to a ThreeDCore.Unit before it is applied to
            // the 3D model.
            scanUnit =  UnitHelper3D.Get3DUnit(selectedUnit.Key);
            s3d.WE(scanUnit);
        }
        projectProperties.CompositeImageVM.BF();

        // The composite image uses the project-wide unit and the owner's X and Y factors, not any
        // per-editor choice.
        projectProperties.CompositeImageVM.WE(ProjectUnit,scanProjectModel.XFactor,scanProjectModel.YFactor);
        projectProperties.VF();
        projectProperties.WF();
        projectProperties.YF();
}
catch(Exception E){QPK.F(E, this, i, Selectedunit, selectedUnit, i0, scanUnit);throw;}

}
}
