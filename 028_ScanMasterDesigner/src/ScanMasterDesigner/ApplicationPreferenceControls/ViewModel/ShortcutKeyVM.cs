/*
 * View model for one shortcut entry: it pairs a ShortcutKey with the editor service that resolves
 * the key gesture currently assigned to that key's command. Both inputs are set by the constructor
 * and kept in the base class's property store. Command, KeyGesture, Shortcut and IsCustomizable
 * hold nothing of their own and are recomputed from the stored ShortcutKey on each read. Every
 * accessor logs any exception through CBL.LOG and rethrows it.
 */
using System;
using System.Windows.Input;

using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using A;


namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    public class ShortcutKeyVM : PropertyStoreViewModelBase
    {
        #region [ Constructors ]

        /// <summary>
        /// Both values are required for the read-only properties, which dereference ShortcutKey and
        /// ShortcutCommandEditorService without null checks.
        /// </summary>
        public ShortcutKeyVM(IShortcutCommandEditorServices shortcutCommandEditorService, ShortcutKey shortcutKey)
        {
            ShortcutCommandEditorService = shortcutCommandEditorService;
            ShortcutKey                  = shortcutKey;
        }
        #endregion

        #region [ Properties ]

        public IShortcutCommandEditorServices ShortcutCommandEditorService
        {
            get
            {
                try
                {
                    // The value lives in the base class's store rather than a backing field. The
                    // bare throw below rethrows the exception with its original stack trace.
                    return GetFromStore(() => ShortcutCommandEditorService);
                }
                catch (Exception ex)
                {
                    CBL.LOG(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => ShortcutCommandEditorService, value);
                }
                catch (Exception ex)
                {
                    CBL.LOG(ex, this, value);
                    throw;
                }
            }
        }

        public ShortcutKey ShortcutKey
        {
            get
            {
                try
                {
                    return GetFromStore(() => ShortcutKey);
                }
                catch (Exception ex)
                {
                    CBL.LOG(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => ShortcutKey, value);
                }
                catch (Exception ex)
                {
                    CBL.LOG(ex, this, value);
                    throw;
                }
            }
        }

        public string Command
        {
            get
            {
                try
                {
                    // If ShortcutKey is null, the NullReferenceException is logged and rethrown
                    // rather than returning null.
                    return ShortcutKey.Command;
                }
                catch (Exception ex)
                {
                    CBL.LOG(ex, this);
                    throw;
                }
            }
        }

        public CustomKeyGesture KeyGesture
        {
            get
            {
                try
                {
                    // A null or empty command returns null without calling the service. Otherwise
                    // the service is asked on every read, so a reassigned shortcut shows without
                    // rebuilding this object.
                    if (!string.IsNullOrEmpty(ShortcutKey.Command))
                        return ShortcutCommandEditorService.GetAssignedShortcut(ShortcutKey.Command);
                    return null;
                }
                catch (Exception ex)
                {
                    CBL.LOG(ex, this);
                    throw;
                }
            }
        }

        public string Shortcut
        {
            get
            {
                try
                {
                    // KeyGesture may be null here when the command is empty, and KeysToString
                    // receives that null unchanged.
                    return ShortcutKey.KeysToString(KeyGesture);
                }
                catch (Exception ex)
                {
                    CBL.LOG(ex, this);
                    throw;
                }
            }
        }

        public bool IsCustomizable
        {
            get
            {
                try
                {
                    // Passes through the key's own flag, so the view model adds no rule of its
                    // own.
                    return ShortcutKey.Customizable;
                }
                catch (Exception ex)
                {
                    CBL.LOG(ex, this);
                    throw;
                }
            }
        }

        #endregion
    }
}
