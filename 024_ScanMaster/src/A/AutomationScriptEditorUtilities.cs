namespace A
{
    using ScanMaster.Data.Automation;
    using ScriptEditor.Intellisense;

    /// <summary>
    /// What the script editor offers for a project's automation objects.
    /// </summary>
    internal static class AutomationScriptEditorUtilities
    {
        /// <summary>
        /// An automation object is offered as a global variable of its name and kind.
        /// </summary>
        internal static IntellisenseDataBlock CreateGenericAutomationScriptIntellisenseProperties(object automationObject)
        {
            IntellisenseDataBlock dataBlock = new IntellisenseDataBlock();
            AutomationBase automationBase = automationObject as AutomationBase;
            if (automationBase != null)
            {
                dataBlock.VariableSet.Add(new ScanScriptVariable(automationBase.VariableName, Scope.Global, 0, 0, true, automationBase.GetType().Name, string.Empty));
            }
            return dataBlock;
        }
    }
}
