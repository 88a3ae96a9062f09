/*
 * Builds a static dictionary that maps names to ShortcutKey objects. It is filled with a fixed set
 * of default gestures when the class is first used, and the same dictionary instance is exposed to
 * callers.
 */
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace A
{
    internal static class ShortcutKeyRegistry
    {
        private static Dictionary<string, ShortcutKey> registeredKeys;
        static ShortcutKeyRegistry()
        {
            ShortcutKeyRegistry.registeredKeys = new Dictionary<string, ShortcutKey>();
            // Runs once, inside the static constructor. If a registration throws, the type
            // initializer fails, and any later use of the class raises
            // TypeInitializationException.
            ShortcutKeyRegistry.RegisterDefaults();
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so a caller that adds or removes entries
        /// changes the registry for every user.
        /// </summary>
        public static Dictionary<string, ShortcutKey> ShortcutKeys
        {
            get
            {
                Dictionary<string, ShortcutKey> shortcutKeys = default;
                try
                {
                    shortcutKeys = ShortcutKeyRegistry.registeredKeys;
                    return shortcutKeys;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)shortcutKeys);
                    throw;
                }
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated name, so each name can be
        /// registered only once. The flag is passed to ShortcutKey unchanged.
        /// </summary>
        private static void AddShortcutKey(string name, CustomKeyGesture gesture, bool option)
        {
            try
            {
                ShortcutKeyRegistry.registeredKeys.Add(name, new ShortcutKey(name, gesture, option));
            }
            catch (Exception ex)
            {
                OKK.B(ex, (object)name, (object)gesture, (object)option);
                throw;
            }
        }

        private static void RegisterDefaults()
        {
            try
            {
                // The key, modifiers and flag values come from PJK.A. The fourth entry uses
                // CustomKeyGesture's key-only constructor.
                ShortcutKeyRegistry.AddShortcutKey(OJK.A(19507), new CustomKeyGesture((Key)PJK.A(7788), (ModifierKeys)PJK.A(7792)), PJK.A(7796) != 0);
                ShortcutKeyRegistry.AddShortcutKey(OJK.A(18948), new CustomKeyGesture((Key)PJK.A(7800), (ModifierKeys)PJK.A(7804)), PJK.A(7808) != 0);
                ShortcutKeyRegistry.AddShortcutKey(OJK.A(18867), new CustomKeyGesture((Key)PJK.A(7812), (ModifierKeys)PJK.A(7816)), PJK.A(7820) != 0);
                ShortcutKeyRegistry.AddShortcutKey(OJK.A(19813), new CustomKeyGesture((Key)PJK.A(7824)), PJK.A(7828) != 0);
            }
            catch (Exception ex)
            {
                OKK.C(ex);
                throw;
            }
        }
    }

}
