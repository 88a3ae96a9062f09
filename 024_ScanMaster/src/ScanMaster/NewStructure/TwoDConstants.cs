namespace ScanMaster.NewStructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ixtador.Forms.Cad;
    using ScanMaster.Customize;
    using ScanMasterDesigner.Framework;

    /// <summary>
    /// Constants of the 2D project type.
    /// </summary>
    internal static class TwoDConstants
    {
        /// <summary>
        /// The 2D commands that the ribbon and the shortcut keys start by name: a command is named
        /// after the action it starts (a device command, a canvas operation or a shape to insert).
        /// </summary>
        internal static class UIShortcutCommand
        {
            public const string CloseActiveScanProject = "CloseActiveScanProject";

            private static readonly Type[] actionTypes = { typeof(OpenEditorImageTypes), typeof(CanvasOperation), typeof(InsertingAction), typeof(CustomInsertingType) };

            /// <summary>
            /// The shortcut keys of the 2D commands; none has a key until the user assigns one.
            /// </summary>
            public static IEnumerable<ShortcutKey> Values
            {
                get
                {
                    return actionTypes.SelectMany(type => Enum.GetNames(type)).Concat(new[] { CloseActiveScanProject }).Select(name => new ShortcutKey(name, null, true));
                }
            }

            /// <summary>
            /// The action the command starts, or null for a name that starts none.
            /// </summary>
            public static object GetAddShapeFromShortcut(string command)
            {
                foreach (Type type in actionTypes)
                {
                    if (!string.IsNullOrEmpty(command) && Enum.GetNames(type).Contains(command))
                    {
                        return Enum.Parse(type, command);
                    }
                }
                return null;
            }

            /// <summary>
            /// The value the command hands to its action: none of the 2D commands carries one.
            /// </summary>
            public static object GetValueFromShortcut(string command)
            {
                return null;
            }
        }
    }
}
