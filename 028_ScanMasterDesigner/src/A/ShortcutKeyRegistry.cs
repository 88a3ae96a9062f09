/*
 * Holds a set of shortcut keys keyed by name, filled once by the static constructor calling
 * Initialize when the class is first used. Each Add wraps a name, a CustomKeyGesture and an
 * enabled flag into a ShortcutKey. Names come from CAL.A strings, and keys, modifiers and flags
 * come from DAL.A values. ShortcutKeys hands out the live dictionary, so changes made by any
 * caller are seen by every other user.
 */
namespace A {
    using ScanMaster.Data;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;

    internal static class ShortcutKeyRegistry {
        /// <summary>
        /// Initialized before the static constructor body runs, so Initialize can add to it.
        /// </summary>
        private static Dictionary<string, ScanMasterDesigner.Framework.ShortcutKey> shortcutKeys 
            = new Dictionary<string, ScanMasterDesigner.Framework.ShortcutKey>();

        static ShortcutKeyRegistry() {
            Initialize();
        }

        public static Dictionary<string, ScanMasterDesigner.Framework.ShortcutKey> ShortcutKeys {
            get {
                try {
                    return shortcutKeys;
                } catch (Exception ex) {
                    CBL.C(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate name. The exception is passed to CBL.B and
        /// rethrown, and a throw during static initialization leaves the type unusable.
        /// </summary>
        private static void Add(string name, ScanMasterDesigner.Framework.Wpf.CustomKeyGesture gesture, bool isEnabled) {
            try {
                shortcutKeys.Add(name, new ScanMasterDesigner.Framework.ShortcutKey(name, gesture, isEnabled));
            } catch (Exception ex) {
                CBL.B(ex, new object[] { name, gesture, isEnabled });
                throw;
            }
        }

        private static void Initialize() {
            try {
                Add(CAL.A(19760), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)DAL.A(5476), (ModifierKeys)DAL.A(5480)), DAL.A(5484) != 0);
                Add(CAL.A(19201), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)DAL.A(5488), (ModifierKeys)DAL.A(5492)), DAL.A(5496) != 0);
                Add(CAL.A(19120), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)DAL.A(5500), (ModifierKeys)DAL.A(5504)), DAL.A(5508) != 0);
                // The last gesture is built from a key alone, without modifiers.
                Add(CAL.A(20066), new ScanMasterDesigner.Framework.Wpf.CustomKeyGesture((Key)DAL.A(5512)), DAL.A(5516) != 0);
            } catch (Exception ex) {
                CBL.C(ex);
                throw;
            }
        }
    }
}
