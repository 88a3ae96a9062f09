
/*
 * Builds fixed trees of Feature rule nodes for application preferences, profiles and project
 * content. Each parent constructor first lets the Feature base constructor run. It then creates
 * every child node, passing it a text from DynamicUiData_RuleMatrix, a name from ElementNames and
 * the parent's own ElementNamespace as the child's parent namespace, so namespaces flow downward
 * one level at a time. Children are built eagerly and stored behind properties with private
 * setters, so outside code cannot change a tree's shape after construction. Leaf classes add only
 * their own type and pass their three arguments straight to Feature.
 */
namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Root of the preference subtree, holding fifteen child rules that are all created in the
    /// constructor below. Children are reached through named properties rather than a collection,
    /// so adding one takes a field, a property and a constructor line.
    /// </summary>
    public class ModifyApplicationPreferenceRule : Feature
    {

        private GeneralSettingsRule m_generalSettings;
        /// <summary>
        /// This and each later field and property pair expose one child node read-only to callers;
        /// within the shown code only this class's constructor assigns them.
        /// </summary>
        public GeneralSettingsRule GeneralSettings { get => m_generalSettings; private set => m_generalSettings = value; }

        private SaveOptionsRule m_saveOptions;

        public SaveOptionsRule SaveOptions { get => m_saveOptions; private set => m_saveOptions = value; }

        private HandleUserLevelsRule m_handleUserLevels;

        public HandleUserLevelsRule HandleUserLevels { get => m_handleUserLevels; private set => m_handleUserLevels = value; }

        private ConfigureJobListRule m_configureJobList;

        public ConfigureJobListRule ConfigureJobList { get => m_configureJobList; private set => m_configureJobList = value; }

        private CameraSettingsRule m_cameraSettings;

        public CameraSettingsRule CameraSettings { get => m_cameraSettings; private set => m_cameraSettings = value; }

        private TwoDCanvasSettingsRule m_twoDCanvasSettings;

        public TwoDCanvasSettingsRule TwoDCanvasSettings { get => m_twoDCanvasSettings; private set => m_twoDCanvasSettings = value; }

        private ThreeDCanvasSettingsRule m_threeDCanvasSettings; 

        public ThreeDCanvasSettingsRule ThreeDCanvasSettings { get => m_threeDCanvasSettings; private set => m_threeDCanvasSettings = value; }

        private LaserSettingsRule m_laserSettings;

        public LaserSettingsRule LaserSettings { get => m_laserSettings; private set => m_laserSettings = value; }

        private TransformationRule m_transformation;

        public TransformationRule Transformation { get => m_transformation; private set => m_transformation = value; }

        private MarkingAreaRule m_markingArea;

        public MarkingAreaRule MarkingArea { get => m_markingArea; private set => m_markingArea = value; }

        /// <summary>
        /// The backing field and its type keep their spelling as declared. The public property is
        /// named ScriptEdit and is filled from the ScriptEdit entries of DynamicUiData_RuleMatrix
        /// and ElementNames.
        /// </summary>
        private ApllicationPrefernceScriptRule m_applicationPrefernceScriptRule;

        public ApllicationPrefernceScriptRule ScriptEdit { get => m_applicationPrefernceScriptRule; private set => m_applicationPrefernceScriptRule = value; }


        private KeyBoardShortcutRule m_keyBoardShortcut;

        public KeyBoardShortcutRule KeyBoardShortcut { get => m_keyBoardShortcut; private set => m_keyBoardShortcut = value; }



        private ApplicationFolderPathRule m_applicationFolderPath;

        public ApplicationFolderPathRule ApplicationFolderPath { get => m_applicationFolderPath; private set => m_applicationFolderPath = value; }

        private ControlersRule m_controlers;

        public ControlersRule Controlers { get => m_controlers; private set => m_controlers = value; }
        private ExternalHardwareRule m_externalHardware;

        public ExternalHardwareRule ExternalHardware { get => m_externalHardware; private set => m_externalHardware = value; }

        /// <summary>
        /// The body runs after Feature's constructor, so ElementNamespace already holds whatever
        /// the base set from these arguments, and each child receives that value. All fifteen
        /// properties are assigned here; if a child constructor throws, no instance of this class
        /// is returned, so a caller never sees a partly filled root.
        /// </summary>
        public ModifyApplicationPreferenceRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            // Each line follows one pattern: rule text from DynamicUiData_RuleMatrix, element name
            // from ElementNames and namespace from this node. The two keys must name the same
            // child; pairing one child's text with another's name would give that node the wrong
            // label.
            GeneralSettings = new GeneralSettingsRule(DynamicUiData_RuleMatrix.GeneralSettings, ElementNames.GeneralSettings, ElementNamespace);
            SaveOptions = new SaveOptionsRule(DynamicUiData_RuleMatrix.SaveOptions, ElementNames.SaveOptions, ElementNamespace);
            // The property is HandleUserLevels but the name key is ElementNames.HandleUserLevel,
            // in the singular, so the keys do not have to match the property name exactly.
            HandleUserLevels = new HandleUserLevelsRule(DynamicUiData_RuleMatrix.HandleUserLevels, ElementNames.HandleUserLevel, ElementNamespace);
            ConfigureJobList = new ConfigureJobListRule(DynamicUiData_RuleMatrix.ConfigureJobList, ElementNames.ConfigureJobList, ElementNamespace);
            CameraSettings = new CameraSettingsRule(DynamicUiData_RuleMatrix.CameraSettings, ElementNames.CameraSettings, ElementNamespace);
            TwoDCanvasSettings = new TwoDCanvasSettingsRule(DynamicUiData_RuleMatrix.TwoDCanvasSettings, ElementNames.TwoDCanvasSettings, ElementNamespace);
            ThreeDCanvasSettings = new ThreeDCanvasSettingsRule(DynamicUiData_RuleMatrix.ThreeDCanvasSettings, ElementNames.ThreeDCanvasSettings, ElementNamespace);
            KeyBoardShortcut = new KeyBoardShortcutRule(DynamicUiData_RuleMatrix.KeyBoardShortcut, ElementNames.KeyBoardShortcut, ElementNamespace);
            ApplicationFolderPath = new ApplicationFolderPathRule(DynamicUiData_RuleMatrix.ApplicationFolderPath, ElementNames.ApplicationFolderPath, ElementNamespace);
            Controlers = new ControlersRule(DynamicUiData_RuleMatrix.Controlers, ElementNames.Controlers, ElementNamespace);
            ExternalHardware = new ExternalHardwareRule(DynamicUiData_RuleMatrix.ExternalHardware, ElementNames.ExternalHardware, ElementNamespace);


            // These four assignments come after the others and in a different order from the field
            // declarations. No child here reads a sibling, so reordering these lines does not
            // change which node each property holds.
            LaserSettings = new LaserSettingsRule(DynamicUiData_RuleMatrix.LaserSettings, ElementNames.LaserSettings, ElementNamespace);
            Transformation = new TransformationRule(DynamicUiData_RuleMatrix.Transformation, ElementNames.Transformation, ElementNamespace);
            MarkingArea = new MarkingAreaRule(DynamicUiData_RuleMatrix.MarkingArea, ElementNames.MarkingArea, ElementNamespace);
            ScriptEdit = new ApllicationPrefernceScriptRule(DynamicUiData_RuleMatrix.ScriptEdit, ElementNames.ScriptEdit, ElementNamespace);

        }
    }

    /// <summary>
    /// Empty subclass whose only role is to give this node its own type; its constructor forwards
    /// text, name and parent namespace to Feature unchanged. The other empty rule classes in this
    /// file work the same way and differ only in the keys their parent passes in.
    /// </summary>
    public class SaveOptionsRule : Feature
    {
        public SaveOptionsRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }


    }

    public class HandleUserLevelsRule : Feature
    {
        public HandleUserLevelsRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }

    }

    public class ConfigureJobListRule : Feature
    {
        public ConfigureJobListRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    public class CameraSettingsRule : Feature
    {
        public CameraSettingsRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    public class TwoDCanvasSettingsRule : Feature
    {
        public TwoDCanvasSettingsRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    public class ThreeDCanvasSettingsRule : Feature
    {
        public ThreeDCanvasSettingsRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    public class KeyBoardShortcutRule : Feature
    {
        public KeyBoardShortcutRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    public class ApplicationFolderPathRule : Feature
    {
        public ApplicationFolderPathRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    public class ControlersRule : Feature
    {
        public ControlersRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    public class ExternalHardwareRule : Feature
    {
        public ExternalHardwareRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }
    /// <summary>
    /// Intermediate node for script settings with five children built the same way as the root's
    /// children. The root creates one instance of it as ScriptEdit, so these five sit one level
    /// lower and receive this node's ElementNamespace, not the root's.
    /// </summary>
    public class ApllicationPrefernceScriptRule : Feature
    {
        public ApllicationPrefernceScriptRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            // These assignments can use ElementNamespace even though the fields and properties are
            // declared further down. The base constructor has already run, and member declaration
            // order has no effect on when uninitialised fields get their values.
            PrescriptFilePath = new PrescriptFilePathRule(DynamicUiData_RuleMatrix.PrescriptFilePath, ElementNames.PrescriptFilePath, ElementNamespace);
            PostscriptFilePath = new PostscriptFilePathRule(DynamicUiData_RuleMatrix.PostscriptFilePath, ElementNames.PostscriptFilePath, ElementNamespace);
            // The two EnableForAll nodes are separate leaves from the file path nodes, so the pre
            // and post script settings each have one path node and one flag node.
            PrescriptEnableForAll = new PrescriptEnableForAllRule(DynamicUiData_RuleMatrix.PrescriptEnableForAll, ElementNames.PrescriptEnableForAll, ElementNamespace);
            PostscriptEnableForAll = new PostscriptEnableForAllRule(DynamicUiData_RuleMatrix.PostscriptEnableForAll, ElementNames.PostscriptEnableForAll, ElementNamespace);
            DefaultscriptFilePath = new DefaultscriptFilePathRule(DynamicUiData_RuleMatrix.DefaultscriptFilePath, ElementNames.DefaultscriptFilePath, ElementNamespace);

        }

        private PrescriptFilePathRule m_prescriptFilePath;
        public PrescriptFilePathRule PrescriptFilePath { get => m_prescriptFilePath; private set => m_prescriptFilePath = value; }

        private PostscriptFilePathRule m_postscriptFilePath;

        public PostscriptFilePathRule PostscriptFilePath { get => m_postscriptFilePath; private set => m_postscriptFilePath = value; }

        private PrescriptEnableForAllRule m_prescriptEnableForAll;
        public PrescriptEnableForAllRule PrescriptEnableForAll { get => m_prescriptEnableForAll; private set => m_prescriptEnableForAll = value; }

        private PostscriptEnableForAllRule m_postscriptEnableForAll;
        public PostscriptEnableForAllRule PostscriptEnableForAll { get => m_postscriptEnableForAll; private set => m_postscriptEnableForAll = value; }

        private DefaultscriptFilePathRule m_defaultscriptFilePath;
        public DefaultscriptFilePathRule DefaultscriptFilePath { get => m_defaultscriptFilePath; private set => m_defaultscriptFilePath = value; }

    }

    /// <summary>
    /// Leaf for the pre script path. Like the four siblings below it, it is created only by
    /// ApllicationPrefernceScriptRule.
    /// </summary>
    public class PrescriptFilePathRule : Feature
    {
        public PrescriptFilePathRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }
    public class PostscriptFilePathRule : Feature
    {
        public PostscriptFilePathRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    public class PrescriptEnableForAllRule : Feature
    {
        public PrescriptEnableForAllRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }
    public class PostscriptEnableForAllRule : Feature
    {
        public PostscriptEnableForAllRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }
    public class DefaultscriptFilePathRule : Feature
    {
        public DefaultscriptFilePathRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
        }
    }
    /// <summary>
    /// Two-level chain: ProfileRule owns a single LaserProfileRule, which in turn owns the
    /// AddRemove, Modify and Rename nodes, giving three levels from ProfileRule down.
    /// </summary>
    public class ProfileRule : Feature
    {
        public ProfileRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            // The child takes this node's ElementNamespace, and its own children then take the
            // child's. Namespaces therefore nest in the order the constructors run: ProfileRule,
            // then LaserProfileRule, then its three children.
            LaserProfile = new LaserProfileRule(DynamicUiData_RuleMatrix.LaserProfile, ElementNames.LaserProfile, ElementNamespace);
        }

        private LaserProfileRule m_laserProfile;

        public LaserProfileRule LaserProfile { get => m_laserProfile; private set => m_laserProfile = value; }


    }
    /// <summary>
    /// Middle node of the profile chain, holding the three operations allowed on a laser profile as
    /// separate child rules.
    /// </summary>
    public class LaserProfileRule : Feature
    {
        public LaserProfileRule(string ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
             {
            // All three children share this node's ElementNamespace as their parent namespace and
            // differ only in their DynamicUiData_RuleMatrix text and ElementNames name.
            AddRemove = new AddRemoveRule(DynamicUiData_RuleMatrix.AddRemove, ElementNames.AddRemove, ElementNamespace);
            Modify = new ModifyRule(DynamicUiData_RuleMatrix.Modify, ElementNames.Modify, ElementNamespace);
            Rename = new RenameRule(DynamicUiData_RuleMatrix.Rename, ElementNames.Rename, ElementNamespace);
        }

        private AddRemoveRule m_addRemove;

        public AddRemoveRule AddRemove { get => m_addRemove; private set => m_addRemove = value; }

        private ModifyRule m_modify;

        public ModifyRule Modify { get => m_modify; private set => m_modify = value; }

        /// <summary>
        /// The field is named m_renameProfile while the property is Rename; both refer to the same
        /// node, which is filled from the Rename keys.
        /// </summary>
        private RenameRule m_renameProfile;

        public RenameRule Rename { get => m_renameProfile; private set => m_renameProfile = value; }


    }

    /// <summary>
    /// Root of the project content subtree with eleven children. The constructor below creates them
    /// in the same order as the properties are declared.
    /// </summary>
    public class ProjectContentRule : Feature
    {

        private TwoDImageRule m_twoDImage;
        public TwoDImageRule TwoDImage { get => m_twoDImage; private set => m_twoDImage = value; }

        private ThreeDImageRule m_threeDImage;
        public ThreeDImageRule ThreeDImage { get => m_threeDImage; private set => m_threeDImage = value; }

        private ScanScriptRule m_scanScript;
        public ScanScriptRule ScanScript { get => m_scanScript; private set => m_scanScript = value; }

        private TilingRule m_tiling;
        public TilingRule Tiling { get => m_tiling; private set => m_tiling = value; }

        private TrayRule m_tray;
        public TrayRule Tray { get => m_tray; private set => m_tray = value; }

        private DatabaseRule m_database;
        public DatabaseRule Database { get => m_database; private set => m_database = value; }

        private DllViewerRule m_dllViewer;

        public DllViewerRule DllViewer { get => m_dllViewer; private set => m_dllViewer = value; }

        /// <summary>
        /// The field name starts with a capital letter, unlike the others, but it works the same
        /// way: private storage behind a property with a private setter.
        /// </summary>
        private EngravingRule m_Engraving;
        public EngravingRule Engraving { get => m_Engraving; private set => m_Engraving = value; }

        private SurfaceMarkingRule m_surfaceMarking;

        public SurfaceMarkingRule SurfaceMarking { get => m_surfaceMarking; private set => m_surfaceMarking = value; }
        private HardwareRule m_hardware;
        public HardwareRule Hardware { get => m_hardware; private set => m_hardware = value; }

        private ToolPathRule m_toolPath;
        public ToolPathRule ToolPath { get => m_toolPath; private set => m_toolPath = value; }

        /// <summary>
        /// As with the other parents, this body runs after Feature's constructor, so
        /// ElementNamespace is already set. Each property here is assigned once, and the private
        /// setters stop outside callers from replacing a child.
        /// </summary>
        public ProjectContentRule(string  ruleText, string ruleName, string parentNamespace) : base(ruleText, ruleName, parentNamespace)
        {
            // The same key pattern applies to each line here. TwoDImage, for example, reads
            // DynamicUiData_RuleMatrix.TwoDImage and ElementNames.TwoDImage and receives this
            // node's namespace.
            TwoDImage = new TwoDImageRule(DynamicUiData_RuleMatrix.TwoDImage, ElementNames.TwoDImage, ElementNamespace);
            ThreeDImage = new ThreeDImageRule(DynamicUiData_RuleMatrix.ThreeDImage, ElementNames.ThreeDImage, ElementNamespace);
            ScanScript = new ScanScriptRule(DynamicUiData_RuleMatrix.ScanScript, ElementNames.ScanScript, ElementNamespace);
            Tiling = new TilingRule(DynamicUiData_RuleMatrix.Tiling, ElementNames.Tiling, ElementNamespace);
            Tray = new TrayRule(DynamicUiData_RuleMatrix.Tray, ElementNames.Tray, ElementNamespace);
            Database = new DatabaseRule(DynamicUiData_RuleMatrix.Database, ElementNames.Database, ElementNamespace);
            DllViewer = new DllViewerRule(DynamicUiData_RuleMatrix.DllViewer, ElementNames.DllViewer, ElementNamespace);
            Engraving = new EngravingRule(DynamicUiData_RuleMatrix.Engraving, ElementNames.Engraving, ElementNamespace);
            SurfaceMarking = new SurfaceMarkingRule(DynamicUiData_RuleMatrix.SurfaceMarking, ElementNames.SurfaceMarking, ElementNamespace);
            Hardware = new HardwareRule(DynamicUiData_RuleMatrix.Hardware, ElementNames.Hardware, ElementNamespace);
            ToolPath = new ToolPathRule(DynamicUiData_RuleMatrix.ToolPath, ElementNames.ToolPath, ElementNamespace);
        }
    }
}
