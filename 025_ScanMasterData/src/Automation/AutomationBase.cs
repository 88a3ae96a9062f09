/*
 * Defines the contract for automation objects, which write and read themselves through
 * version-tagged binary streams and can clone themselves. It also has a factory that turns an
 * AutomationObjectType into a new default instance.
 */
using System.IO;

using ScanMaster.Data.Automation.Database;
using ScanMaster.Data.Automation.DllAutomation;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Data.Project;

namespace ScanMaster.Data.Automation
{
    public abstract class AutomationBase
    {
        public abstract string VariableName { get; set; }
        public abstract AutomationObjectType AutomationObjectType { get; }

        public abstract void Serialize(BinaryWriter writer, float serializeVersion);
        public abstract void Deserialize(BinaryReader reader, float deserializeVersion);
        public abstract AutomationBase Clone();

        /// <summary>
        /// Only the Tiling object receives scanProject; the other three kinds are built without it.
        /// Any unlisted type yields null, so callers must check the result.
        /// </summary>
        public static AutomationBase CreateAutomationObject(AutomationObjectType automationObjectType, ScanProject scanProject)
        {
            switch(automationObjectType)
            {
                case AutomationObjectType.Tiling:
                    return new TilingAutomationObject(scanProject);
                case AutomationObjectType.TrayMarking:
                    return new TrayMarkingAutomationObject();
                case AutomationObjectType.DatabaseConnectivity:
                    return new DatabaseConnectionAutomationObject();
                case AutomationObjectType.DllManipulation:
                    return new DllManipulationObject();

                default:
                    return null;
            }
        }
    }
}
