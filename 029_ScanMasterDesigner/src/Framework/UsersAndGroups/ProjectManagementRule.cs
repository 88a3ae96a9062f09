/*
 * Builds the project-management part of a permission tree out of Feature objects.
 * ProjectManagementRule creates ten child rules in its constructor. Two of them,
 * ModifyProjectElementRule and ProjectPropertiesRule, create their own children the same way, and
 * ProjectPropertiesRule's ModifyProjectPropertiesRule adds a third level of six more, so
 * constructing the top rule builds every rule below it at once. Each child is made from display
 * text read from Lans, a rule name and its creator's ParentNamespace, and is exposed through a
 * public property with a private setter. Every accessor hands exceptions to HEL with this
 * instance, plus the value in setters, and rethrows them.
 */
using A;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Root of this file's tree: one new ProjectManagementRule creates 10 direct children plus 4 +
    /// 2 + 6 deeper ones, 22 child Feature objects in all, through the nested constructors.
    /// </summary>
    public class ProjectManagementRule : Feature
    {
        #region Field Hiding

        /// <summary>
        /// One backing field per direct child, ten in all; the constructor fills every one and
        /// nothing else in this class writes them.
        /// </summary>
        private CreateProjectRule _createProject;
        private SaveProjecRule _saveProject;
        private OpenProjectByBrowsingRule _openProjectbyBrowsing;
        private OpenJobListFilesOnlyRule _openJobListFilesOnly;
        private ExportProjecRule _exportProject;
        private LaunchScanScriptAssistantRule _launchScanScriptAssistant;
        private ModifyProjectElementRule _modifyProjectElements;
        private DownloadProjectRule _downloadProject;
        private CloseProjectRule _closeProject;
        private ProjectPropertiesRule _projectProperties;

        #endregion
        #region Constructor

        /// <summary>
        /// Steps run in order, each child fully built before the next starts; if any nested
        /// constructor throws, the exception leaves this constructor and no ProjectManagementRule
        /// is returned.
        /// </summary>
        public ProjectManagementRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            // ParentNamespace is the base property, read after Feature's constructor has run with
            // parentNamespace; every direct child gets that value and a name prefixed Project.,
            // e.g. Project.CreateProject.
            this.CreateProject = new CreateProjectRule(Lans.DynamicUiData_RuleMatrix_CreateProject, "Project.CreateProject",ParentNamespace);
            this.SaveProject = new SaveProjecRule(Lans.DynamicUiData_RuleMatrix_SaveProject, "Project.SaveProject",ParentNamespace);
            this.OpenProjectbyBrowsing = new OpenProjectByBrowsingRule(Lans.DynamicUiData_RuleMatrix_OpenProjectbyBrowsing, "Project.OpenProjectbyBrowsing",ParentNamespace);
            this.OpenJobListFilesOnly = new OpenJobListFilesOnlyRule(Lans.DynamicUiData_RuleMatrix_OpenJobListFilesOnly, "Project.OpenJobListFilesOnly",ParentNamespace);
            this.ExportProject = new ExportProjecRule(Lans.DynamicUiData_RuleMatrix_ExportProject, "Project.ExportProject",ParentNamespace);
            // The property is named LaunchScanScript, while the field, the class and the rule name
            // all say LaunchScanScriptAssistant.
            this.LaunchScanScript = new LaunchScanScriptAssistantRule(Lans.DynamicUiData_RuleMatrix_LaunchScanScriptAssistant, "Project.LaunchScanScriptAssistant",ParentNamespace);
            // ModifyProjectElementRule builds its four element rules inside its own constructor
            // before this assignment completes.
            this.ModifyProjectElements = new ModifyProjectElementRule(Lans.DynamicUiData_RuleMatrix_ModifyProjectElements, "Project.ModifyProjectElements",ParentNamespace);
            this.DownloadProject = new DownloadProjectRule(Lans.DynamicUiData_RuleMatrix_DownloadProject, "Project.DownloadProject",ParentNamespace);
            this.CloseProject = new CloseProjectRule(Lans.DynamicUiData_RuleMatrix_CloseProject, "Project.CloseProject",ParentNamespace);
            // ProjectPropertiesRule creates ViewProjectPropertiesRule and
            // ModifyProjectPropertiesRule, and the latter creates six more, so this one line adds
            // eight rules beyond the one it assigns.
            this.ProjectProperties = new ProjectPropertiesRule(Lans.DynamicUiData_RuleMatrix_ProjectProperties, "Project.ProjectProperties",ParentNamespace);
        }

        #endregion
        #region Properties

        /// <summary>
        /// The getter keeps returning the instance made in the constructor, because the setter is
        /// private and only the constructor calls it.
        /// </summary>
        public CreateProjectRule CreateProject
        {
            // Any exception goes to HEL.A with this instance; the bare throw then rethrows it with
            // its original stack trace rather than starting a new one.
            get
            {
                try
                {
                    return this._createProject;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            // On failure HEL.D gets the exception, this instance and the value being stored, then
            // the exception is rethrown unchanged.
            private set
            {
                try
                {
                    this._createProject = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Typed as SaveProjecRule, the class name as declared below; the property and the rule
        /// name use the full word SaveProject.
        /// </summary>
        public SaveProjecRule SaveProject
        {
            get
            {
                try
                {
                    return this._saveProject;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._saveProject = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Property spelling OpenProjectbyBrowsing, with lower-case b, matches the rule name
        /// string, while the class is OpenProjectByBrowsingRule.
        /// </summary>
        public OpenProjectByBrowsingRule OpenProjectbyBrowsing
        {
            get
            {
                try
                {
                    return this._openProjectbyBrowsing;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._openProjectbyBrowsing = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the child created with the rule name Project.OpenJobListFilesOnly; like most
        /// siblings it is a leaf with no children.
        /// </summary>
        public OpenJobListFilesOnlyRule OpenJobListFilesOnly
        {
            get
            {
                try
                {
                    return this._openJobListFilesOnly;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._openJobListFilesOnly = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Typed as ExportProjecRule, as declared below; its rule name is Project.ExportProject.
        /// </summary>
        public ExportProjecRule ExportProject
        {
            get
            {
                try
                {
                    return this._exportProject;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._exportProject = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns the child stored in _launchScanScriptAssistant; callers reach it as
        /// LaunchScanScript.
        /// </summary>
        public LaunchScanScriptAssistantRule LaunchScanScript
        {
            get
            {
                try
                {
                    return this._launchScanScriptAssistant;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._launchScanScriptAssistant = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Unlike most siblings this child is itself a parent: its own properties expose four
        /// element rules.
        /// </summary>
        public ModifyProjectElementRule ModifyProjectElements
        {
            get
            {
                try
                {
                    return this._modifyProjectElements;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._modifyProjectElements = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the leaf child named Project.DownloadProject.
        /// </summary>
        public DownloadProjectRule DownloadProject
        {
            get
            {
                try
                {
                    return this._downloadProject;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._downloadProject = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the leaf child named Project.CloseProject.
        /// </summary>
        public CloseProjectRule CloseProject
        {
            get
            {
                try
                {
                    return this._closeProject;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._closeProject = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Entry to a two-level subtree: ProjectProperties.ModifyProjectProperties.LaserSettings,
        /// for example, reaches a rule three steps below this class.
        /// </summary>
        public ProjectPropertiesRule ProjectProperties
        {
            get
            {
                try
                {
                    return this._projectProperties;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._projectProperties = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        

        #endregion

    }

    #region Child Security rules


    /// <summary>
    /// Leaf rules for the direct children of ProjectManagementRule; each constructor only forwards
    /// its three strings to Feature and adds no state.
    /// </summary>
    public class CreateProjectRule : Feature
    {
        #region Constructor

        public CreateProjectRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class OpenProjectByBrowsingRule : Feature
    {
        #region Constructor

        public OpenProjectByBrowsingRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class OpenJobListFilesOnlyRule : Feature
    {
        #region Constructor

        public OpenJobListFilesOnlyRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    /// <summary>
    /// Declared as SaveProjecRule; the property and constructor in ProjectManagementRule refer to
    /// it by this exact spelling.
    /// </summary>
    public class SaveProjecRule : Feature
    {
        #region Constructor

        public SaveProjecRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class ExportProjecRule : Feature
    {
        #region Constructor

        public ExportProjecRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class LaunchScanScriptAssistantRule : Feature
    {
        #region Constructor

        public LaunchScanScriptAssistantRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class DownloadProjectRule : Feature
    {
        #region Constructor

        public DownloadProjectRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class CloseProjectRule : Feature
    {
        #region Constructor

        public CloseProjectRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }
    #endregion
    #region Modify Project Element


    /// <summary>
    /// Second-level parent, created by ProjectManagementRule with the name
    /// Project.ModifyProjectElements; it holds four element rules built in its constructor.
    /// </summary>
    public class ModifyProjectElementRule : Feature
    {
        #region Field Hiding

        /// <summary>
        /// Backing fields for the four element rules, each set once by the constructor through a
        /// private setter.
        /// </summary>
        private ElementOrderChangeRule _elementOrderChange;
        private ElementRenameRule _elementRename;
        private ElementMarkingEnableDisableRule _elementMarkingEnableDisable;
        private ElementVisibilityChangeRule _elementVisibilityChange;

        #endregion
        #region Constructor

        /// <summary>
        /// As in the parent, ParentNamespace is read after the base constructor has run, and every
        /// element rule is handed that value.
        /// </summary>
        public ModifyProjectElementRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            // Names at this level are bare strings such as ElementOrderChange, without the
            // Project. prefix used one level up.
            this.ElementOrderChange = new ElementOrderChangeRule(Lans.DynamicUiData_RuleMatrix_ElementOrderChange, "ElementOrderChange",ParentNamespace);
            this.ElementRename = new ElementRenameRule(Lans.DynamicUiData_RuleMatrix_ElementRename, "ElementRename",ParentNamespace);
            this.ElementMarkingEnableDisable = new ElementMarkingEnableDisableRule(Lans.DynamicUiData_RuleMatrix_ElementMarkingEnableDisable, "ElementMarkingEnableDisable",ParentNamespace);
            this.ElementVisibilityChange = new ElementVisibilityChangeRule(Lans.DynamicUiData_RuleMatrix_ElementVisibilityChange, "ElementVisibilityChange",ParentNamespace);
        }

        #endregion
        #region Properties

        /// <summary>
        /// Getter returns the element-order child; exceptions are passed to HEL.A with this
        /// instance and rethrown.
        /// </summary>
        public ElementOrderChangeRule ElementOrderChange
        {
            get
            {
                try
                {
                    return this._elementOrderChange;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            // Private, so the four element rules are fixed once construction ends; a failure goes
            // to HEL.D with the value before the rethrow.
            private set
            {
                try
                {
                    this._elementOrderChange = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the rule named ElementRename.
        /// </summary>
        public ElementRenameRule ElementRename
        {
            get
            {
                try
                {
                    return this._elementRename;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._elementRename = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the rule named ElementMarkingEnableDisable.
        /// </summary>
        public ElementMarkingEnableDisableRule ElementMarkingEnableDisable
        {
            get
            {
                try
                {
                    return this._elementMarkingEnableDisable;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._elementMarkingEnableDisable = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the rule named ElementVisibilityChange, last of the four element children.
        /// </summary>
        public ElementVisibilityChangeRule ElementVisibilityChange
        {
            get
            {
                try
                {
                    return this._elementVisibilityChange;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._elementVisibilityChange = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        

        #endregion

    }

    #region Element Security Rules


    /// <summary>
    /// Leaf element rules: each only forwards text, name and namespace to Feature.
    /// </summary>
    public class ElementOrderChangeRule : Feature
    {
        #region Constructor

        public ElementOrderChangeRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class ElementRenameRule : Feature
    {
        #region Constructor

        public ElementRenameRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class ElementMarkingEnableDisableRule : Feature
    {
        #region Constructor

        public ElementMarkingEnableDisableRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class ElementVisibilityChangeRule : Feature
    {
        #region Constructor

        public ElementVisibilityChangeRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    #endregion
    #endregion
    #region Project Properties



    /// <summary>
    /// Second-level parent created by ProjectManagementRule as Project.ProjectProperties; it splits
    /// into a view rule and a modify rule, and only the modify rule has children.
    /// </summary>
    public class ProjectPropertiesRule : Feature
    {
        #region Field Hiding

        /// <summary>
        /// Backing fields for the two children, written only in the constructor.
        /// </summary>
        private ViewProjectPropertiesRule _viewProjectProperties;
        private ModifyProjectPropertiesRule _modifyProjectProperties;

        #endregion
        #region Constructor

        /// <summary>
        /// The view rule is created before the modify rule; building ModifyProjectPropertiesRule
        /// also builds its six settings rules before this constructor returns.
        /// </summary>
        public ProjectPropertiesRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            // Bare rule names again, ViewProjectProperties and ModifyProjectProperties, each given
            // this rule's ParentNamespace.
            this.ViewProjectProperties = new ViewProjectPropertiesRule(Lans.DynamicUiData_RuleMatrix_ViewProjectProperties, "ViewProjectProperties",ParentNamespace);
            this.ModifyProjectProperties = new ModifyProjectPropertiesRule(Lans.DynamicUiData_RuleMatrix_ModifyProjectProperties, "ModifyProjectProperties",ParentNamespace);
        }

        #endregion
        #region Properties

        /// <summary>
        /// Leaf child; getter failures go to HEL.A and are rethrown.
        /// </summary>
        public ViewProjectPropertiesRule ViewProjectProperties
        {
            get
            {
                try
                {
                    return this._viewProjectProperties;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._viewProjectProperties = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Parent child whose six settings rules are reachable through its properties, e.g.
        /// ModifyProjectProperties.EmbedFont.
        /// </summary>
        public ModifyProjectPropertiesRule ModifyProjectProperties
        {
            get
            {
                try
                {
                    return this._modifyProjectProperties;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            // Private setter; HEL.D receives the exception, this instance and the value, then the
            // exception is rethrown.
            private set
            {
                try
                {
                    this._modifyProjectProperties = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
       

        #endregion

    }

    #region Project Properties Child rules


    /// <summary>
    /// Leaf rule under ProjectPropertiesRule that only forwards its strings to Feature.
    /// </summary>
    public class ViewProjectPropertiesRule : Feature
    {
        #region Constructor

        public ViewProjectPropertiesRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }
    #endregion
    #region Modified Project Properties Child rules


    /// <summary>
    /// Third-level parent, created by ProjectPropertiesRule as ModifyProjectProperties; it holds
    /// six settings rules, all leaves.
    /// </summary>
    public class ModifyProjectPropertiesRule : Feature
    {
        #region Field Hiding

        /// <summary>
        /// Backing fields for the six settings rules; _scriptEdit is of type ScriptRule.
        /// </summary>
        private GeneralSettingsRule _generalSettings;
        private LaserSettingsRule _laserSettings;
        private TransformationRule _transformation;
        private MarkingAreaRule _markingArea;
        private ScriptRule _scriptEdit;
        private EmbedFontRule _embedFont;

        #endregion
        #region Constructor

        /// <summary>
        /// Creates the six children in a fixed order, each with a bare rule name and this rule's
        /// ParentNamespace: general, laser, transformation, marking area, script, embed font.
        /// </summary>
        public ModifyProjectPropertiesRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            this.GeneralSettings = new GeneralSettingsRule(Lans.DynamicUiData_RuleMatrix_GeneralSettings, "GeneralSettings",ParentNamespace);
            this.LaserSettings = new LaserSettingsRule(Lans.DynamicUiData_RuleMatrix_LaserSettings, "LaserSettings",ParentNamespace);
            this.Transformation = new TransformationRule(Lans.DynamicUiData_RuleMatrix_Transformation, "Transformation",ParentNamespace);
            this.MarkingArea = new MarkingAreaRule(Lans.DynamicUiData_RuleMatrix_MarkingArea, "MarkingArea",ParentNamespace);
            // Property and rule name are ScriptEdit, but the class is ScriptRule.
            this.ScriptEdit = new ScriptRule(Lans.DynamicUiData_RuleMatrix_ScriptEdit, "ScriptEdit",ParentNamespace);
            // Uses EmbedFontRule with the rule name EmbedFont.
            this.EmbedFont = new EmbedFontRule(Lans.DynamicUiData_RuleMatrix_EmbedFont, "EmbedFont",ParentNamespace);
        }

        #endregion
        #region Properties

        /// <summary>
        /// Holds the rule named GeneralSettings; getter and setter follow the same HEL-then-rethrow
        /// pattern as every property here.
        /// </summary>
        public GeneralSettingsRule GeneralSettings
        {
            get
            {
                try
                {
                    return this._generalSettings;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._generalSettings = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the rule named LaserSettings.
        /// </summary>
        public LaserSettingsRule LaserSettings
        {
            get
            {
                try
                {
                    return this._laserSettings;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._laserSettings = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        public TransformationRule Transformation
        {
            get
            {
                try
                {
                    return this._transformation;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._transformation = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        public MarkingAreaRule MarkingArea
        {
            get
            {
                try
                {
                    return this._markingArea;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._markingArea = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Typed ScriptRule; callers reach it as ScriptEdit.
        /// </summary>
        public ScriptRule ScriptEdit
        {
            get
            {
                try
                {
                    return this._scriptEdit;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._scriptEdit = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the EmbedFontRule instance named EmbedFont, last of the six.
        /// </summary>
        public EmbedFontRule EmbedFont
        {
            get
            {
                try
                {
                    return this._embedFont;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    this._embedFont = value;
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }
        

        #endregion

    }



    /// <summary>
    /// Leaf settings rules under ModifyProjectPropertiesRule; none adds fields or behaviour beyond
    /// Feature's constructor.
    /// </summary>
    public class GeneralSettingsRule : Feature
    {
        #region Constructor

        public GeneralSettingsRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class LaserSettingsRule : Feature
    {
        #region Constructor

        public LaserSettingsRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class TransformationRule : Feature
    {
        #region Constructor

        public TransformationRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    public class MarkingAreaRule : Feature
    {
        #region Constructor

        public MarkingAreaRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    /// <summary>
    /// Leaf rule with the same constructor shape as the others, forwarding its three strings to
    /// Feature.
    /// </summary>
    public class EmbedFontsRule : Feature
    {
        #region Constructor

        public EmbedFontsRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    /// <summary>
    /// Class behind the ScriptEdit property.
    /// </summary>
    public class ScriptRule : Feature
    {
        #region Constructor

        public ScriptRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }

    /// <summary>
    /// Class behind the EmbedFont property.
    /// </summary>
    public class EmbedFontRule : Feature
    {
        #region Constructor

        public EmbedFontRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        { }

        #endregion
    }
    #endregion
    #endregion
}
