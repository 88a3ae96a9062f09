namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Feature area for engraving, holding the same four rights as the other content areas.
    /// </summary>
    public class EngravingRule : Feature
    {
        private AddRemoveRule addRemove;

        private ModifyRule modify;

        private ViewRule view;

        private ExportRule export;

        public EngravingRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            this.AddRemove = new AddRemoveRule(Resources.DynamicUiData_RuleMatrix_AddRemove, StringTable.Get(46331), this.ParentNamespace);
            this.Modify = new ModifyRule(Resources.DynamicUiData_RuleMatrix_Modify, StringTable.Get(46350), this.ParentNamespace);
            this.View = new ViewRule(Resources.DynamicUiData_RuleMatrix_View, StringTable.Get(46579), this.ParentNamespace);
            this.Export = new ExportRule(Resources.DynamicUiData_RuleMatrix_Export, StringTable.Get(46588), this.ParentNamespace);
        }

        public AddRemoveRule AddRemove { get => this.addRemove; private set => this.addRemove = value; }

        public ModifyRule Modify { get => this.modify; private set => this.modify = value; }

        public ViewRule View { get => this.view; private set => this.view = value; }

        public ExportRule Export { get => this.export; private set => this.export = value; }
    }

    /// <summary>
    /// Feature area for surface marking, holding the same four rights as the other content areas.
    /// </summary>
    public class SurfaceMarkingRule : Feature
    {
        private AddRemoveRule addRemove;

        private ModifyRule modify;

        private ViewRule view;

        private ExportRule export;

        public SurfaceMarkingRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            this.AddRemove = new AddRemoveRule(Resources.DynamicUiData_RuleMatrix_AddRemove, StringTable.Get(46331), this.ParentNamespace);
            this.Modify = new ModifyRule(Resources.DynamicUiData_RuleMatrix_Modify, StringTable.Get(46350), this.ParentNamespace);
            this.View = new ViewRule(Resources.DynamicUiData_RuleMatrix_View, StringTable.Get(46579), this.ParentNamespace);
            this.Export = new ExportRule(Resources.DynamicUiData_RuleMatrix_Export, StringTable.Get(46588), this.ParentNamespace);
        }

        public AddRemoveRule AddRemove { get => this.addRemove; private set => this.addRemove = value; }

        public ModifyRule Modify { get => this.modify; private set => this.modify = value; }

        public ViewRule View { get => this.view; private set => this.view = value; }

        public ExportRule Export { get => this.export; private set => this.export = value; }
    }

    /// <summary>
    /// Feature area for hardware, holding the same four rights as the other content areas.
    /// </summary>
    public class HardwareRule : Feature
    {
        private AddRemoveRule addRemove;

        private ModifyRule modify;

        private ViewRule view;

        private ExportRule export;

        public HardwareRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            this.AddRemove = new AddRemoveRule(Resources.DynamicUiData_RuleMatrix_AddRemove, StringTable.Get(46331), this.ParentNamespace);
            this.Modify = new ModifyRule(Resources.DynamicUiData_RuleMatrix_Modify, StringTable.Get(46350), this.ParentNamespace);
            this.View = new ViewRule(Resources.DynamicUiData_RuleMatrix_View, StringTable.Get(46579), this.ParentNamespace);
            this.Export = new ExportRule(Resources.DynamicUiData_RuleMatrix_Export, StringTable.Get(46588), this.ParentNamespace);
        }

        public AddRemoveRule AddRemove { get => this.addRemove; private set => this.addRemove = value; }

        public ModifyRule Modify { get => this.modify; private set => this.modify = value; }

        public ViewRule View { get => this.view; private set => this.view = value; }

        public ExportRule Export { get => this.export; private set => this.export = value; }
    }

    /// <summary>
    /// Feature area for tool paths, holding the same four rights as the other content areas.
    /// </summary>
    public class ToolPathRule : Feature
    {
        private AddRemoveRule addRemove;

        private ModifyRule modify;

        private ViewRule view;

        private ExportRule export;

        public ToolPathRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
            this.AddRemove = new AddRemoveRule(Resources.DynamicUiData_RuleMatrix_AddRemove, StringTable.Get(46331), this.ParentNamespace);
            this.Modify = new ModifyRule(Resources.DynamicUiData_RuleMatrix_Modify, StringTable.Get(46350), this.ParentNamespace);
            this.View = new ViewRule(Resources.DynamicUiData_RuleMatrix_View, StringTable.Get(46579), this.ParentNamespace);
            this.Export = new ExportRule(Resources.DynamicUiData_RuleMatrix_Export, StringTable.Get(46588), this.ParentNamespace);
        }

        public AddRemoveRule AddRemove { get => this.addRemove; private set => this.addRemove = value; }

        public ModifyRule Modify { get => this.modify; private set => this.modify = value; }

        public ViewRule View { get => this.view; private set => this.view = value; }

        public ExportRule Export { get => this.export; private set => this.export = value; }
    }
}
