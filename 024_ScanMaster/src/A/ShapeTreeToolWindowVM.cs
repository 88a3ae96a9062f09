/*
 * A docking tool window view model for the shape tree, displayed through ShapeTreeExplorer, that
 * holds the 2D scan project editor and exposes a delete command. The command runs
 * DeleteSelectedShape, then DeleteSelection, then ExecuteEditorCommand on ScanProjectVM, so
 * ScanProjectVM has to be set before the command runs. Whether the command can run is decided by a
 * static check of the current user's UserManager feature rights. Every member reports exceptions
 * through QPK and rethrows them.
 */
namespace A
{
    using System;
    using ScanMasterDesigner.Framework.UsersAndGroups;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
    using RuleMatrix = ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix;
    using ScanMaster.Scan3D.View;
    [DataTemplateView(typeof(ShapeTreeExplorer))]
    internal sealed class ShapeTreeToolWindowVM : ToolWindowVM
    {
        public ShapeTreeToolWindowVM()
        {
            this.Name = MJJ.ToolWindow_Name_ShapeTree;
            ((ToolWindowVM)this).ContentId = QOK.A(158909);
        }

        public TwoDScanProjectEditorVM ScanProjectVM
        {
            get
            {
                try
                {
                    // A lambda naming this property is passed to the base store along with the
                    // read.
                    return this.GetFromStore<TwoDScanProjectEditorVM>(() => ScanProjectVM);
                }
                catch (global::System.Exception _exception_)
                {
                    QPK.A(_exception_, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore<TwoDScanProjectEditorVM>(() => ScanProjectVM, value);
                }
                catch (global::System.Exception _exception_)
                {
                    QPK.D(_exception_, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each read builds a new DelegateCommand. Its can-execute delegate runs the permission
        /// check each time it is queried, so the answer follows the user's rights at that moment
        /// rather than when the command was built.
        /// </summary>
        public DelegateCommand DeleteSelectedShapeCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(DeleteSelectedShape, () =>
                    {
                        try
                        {
                            return IsUserHavePermissionToEditShapeTree();
                        }
                        catch (global::System.Exception _exception_)
                        {
                            // Failures in the can-execute delegate are reported and rethrown
                            // separately from failures in building the command.
                            QPK.A(_exception_, (object)this);
                            throw;
                        }
                    });
                }
                catch (global::System.Exception _exception_)
                {
                    QPK.A(_exception_, (object)this);
                    throw;
                }
            }
        }

        private void DeleteSelection()
        {
            try
            {
                // The command type is the ROK.A result cast to EditorCommandType, and null is
                // passed as the command argument.
                this.ScanProjectVM.ExecuteEditorCommand((EditorCommandType)ROK.A(40619), null);
            }
            catch (global::System.Exception _exception_)
            {
                QPK.A(_exception_, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Static because it reads only the DesignCanvasRule.AddRemove feature from UserManager and
        /// no instance state. Each branch returns ROK.A of its own fixed argument compared with
        /// zero.
        /// </summary>
        private static bool IsUserHavePermissionToEditShapeTree()
        {
            try
            {
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.AddRemove))
                {
                    return ROK.A(40623) != 0;
                }
                else
                {
                    return ROK.A(40627) != 0;
                }
            }
            catch (global::System.Exception _exception_)
            {
                // No instance exists in this static method, so only the exception is passed, to
                // QPK.C.
                QPK.C(_exception_);
                throw;
            }
        }

        private void DeleteSelectedShape()
        {
            try
            {
                // The command's execute delegate points here, and this method forwards to
                // DeleteSelection.
                DeleteSelection();
            }
            catch (global::System.Exception _exception_)
            {
                QPK.A(_exception_, (object)this);
                throw;
            }
        }
    }
}
