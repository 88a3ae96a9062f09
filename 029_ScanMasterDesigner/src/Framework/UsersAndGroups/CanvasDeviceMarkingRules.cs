namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Permissions on the design canvas: its shapes, their properties, visibility, view and marking.
    /// Each child is created under this node's ElementNamespace.
    /// </summary>
    public class DesignCanvasRule : Feature
    {
        private ModifyRule m_modify;

        private ModifyPropertiesRule m_modifyProperties;

        private ModifyShapesOnCanvasRule m_modifyShapesOnCanvas;

        private CanvasAddRemoveRule m_addRemove;

        private RenameRule m_rename;

        private VisibilityRule m_changeVisibility;

        private CanvasViewChangeRule m_changeCanvasView;

        private MarkingRule m_allowChangeMarking;

        private MarkingOrderChangeRule m_changeMarkingOrderChange;

        public DesignCanvasRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            Modify = new ModifyRule(DynamicUiData_RuleMatrix.Modify, ElementNames.Modify, ElementNamespace);
            ModifyProperties = new ModifyPropertiesRule(DynamicUiData_RuleMatrix.ModifyProperties, ElementNames.ModifyProperties, ElementNamespace);
            ModifyShapesOnCanvas = new ModifyShapesOnCanvasRule(DynamicUiData_RuleMatrix.ModifyShapesOnCanvas, ElementNames.ModifyShapesOnCanvas, ElementNamespace);
            AddRemove = new CanvasAddRemoveRule(DynamicUiData_RuleMatrix.AddRemove, ElementNames.AddRemove, ElementNamespace);
            Rename = new RenameRule(DynamicUiData_RuleMatrix.Rename, ElementNames.Rename, ElementNamespace);
            ChangeVisibility = new VisibilityRule(DynamicUiData_RuleMatrix.ChangeVisibility, ElementNames.ChangeVisibility, ElementNamespace);
            ChangeCanvasView = new CanvasViewChangeRule(DynamicUiData_RuleMatrix.ChangeCanvasView, ElementNames.ChangeCanvasView, ElementNamespace);
            AllowChangeMarking = new MarkingRule(DynamicUiData_RuleMatrix.AllowChangeMarking, ElementNames.AllowChangeMarking, ElementNamespace);
            ChangeMarkingOrderChange = new MarkingOrderChangeRule(DynamicUiData_RuleMatrix.ChangeMarkingOrderChange, ElementNames.ChangeMarkingOrderChange, ElementNamespace);
        }

        public ModifyRule Modify { get => m_modify; private set => m_modify = value; }

        public ModifyPropertiesRule ModifyProperties { get => m_modifyProperties; private set => m_modifyProperties = value; }

        public ModifyShapesOnCanvasRule ModifyShapesOnCanvas { get => m_modifyShapesOnCanvas; private set => m_modifyShapesOnCanvas = value; }

        public CanvasAddRemoveRule AddRemove { get => m_addRemove; private set => m_addRemove = value; }

        public RenameRule Rename { get => m_rename; private set => m_rename = value; }

        public VisibilityRule ChangeVisibility { get => m_changeVisibility; private set => m_changeVisibility = value; }

        public CanvasViewChangeRule ChangeCanvasView { get => m_changeCanvasView; private set => m_changeCanvasView = value; }

        public MarkingRule AllowChangeMarking { get => m_allowChangeMarking; private set => m_allowChangeMarking = value; }

        public MarkingOrderChangeRule ChangeMarkingOrderChange { get => m_changeMarkingOrderChange; private set => m_changeMarkingOrderChange = value; }
    }

    /// <summary>
    /// Permissions to change each kind of shape property on the design canvas.
    /// Each child is created under this node's ElementNamespace.
    /// </summary>
    public class ModifyPropertiesRule : Feature
    {
        private GeometricPropertyRule m_gemetricProperty;

        private LaserPropertyRule m_laserProperty;

        private LayerPropertyRule m_layerProperty;

        private ContentOfShapesRule m_contentOfShapes;

        private AssociasionHandleRule m_handleAssociasion;

        private TextShapeTextPropertyRule m_textShapeTextProperty;

        private BarcodeShapeTextPropertyRule m_barcodeShapeTextProperty;

        private VisibilityRule m_changeVisibility;

        private MarkingRule m_allowMarking;

        public ModifyPropertiesRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            GemetricProperty = new GeometricPropertyRule(DynamicUiData_RuleMatrix.GemetricProperty, ElementNames.GemetricProperty, ElementNamespace);
            LaserProperty = new LaserPropertyRule(DynamicUiData_RuleMatrix.LaserProperty, ElementNames.LaserProperty, ElementNamespace);
            LayerProperty = new LayerPropertyRule(DynamicUiData_RuleMatrix.LayerProperty, ElementNames.LayerProperty, ElementNamespace);
            ContentOfShapes = new ContentOfShapesRule(DynamicUiData_RuleMatrix.ContentOfShapes, ElementNames.ContentOfShapes, ElementNamespace);
            HandleAssociasion = new AssociasionHandleRule(DynamicUiData_RuleMatrix.HandleAssociasion, ElementNames.HandleAssociasion, ElementNamespace);
            TextShapeTextProperty = new TextShapeTextPropertyRule(DynamicUiData_RuleMatrix.TextShapeTextProperty, ElementNames.TextShapeTextProperty, ElementNamespace);
            BarcodeShapeTextProperty = new BarcodeShapeTextPropertyRule(DynamicUiData_RuleMatrix.BarcodeShapeTextProperty, ElementNames.BarcodeShapeTextProperty, ElementNamespace);
            ChangeVisibility = new VisibilityRule(DynamicUiData_RuleMatrix.ChangeVisibility, ElementNames.ChangeVisibility, ElementNamespace);
            AllowMarking = new MarkingRule(DynamicUiData_RuleMatrix.AllowMarking, ElementNames.AllowMarking, ElementNamespace);
        }

        public GeometricPropertyRule GemetricProperty { get => m_gemetricProperty; private set => m_gemetricProperty = value; }

        public LaserPropertyRule LaserProperty { get => m_laserProperty; private set => m_laserProperty = value; }

        public LayerPropertyRule LayerProperty { get => m_layerProperty; private set => m_layerProperty = value; }

        public ContentOfShapesRule ContentOfShapes { get => m_contentOfShapes; private set => m_contentOfShapes = value; }

        public AssociasionHandleRule HandleAssociasion { get => m_handleAssociasion; private set => m_handleAssociasion = value; }

        public TextShapeTextPropertyRule TextShapeTextProperty { get => m_textShapeTextProperty; private set => m_textShapeTextProperty = value; }

        public BarcodeShapeTextPropertyRule BarcodeShapeTextProperty { get => m_barcodeShapeTextProperty; private set => m_barcodeShapeTextProperty = value; }

        public VisibilityRule ChangeVisibility { get => m_changeVisibility; private set => m_changeVisibility = value; }

        public MarkingRule AllowMarking { get => m_allowMarking; private set => m_allowMarking = value; }
    }

    /// <summary>
    /// Permissions to add and remove 2D shapes, 3D shapes and layers on the design canvas.
    /// Each child is created under this node's ElementNamespace.
    /// </summary>
    public class CanvasAddRemoveRule : Feature
    {
        private TwoDShapeRule m_twoDShapes;

        private ThreeDShapeRule m_threeDShapes;

        private LayerRule m_layer;

        public CanvasAddRemoveRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            TwoDShapes = new TwoDShapeRule(DynamicUiData_RuleMatrix.TwoDShapes, ElementNames.TwoDShapes, ElementNamespace);
            ThreeDShapes = new ThreeDShapeRule(DynamicUiData_RuleMatrix.ThreeDShapes, ElementNames.ThreeDShapes, ElementNamespace);
            Layer = new LayerRule(DynamicUiData_RuleMatrix.Layer, ElementNames.Layer, ElementNamespace);
        }

        public TwoDShapeRule TwoDShapes { get => m_twoDShapes; private set => m_twoDShapes = value; }

        public ThreeDShapeRule ThreeDShapes { get => m_threeDShapes; private set => m_threeDShapes = value; }

        public LayerRule Layer { get => m_layer; private set => m_layer = value; }
    }

    /// <summary>
    /// Permissions on the scan devices: connection, configuration, I/O pins, jobs, diagnostics and synchronisation.
    /// Each child is created under this node's ElementNamespace.
    /// </summary>
    public class DeviceManagementRule : Feature
    {
        private ConnectionRule m_connectionChange;

        private DeviceConfigurationRule m_deviceConfiguration;

        private IOPinStatusRule m_iOPinStatus;

        private ManageJobRule m_manageJobs;

        private LaserDiagnosticRule m_laserDiagnostic;

        private SyncConfigurationDataRule m_syncConfigurationData;

        public DeviceManagementRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            ConnectionChange = new ConnectionRule(DynamicUiData_RuleMatrix.ConnectionChange, ElementNames.ConnectionChange, ElementNamespace);
            DeviceConfiguration = new DeviceConfigurationRule(DynamicUiData_RuleMatrix.DeviceConfiguration, ElementNames.DeviceConfiguration, ElementNamespace);
            IOPinStatus = new IOPinStatusRule(DynamicUiData_RuleMatrix.IOPinStatus, ElementNames.IOPinStatus, ElementNamespace);
            ManageJobs = new ManageJobRule(DynamicUiData_RuleMatrix.ManageJobs, ElementNames.ManageJobs, ElementNamespace);
            LaserDiagnostic = new LaserDiagnosticRule(DynamicUiData_RuleMatrix.LaserDiagnostic, ElementNames.LaserDiagnostic, ElementNamespace);
            SyncConfigurationData = new SyncConfigurationDataRule(DynamicUiData_RuleMatrix.SyncConfigurationData, ElementNames.SyncConfigurationData, ElementNamespace);
        }

        public ConnectionRule ConnectionChange { get => m_connectionChange; private set => m_connectionChange = value; }

        public DeviceConfigurationRule DeviceConfiguration { get => m_deviceConfiguration; private set => m_deviceConfiguration = value; }

        public IOPinStatusRule IOPinStatus { get => m_iOPinStatus; private set => m_iOPinStatus = value; }

        public ManageJobRule ManageJobs { get => m_manageJobs; private set => m_manageJobs = value; }

        public LaserDiagnosticRule LaserDiagnostic { get => m_laserDiagnostic; private set => m_laserDiagnostic = value; }

        public SyncConfigurationDataRule SyncConfigurationData { get => m_syncConfigurationData; private set => m_syncConfigurationData = value; }
    }

    /// <summary>
    /// Permissions to view and to change a device configuration.
    /// Each child is created under this node's ElementNamespace.
    /// </summary>
    public class DeviceConfigurationRule : Feature
    {
        private ViewRule m_viewConfiguration;

        private ModifyRule m_modify;

        public DeviceConfigurationRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            ViewConfiguration = new ViewRule(DynamicUiData_RuleMatrix.ViewConfiguration, ElementNames.ViewConfiguration, ElementNamespace);
            Modify = new ModifyRule(DynamicUiData_RuleMatrix.Modify, ElementNames.Modify, ElementNamespace);
        }

        public ViewRule ViewConfiguration { get => m_viewConfiguration; private set => m_viewConfiguration = value; }

        public ModifyRule Modify { get => m_modify; private set => m_modify = value; }
    }

    /// <summary>
    /// Permissions to view and to change the I/O pin status of a device.
    /// Each child is created under this node's ElementNamespace.
    /// </summary>
    public class IOPinStatusRule : Feature
    {
        private ViewRule m_viewIOSatus;

        private ModifyRule m_modify;

        public IOPinStatusRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            ViewIOSatus = new ViewRule(DynamicUiData_RuleMatrix.ViewIOSatus, ElementNames.ViewIOSatus, ElementNamespace);
            Modify = new ModifyRule(DynamicUiData_RuleMatrix.Modify, ElementNames.Modify, ElementNamespace);
        }

        public ViewRule ViewIOSatus { get => m_viewIOSatus; private set => m_viewIOSatus = value; }

        public ModifyRule Modify { get => m_modify; private set => m_modify = value; }
    }

    /// <summary>
    /// Permissions on the marking process: job execution, streaming and marking options.
    /// Each child is created under this node's ElementNamespace.
    /// </summary>
    public class MarkingProcessRule : Feature
    {
        private JobExecutionRule m_jobExecutionMode;

        private StreamingAllowRule m_allowStreaming;

        private MarkingOptionSelctionRule m_markingOptionSelction;

        public MarkingProcessRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            JobExecutionMode = new JobExecutionRule(DynamicUiData_RuleMatrix.JobExecutionMode, ElementNames.JobExecutionMode, ElementNamespace);
            AllowStreaming = new StreamingAllowRule(DynamicUiData_RuleMatrix.AllowStreaming, ElementNames.AllowStreaming, ElementNamespace);
            MarkingOptionSelction = new MarkingOptionSelctionRule(DynamicUiData_RuleMatrix.MarkingOptionSelction, ElementNames.MarkingOptionSelction, ElementNamespace);
        }

        public JobExecutionRule JobExecutionMode { get => m_jobExecutionMode; private set => m_jobExecutionMode = value; }

        public StreamingAllowRule AllowStreaming { get => m_allowStreaming; private set => m_allowStreaming = value; }

        public MarkingOptionSelctionRule MarkingOptionSelction { get => m_markingOptionSelction; private set => m_markingOptionSelction = value; }
    }

}
