/*
 * Builds a tree of permission items for a role editing page, marks each item selected from the
 * rules of the given roles, then works out each group's state (true, false or null when mixed) and
 * expands the tree to a chosen depth. The constructor creates an unlabelled root and hangs eight
 * top-level groups under it through the Add...Rules builders. It then sets leaf and row selections
 * with getMergedSelectedFlagRecursively, recomputes group states with SetOwnSelectionStatus, and
 * expands the tree. The level commands re-run the expansion to other depths, and
 * GetRuleMatrixUpdatedValue walks the same root to produce a dictionary of rule flags. Every item
 * receives the same _isModifyModeDisable value, which is fixed once from the edit type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    using ScanMasterDesigner.Framework.Wpf;

    // View Model Class for Edit Permission Editing Page
    public partial class ViewEditPermissionVM : PropertyStoreViewModelBase
    {
        private UserRoleEditType _userRoleEditType;
        private bool _disableEditPermissions;
        /// <summary>
        /// True for every edit type except NewRoleWizard; it is passed unchanged to every
        /// FeatureItem and ChildFeatureItem built below, so all items in one tree share the same
        /// value.
        /// </summary>
        private bool _isModifyModeDisable;

        public ViewEditPermissionVM(UserRoleEditType userRoleEditType, bool disableEditPermissions, List<Role> selectedRoles)
        {
            _userRoleEditType = userRoleEditType;

            // Only the new-role wizard gets false here; any other UserRoleEditType value gives
            // true.
            _isModifyModeDisable = (userRoleEditType == UserRoleEditType.NewRoleWizard ? false : true);

            // This is hard coding as this is UI designed as per the permissin matrix document
            disableEditPermissions = _disableEditPermissions;

            // Replaced with a fresh collection on each construction; after the constructor it
            // holds exactly one item, the root built next.
            FeatureItems = new ObservableCollection<IFeatureItem>();

            // The root has no rule and no parent; it only groups the top-level sections and sits
            // at expansion level 1.
            FeatureItem first = new FeatureItem(null, null, _isModifyModeDisable);

            // The call order fixes the order of the top-level groups under the root, because each
            // builder appends its group to first.FeatureItems at its end.
            AddApplicationRules(first);
            AddProjectManagementRules(first);
            AddDeviceManageRules(first);
            AddMarkingProcessRules(first);
            AddDesignCanvasRules(first);
            AddProjectContentRules(first);
            AddProfileRules(first);
            AddRemainingRules(first);

            // The root is added only after all groups are attached, so the whole tree is complete
            // before any selection or expansion pass runs.
            FeatureItems.Add(first);

            // This sequence of method call is important

            getMergedSelectedFlagRecursively(first, selectedRoles);

            // Must run after the merge pass: leaves return the IsSelected values that the merge
            // pass just recorded, and groups fold those into true, false or null.
            SetOwnSelectionStatus(first);

            // Depth 2 expands only the root (level 1 < 2); the top-level groups at level 2 and
            // everything below them are collapsed, so only the group names show.
            ExpanIfNeeded(first, 1, 2);
        }

        /// <summary>
        /// Backed by the property store of PropertyStoreViewModelBase, so setting it goes through
        /// SetToStore rather than a plain field.
        /// </summary>
        public ObservableCollection<IFeatureItem> FeatureItems
        {
            get { return GetFromStore(() => FeatureItems); }
            set { SetToStore(() => FeatureItems, value); }
        }

        /// <summary>
        /// Depth int.MaxValue exceeds any tree level, so every non-row item is expanded.
        /// </summary>
        public DelegateCommand ViewAllItems
        {
            get
            {
                // Evaluated once when the getter runs, not each time the command is queried; a new
                // DelegateCommand is created on every read of the property.
                var canExecute = FeatureItems.Count > 0;
                // Always takes the root at index 0; the cast yields null if that entry is not a
                // FeatureItem, and ExpanIfNeeded then returns at once.
                var first = FeatureItems[0] as FeatureItem;
                return new DelegateCommand(() => ExpanIfNeeded(first, 1, int.MaxValue), () => canExecute);
            }
        }

        /// <summary>
        /// Same as the constructor's initial state: root expanded, top-level groups collapsed.
        /// </summary>
        public DelegateCommand ShowFirstLevel
        {
            get
            {
                var canExecute = FeatureItems.Count > 0;
                var first = FeatureItems[0] as FeatureItem;
                return new DelegateCommand(() => ExpanIfNeeded(first, 1, 2), () => canExecute);
            }
        }

        /// <summary>
        /// Depth 3 expands levels 1 and 2, so the top-level groups open and show their direct
        /// children, which stay collapsed.
        /// </summary>
        public DelegateCommand ShowSecondLevel
        {
            get
            {
                var canExecute = FeatureItems.Count > 0;
                var first = FeatureItems[0] as FeatureItem;
                return new DelegateCommand(() => ExpanIfNeeded(first, 1, 3), () => canExecute);
            }
        }

        /// <summary>
        /// Depth 4 expands levels 1 to 3; for example, Profile (level 2) and its LaserProfile item
        /// (level 3) open, showing AddRemove, Modify and Rename at level 4.
        /// </summary>
        public DelegateCommand ShowThirdLevel
        {
            get
            {
                var canExecute = FeatureItems.Count > 0;
                var first = FeatureItems[0] as FeatureItem;
                return new DelegateCommand(() => ExpanIfNeeded(first, 1, 4), () => canExecute);
            }
        }

        /// <summary>
        /// Starts from the root at index 0 with an empty dictionary; the dictionary returned is the
        /// same instance that UpdateRuleMatrixValueRecursively received, with whatever entries it
        /// added.
        /// </summary>
        internal Dictionary<string, bool> GetRuleMatrixUpdatedValue()
        {
            Dictionary<string, bool> ruleset = new Dictionary<string, bool>();

            IFeatureItem firstFeature = FeatureItems[0];

            // This Sequence of method call is important

            UpdateRuleMatrixValueRecursively(firstFeature, ruleset);

            return ruleset;
        }

        /// <summary>
        /// For each sub-feature of a parent feature, this method will tell whether they are selected or not
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="selectedRoles"></param>
        /// <returns></returns>
        internal bool getMergedSelectedFlagRecursively(FeatureItem feature, IList<Role> selectedRoles)
        {
            // Cleared first so that an item reached by none of the branches below is left
            // unselected after a recalculation.
            feature.IsSelected = false;

            // Group items (including a ChildFeatureItem that has sub-items) take this branch; rows
            // and single rules are handled only for items without sub-items.
            if (feature.FeatureItems.Count > 0)
            {
                // The group result is an AND over its children: a group counts as selected only
                // when every child reports selected.
                var res = true;

                // The combined bool of all sub-feature
                foreach (FeatureItem item in feature.FeatureItems)
                {
                    // The compound &= still evaluates the call for every child even after res
                    // turns false, so every subtree gets its selection recomputed.
                    res &= getMergedSelectedFlagRecursively(item, selectedRoles);
                }

                // Set their status
                feature.SetOnlyTheFeatureSelection(res);
                return res;
            }

            // Stays false for a leaf that is neither a ChildFeatureItem nor has a RuleFeature.
            var resChildRow = false;

            // Each row has 4 columns - and the bool of for Existence, Export, Modify and View 
            if (feature is ChildFeatureItem)
            {
                var childItem = feature as ChildFeatureItem;

                // Starts true, so a ChildFeatureItem with no rows reports selected.
                resChildRow = true;

                // For every row - check against each selected roles
                foreach (var row in childItem.RowItems)
                {
                    // Each column starts true and is ANDed over the roles, so it stays true only
                    // if every selected role grants it; with no selected roles all four stay true.
                    var addremove = true;
                    var export = true;
                    var modify = true;
                    var view = true;

                    // Uppercased so a ParentRule of "Tray" is looked up as keys such as
                    // "TRAY_ADDREMOVE", "TRAY_EXPORT", "TRAY_MODIFY" and "TRAY_VIEW".
                    string rule = row.RuleFeature.ParentRule.ToUpperInvariant();

                    foreach (var roleItem in selectedRoles)
                    {
                        // A missing key counts as false, so one role lacking the key clears that
                        // column for the row.
                        var rulebool = false;

                        // If selected role has the rule true - then continue with the bool true otherwise false for that role
                        if (roleItem.Rules.ContainsKey(rule + "_ADDREMOVE"))
                        {
                            rulebool = roleItem.Rules[rule + "_ADDREMOVE"];
                        }
                        addremove &= rulebool;

                        rulebool = false;
                        if (roleItem.Rules.ContainsKey(rule + "_EXPORT"))
                        {
                            rulebool = roleItem.Rules[rule + "_EXPORT"];
                        }
                        export &= rulebool;

                        rulebool = false;
                        if (roleItem.Rules.ContainsKey(rule + "_MODIFY"))
                        {
                            rulebool = roleItem.Rules[rule + "_MODIFY"];
                        }
                        modify &= rulebool;

                        rulebool = false;
                        if (roleItem.Rules.ContainsKey(rule + "_VIEW"))
                        {
                            rulebool = roleItem.Rules[rule + "_VIEW"];
                        }
                        view &= rulebool;
                    }

                    // Each row has 4 columns
                    // Here the UI part of the operation will wait for the View Model to complete the operation
                    // Otherwise it will be 4 updated (async)
                    row.SupressUIEvents = true;
                    row.AddRemoveIsSelected = addremove;
                    row.ExportIsSelected = export;
                    row.ModifyIsSelected = modify;
                    row.ViewIsSelected = view;
                    // Events are re-enabled only after all four columns hold their final values.
                    row.SupressUIEvents = false;

                    // The ChildFeatureItem is selected only if every column of every row is true;
                    // one false column in any row makes the whole item false.
                    resChildRow &= addremove;
                    resChildRow &= export;
                    resChildRow &= view;
                    resChildRow &= modify;
                }

                // This Child Feature Item will return the status as being active or not based on above logic
                childItem.SetOnlyTheFeatureSelection(resChildRow);

                // The value returned to the parent group matches the one just recorded on the
                // item.
                return resChildRow;
            }
            else if (feature.RuleFeature != null)
            {
                // Single-rule leaves use the uppercased ParentRule itself as the key, with no
                // column suffix.
                string rule = feature.RuleFeature.ParentRule.ToUpperInvariant();
                // Unlike the row columns, this is an OR over roles: for roles A with the rule true
                // and B without it, the result is true; with no selected roles it is false.
                var res = false;
                foreach (var roleItem in selectedRoles)
                {
                    var resItem = false;
                    if (roleItem.Rules.ContainsKey(rule))
                    {
                        resItem = roleItem.Rules[rule];
                    }
                    res |= resItem;
                }
                // The recorded selection and the return value are the same, so the parent's AND
                // sees exactly what is shown.
                feature.SetOnlyTheFeatureSelection(res);
                return res;
            }
            // Reached only by an item that has no sub-items, is not a ChildFeatureItem and has no
            // RuleFeature.
            return false;
        }

        /// <summary>
        /// current is the level of feature, with the root at 1; an item is expanded exactly when
        /// its level is below depth. Children are processed before their parent.
        /// </summary>
        private void ExpanIfNeeded(FeatureItem feature, int current, int depth)
        {
            // Guards against a null root, such as a failed cast in the level commands.
            if (feature == null)
            {
                return;
            }

            // A ChildFeatureItem's own sub-items are not visited, so they keep their previous
            // expansion state; only the ChildFeatureItem itself is set below.
            if (!(feature is ChildFeatureItem))
            {
                foreach (FeatureItem featureItem in feature.FeatureItems)
                {
                    ExpanIfNeeded(featureItem, current + 1, depth);
                }
            }

            // For depth 2, the root (1) is expanded and all items at level 2 or deeper are
            // collapsed, so calling with a smaller depth also collapses previously opened levels.
            if (current < depth)
            {
                feature.IsExpanded = true;
            }
            else
            {
                feature.IsExpanded = false;
            }
        }

        /// <summary>
        /// This is for setting the group selction state itself
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        private bool? SetOwnSelectionStatus(FeatureItem feature)
        {
            // A ChildFeatureItem does not compute its own state: it returns its ParentItem's
            // IsSelected, which for the project content rows is the group that holds it.
            var features = feature as ChildFeatureItem;
            if (features == null)
            {
                // This is for group features
                if (feature.FeatureItems.Count > 0)
                {
                    // The first child seeds the folded value; the loop then compares each later
                    // child against it.
                    var currentFeature = SetOwnSelectionStatus(feature.FeatureItems[0] as FeatureItem);

                    for (int i = 1; i < feature.FeatureItems.Count; i++)
                    {
                        var subCurrentFeature = SetOwnSelectionStatus(feature.FeatureItems[i] as FeatureItem);
                        // The group keeps a value only while every child so far has the same
                        // non-null value; for children true, true the result is true, for true,
                        // false it is null, and any null child makes it null.
                        if (currentFeature != null && subCurrentFeature != null &&
                            currentFeature.Value == subCurrentFeature.Value)
                        {
                            // Both values are equal here, so this keeps that shared value in
                            // either case.
                            currentFeature = currentFeature == true || (subCurrentFeature == true && currentFeature == null) ? subCurrentFeature : currentFeature;
                        }
                        else
                        {
                            // This is intentional to leave the selection undetermined
                            currentFeature = null;
                        }
                    }

                    // A null result records the group as undetermined, one level up it turns its
                    // own parent null as well.
                    feature.SetOnlyTheFeatureSelection(currentFeature);

                    return currentFeature;
                }

                // A non-row leaf reports the value the merge pass recorded on it.
                return feature.IsSelected;
            }

            // This is for column (row) features
            return features.ParentItem.IsSelected;
        }

        /// <summary>
        /// Adds the Profile group under the root; its only content is the laser profile subtree.
        /// </summary>
        private void AddProfileRules(FeatureItem first)
        {
            var applicationSelectGroup = new FeatureItem(RuleMatrix.ProfileRule, first, _isModifyModeDisable);

            AddProfileSetting(applicationSelectGroup);

            first.FeatureItems.Add(applicationSelectGroup);
        }

        /// <summary>
        /// Builds LaserProfile with AddRemove, Modify and Rename beneath it; each child is built
        /// with laserProfile as parent and also appended to its list, in that display order.
        /// </summary>
        private void AddProfileSetting(FeatureItem application)
        {
            var laserProfile = new FeatureItem(RuleMatrix.ProfileRule.LaserProfile, application, _isModifyModeDisable);

            var laserProfileAddRemove = new FeatureItem(RuleMatrix.ProfileRule.LaserProfile.AddRemove, laserProfile, _isModifyModeDisable);
            laserProfile.FeatureItems.Add(laserProfileAddRemove);

            var laserProfileConfigureParameter = new FeatureItem(RuleMatrix.ProfileRule.LaserProfile.Modify, laserProfile, _isModifyModeDisable);
            laserProfile.FeatureItems.Add(laserProfileConfigureParameter);

            var laserProfileRename = new FeatureItem(RuleMatrix.ProfileRule.LaserProfile.Rename, laserProfile, _isModifyModeDisable);
            laserProfile.FeatureItems.Add(laserProfileRename);

            // The subtree is attached only after its children are in place.
            application.FeatureItems.Add(laserProfile);
        }

        /// <summary>
        /// The project content section is the one built here as rows: a single ChildFeatureItem
        /// whose rows each carry four columns instead of separate child items.
        /// </summary>
        private void AddProjectContentRules(FeatureItem first)
        {
            var otherSelectGroup = new FeatureItem(RuleMatrix.ProjectContentRule, first, _isModifyModeDisable);

            // Created with the same rule as its group and the group as parent, so
            // SetOwnSelectionStatus returns the group's own IsSelected for it.
            var child = new ChildFeatureItem(RuleMatrix.ProjectContentRule, otherSelectGroup, _isModifyModeDisable);

            // Each row points to the group as ParentItem and to the ChildFeatureItem as
            // RowParentItem; the order of these Add calls is the row order.
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.TwoDImage, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.ThreeDImage, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.ScanScript, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.Tiling, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.Tray, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.Database, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.DllViewer, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.Engraving, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.SurfaceMarking, ParentItem = otherSelectGroup, RowParentItem = child });
            child.RowItems.Add(new RowItem { RuleFeature = RuleMatrix.ProjectContentRule.Hardware, ParentItem = otherSelectGroup, RowParentItem = child });

            // The group has exactly this one child, so the AND in the merge pass makes the group's
            // state equal to the rows' combined state.
            otherSelectGroup.FeatureItems.Add(child);

            first.FeatureItems.Add(otherSelectGroup);
        }

        /// <summary>
        /// Builds the design canvas group; the add/remove subtree is built first and the
        /// modify-properties subtree last, which sets their positions among the group's children.
        /// </summary>
        private void AddDesignCanvasRules(FeatureItem first)
        {
            var canvasSelectGroup = new FeatureItem(RuleMatrix.DesignCanvasRule, first, _isModifyModeDisable);

            // Called before the other children are added so that AddRemove appears first in the
            // group.
            addDesignCanvasAddRemove(canvasSelectGroup);

            var designCanvasModifyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.Modify, canvasSelectGroup, _isModifyModeDisable);
            canvasSelectGroup.FeatureItems.Add(designCanvasModifyGroup);

            var designCanvasRenameGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.Rename, canvasSelectGroup, _isModifyModeDisable);
            canvasSelectGroup.FeatureItems.Add(designCanvasRenameGroup);

            var designCanvasMarkingGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.AllowChangeMarking, canvasSelectGroup, _isModifyModeDisable);
            canvasSelectGroup.FeatureItems.Add(designCanvasMarkingGroup);

            var designCanvasVisibilityGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ChangeVisibility, canvasSelectGroup, _isModifyModeDisable);
            canvasSelectGroup.FeatureItems.Add(designCanvasVisibilityGroup);

            var designCanvasMarkingOrderChangeGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ChangeMarkingOrderChange, canvasSelectGroup, _isModifyModeDisable);
            canvasSelectGroup.FeatureItems.Add(designCanvasMarkingOrderChangeGroup);

            var designCanvasViewChangeGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ChangeCanvasView, canvasSelectGroup, _isModifyModeDisable);
            canvasSelectGroup.FeatureItems.Add(designCanvasViewChangeGroup);

            var designCanvasChangeCanvasGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyShapesOnCanvas, canvasSelectGroup, _isModifyModeDisable);
            canvasSelectGroup.FeatureItems.Add(designCanvasChangeCanvasGroup);

            // Added after ModifyShapesOnCanvas, so ModifyProperties is the last child of the
            // canvas group.
            addDesignCanvasProperties(canvasSelectGroup);

            first.FeatureItems.Add(canvasSelectGroup);
        }


        /// <summary>
        /// Builds the ModifyProperties item with nine property children, appended in the order they
        /// appear here.
        /// </summary>
        private void addDesignCanvasProperties(FeatureItem canvasSelectGroup)
        {
            var modifyPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties, canvasSelectGroup, _isModifyModeDisable);

            var geomatericPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty, modifyPropertyGroup, _isModifyModeDisable);
            modifyPropertyGroup.FeatureItems.Add(geomatericPropertyGroup);

            var laserPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.LaserProperty, modifyPropertyGroup, _isModifyModeDisable);
            modifyPropertyGroup.FeatureItems.Add(laserPropertyGroup);

            var layerPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.LayerProperty, modifyPropertyGroup, _isModifyModeDisable);
            modifyPropertyGroup.FeatureItems.Add(layerPropertyGroup);

            var allowMarkingPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.AllowMarking, modifyPropertyGroup, _isModifyModeDisable);
            modifyPropertyGroup.FeatureItems.Add(allowMarkingPropertyGroup);

            var visibilityPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.ChangeVisibility, modifyPropertyGroup, _isModifyModeDisable);
            modifyPropertyGroup.FeatureItems.Add(visibilityPropertyGroup);

            var conetntChangePropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.ContentOfShapes, modifyPropertyGroup, _isModifyModeDisable);
            modifyPropertyGroup.FeatureItems.Add(conetntChangePropertyGroup);

            // This is for 2D shape and Unassignment feature
            var handleAssociationPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.HandleAssociasion, modifyPropertyGroup, _isModifyModeDisable);
            // The HandleAssociasion rule is kept under this spelling in RuleMatrix and used as it
            // stands.
            modifyPropertyGroup.FeatureItems.Add(handleAssociationPropertyGroup);

            var barcodeTextPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.BarcodeShapeTextProperty, modifyPropertyGroup, _isModifyModeDisable);
            modifyPropertyGroup.FeatureItems.Add(barcodeTextPropertyGroup);

            var textShapeTextPropertyGroup = new FeatureItem(RuleMatrix.DesignCanvasRule.ModifyProperties.TextShapeTextProperty, modifyPropertyGroup, _isModifyModeDisable);
            modifyPropertyGroup.FeatureItems.Add(textShapeTextPropertyGroup);

            canvasSelectGroup.FeatureItems.Add(modifyPropertyGroup);
        }

        /// <summary>
        /// Builds AddRemove with Layer, TwoDShapes and ThreeDShapes as its three children.
        /// </summary>
        private void addDesignCanvasAddRemove(FeatureItem canvasSelectGroup)
        {
            var designCanvasAddRemove = new FeatureItem(RuleMatrix.DesignCanvasRule.AddRemove, canvasSelectGroup, _isModifyModeDisable);

            var designCanvasAddRemoveLayer = new FeatureItem(RuleMatrix.DesignCanvasRule.AddRemove.Layer, designCanvasAddRemove, _isModifyModeDisable);
            designCanvasAddRemove.FeatureItems.Add(designCanvasAddRemoveLayer);

            var designCanvasAddRemove2DShape = new FeatureItem(RuleMatrix.DesignCanvasRule.AddRemove.TwoDShapes, designCanvasAddRemove, _isModifyModeDisable);
            designCanvasAddRemove.FeatureItems.Add(designCanvasAddRemove2DShape);

            var designCanvasAddRemove3DShape = new FeatureItem(RuleMatrix.DesignCanvasRule.AddRemove.ThreeDShapes, designCanvasAddRemove, _isModifyModeDisable);
            designCanvasAddRemove.FeatureItems.Add(designCanvasAddRemove3DShape);

            canvasSelectGroup.FeatureItems.Add(designCanvasAddRemove);
        }

        /// <summary>
        /// Builds the marking process group with three single-rule children and no deeper levels.
        /// </summary>
        private void AddMarkingProcessRules(FeatureItem first)
        {
            var markingProcessSelectGroup = new FeatureItem(RuleMatrix.MarkingProcessRule, first, _isModifyModeDisable);

            var jobExecutionMode = new FeatureItem(RuleMatrix.MarkingProcessRule.JobExecutionMode, markingProcessSelectGroup, _isModifyModeDisable);
            markingProcessSelectGroup.FeatureItems.Add(jobExecutionMode);

            var allowStreaming = new FeatureItem(RuleMatrix.MarkingProcessRule.AllowStreaming, markingProcessSelectGroup, _isModifyModeDisable);
            markingProcessSelectGroup.FeatureItems.Add(allowStreaming);

            var markingOptionSelction = new FeatureItem(RuleMatrix.MarkingProcessRule.MarkingOptionSelction, markingProcessSelectGroup, _isModifyModeDisable);
            markingProcessSelectGroup.FeatureItems.Add(markingOptionSelction);

            first.FeatureItems.Add(markingProcessSelectGroup);
        }

        /// <summary>
        /// Builds the device management group; ManageJobs comes first, then the IOPinStatus and
        /// DeviceConfiguration subtrees, then three single-rule items.
        /// </summary>
        private void AddDeviceManageRules(FeatureItem first)
        {
            var deviceSelectGroup = new FeatureItem(RuleMatrix.DeviceManageRule, first, _isModifyModeDisable);

            var deviceManageJobs = new FeatureItem(RuleMatrix.DeviceManageRule.ManageJobs, deviceSelectGroup, _isModifyModeDisable);
            deviceSelectGroup.FeatureItems.Add(deviceManageJobs);

            // Despite its name, this adds the IOPinStatus subtree, placing it second in the group.
            deviceManageAddManageJobs(deviceSelectGroup);

            // Adds DeviceConfiguration third, after IOPinStatus.
            addDeviceConfugiration(deviceSelectGroup);

            var deviceManageLaserDiagStatus = new FeatureItem(RuleMatrix.DeviceManageRule.LaserDiagnostic, deviceSelectGroup, _isModifyModeDisable);
            deviceSelectGroup.FeatureItems.Add(deviceManageLaserDiagStatus);

            var deviceManageConnectChangeGroup = new FeatureItem(RuleMatrix.DeviceManageRule.ConnectionChange, deviceSelectGroup, _isModifyModeDisable);
            deviceSelectGroup.FeatureItems.Add(deviceManageConnectChangeGroup);

            var deviceSyncConfig = new FeatureItem(RuleMatrix.DeviceManageRule.SyncConfigurationData, deviceSelectGroup, _isModifyModeDisable);
            deviceSelectGroup.FeatureItems.Add(deviceSyncConfig);

            first.FeatureItems.Add(deviceSelectGroup);
        }

        /// <summary>
        /// Builds DeviceConfiguration with Modify and ViewConfiguration as its two children.
        /// </summary>
        private void addDeviceConfugiration(FeatureItem deviceSelectGroup)
        {
            var deviceConfig = new FeatureItem(RuleMatrix.DeviceManageRule.DeviceConfiguration, deviceSelectGroup,_isModifyModeDisable);

            var deviceConfigModify = new FeatureItem(RuleMatrix.DeviceManageRule.DeviceConfiguration.Modify, deviceConfig, _isModifyModeDisable);
            deviceConfig.FeatureItems.Add(deviceConfigModify);

            var deviceConfigView = new FeatureItem(RuleMatrix.DeviceManageRule.DeviceConfiguration.ViewConfiguration, deviceConfig, _isModifyModeDisable);
            deviceConfig.FeatureItems.Add(deviceConfigView);

            deviceSelectGroup.FeatureItems.Add(deviceConfig);
        }

        /// <summary>
        /// Builds IOPinStatus with Modify and ViewIOSatus beneath it and appends it to the device
        /// group.
        /// </summary>
        private void deviceManageAddManageJobs(FeatureItem deviceSelectGroup)
        {
            var ioPinStatus = new FeatureItem(RuleMatrix.DeviceManageRule.IOPinStatus, deviceSelectGroup, _isModifyModeDisable);

            var ioPinStatusModify = new FeatureItem(RuleMatrix.DeviceManageRule.IOPinStatus.Modify, ioPinStatus, _isModifyModeDisable);
            ioPinStatus.FeatureItems.Add(ioPinStatusModify);

            var ioPinStatusViewDetails = new FeatureItem(RuleMatrix.DeviceManageRule.IOPinStatus.ViewIOSatus, ioPinStatus, _isModifyModeDisable);
            ioPinStatus.FeatureItems.Add(ioPinStatusViewDetails);

            deviceSelectGroup.FeatureItems.Add(ioPinStatus);
        }

        /// <summary>
        /// Builds the project management group; ModifyProjectElements is inserted between
        /// LaunchScanScript and DownloadProject, and ProjectProperties comes last.
        /// </summary>
        private void AddProjectManagementRules(FeatureItem first)
        {
            var projectManagementSelectGroup = new FeatureItem(RuleMatrix.ProjectManagementRule, first, _isModifyModeDisable);

            var projectManageCreateGroup = new FeatureItem(RuleMatrix.ProjectManagementRule.CreateProject, projectManagementSelectGroup, _isModifyModeDisable);
            projectManagementSelectGroup.FeatureItems.Add(projectManageCreateGroup);

            var projectManageSave = new FeatureItem(RuleMatrix.ProjectManagementRule.SaveProject, projectManagementSelectGroup, _isModifyModeDisable);
            projectManagementSelectGroup.FeatureItems.Add(projectManageSave);

            var projectManageOpenGroup = new FeatureItem(RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing, projectManagementSelectGroup, _isModifyModeDisable);
            projectManagementSelectGroup.FeatureItems.Add(projectManageOpenGroup);

            var projectManageOpenDBGroup = new FeatureItem(RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly, projectManagementSelectGroup, _isModifyModeDisable);
            projectManagementSelectGroup.FeatureItems.Add(projectManageOpenDBGroup);

            var projectManageExportGroup = new FeatureItem(RuleMatrix.ProjectManagementRule.ExportProject, projectManagementSelectGroup, _isModifyModeDisable);
            projectManagementSelectGroup.FeatureItems.Add(projectManageExportGroup);

            var projectSCGroup = new FeatureItem(RuleMatrix.ProjectManagementRule.LaunchScanScript, projectManagementSelectGroup, _isModifyModeDisable);
            projectManagementSelectGroup.FeatureItems.Add(projectSCGroup);

            // Called at this point so the element-modification subtree lands between the scan
            // script and download items.
            ModifyElements(projectManagementSelectGroup);

            var projectMarkGroup = new FeatureItem(RuleMatrix.ProjectManagementRule.DownloadProject, projectManagementSelectGroup, _isModifyModeDisable);
            projectManagementSelectGroup.FeatureItems.Add(projectMarkGroup);

            var projectManageCloseGroup = new FeatureItem(RuleMatrix.ProjectManagementRule.CloseProject, projectManagementSelectGroup, _isModifyModeDisable);
            projectManagementSelectGroup.FeatureItems.Add(projectManageCloseGroup);

            // ProjectProperties is appended after CloseProject, making it the last child of the
            // group.
            addProjectProperties(projectManagementSelectGroup);

            first.FeatureItems.Add(projectManagementSelectGroup);
        }


        /// <summary>
        /// Builds ProjectProperties with the view item first and the modify subtree second.
        /// </summary>
        private void addProjectProperties(FeatureItem projectManagementSelectGroup)
        {
            var projectProp = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties, projectManagementSelectGroup, _isModifyModeDisable);

            var projectViewProp = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties.ViewProjectProperties, projectProp, _isModifyModeDisable);
            projectProp.FeatureItems.Add(projectViewProp);

            // Adds ModifyProjectProperties after ViewProjectProperties, so it is the second child.
            ModifyProjProp(projectProp);

            projectManagementSelectGroup.FeatureItems.Add(projectProp);
        }

        /// <summary>
        /// Builds ModifyProjectProperties with six setting children in the order shown.
        /// </summary>
        private void ModifyProjProp(FeatureItem projectProp)
        {
            var projectModeifyProp = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties, projectProp, _isModifyModeDisable);

            var projectModifyGeneral = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.GeneralSettings, projectModeifyProp, _isModifyModeDisable);
            projectModeifyProp.FeatureItems.Add(projectModifyGeneral);

            var projectLaser = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.LaserSettings, projectModeifyProp, _isModifyModeDisable);
            projectModeifyProp.FeatureItems.Add(projectLaser);

            var projectTransform = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.Transformation, projectModeifyProp, _isModifyModeDisable);
            projectModeifyProp.FeatureItems.Add(projectTransform);

            var projectMarkingArea = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.MarkingArea, projectModeifyProp, _isModifyModeDisable);
            projectModeifyProp.FeatureItems.Add(projectMarkingArea);

            var projeoctScriptEdit = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.ScriptEdit, projectModeifyProp, _isModifyModeDisable);
            projectModeifyProp.FeatureItems.Add(projeoctScriptEdit);

            var projectEmbedFont = new FeatureItem(RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.EmbedFont, projectModeifyProp, _isModifyModeDisable);
            projectModeifyProp.FeatureItems.Add(projectEmbedFont);

            projectProp.FeatureItems.Add(projectModeifyProp);
        }

        /// <summary>
        /// Builds ModifyProjectElements with four children: order change, rename, marking
        /// enable/disable and visibility change.
        /// </summary>
        private void ModifyElements(FeatureItem projectManagementSelectGroup)
        {
            var element = new FeatureItem(RuleMatrix.ProjectManagementRule.ModifyProjectElements, projectManagementSelectGroup, _isModifyModeDisable);

            var elementMove = new FeatureItem(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementOrderChange, element, _isModifyModeDisable);
            element.FeatureItems.Add(elementMove);

            var elementRename = new FeatureItem(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementRename, element, _isModifyModeDisable);
            element.FeatureItems.Add(elementRename);

            var elementON = new FeatureItem(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementMarkingEnableDisable, element, _isModifyModeDisable);
            element.FeatureItems.Add(elementON);

            var elementOFF = new FeatureItem(RuleMatrix.ProjectManagementRule.ModifyProjectElements.ElementVisibilityChange, element, _isModifyModeDisable);
            element.FeatureItems.Add(elementOFF);

            projectManagementSelectGroup.FeatureItems.Add(element);
        }

        /// <summary>
        /// Builds the application group: view preference first, then the modify-preference subtree,
        /// then the license upload and exit rules.
        /// </summary>
        private void AddApplicationRules(FeatureItem first)
        {
            var applicationSelectGroup = new FeatureItem(RuleMatrix.ApplicationRule, first, _isModifyModeDisable);

            var appViewPreferenceGroup = new FeatureItem(RuleMatrix.ApplicationRule.ViewApplicationPreference, applicationSelectGroup, _isModifyModeDisable);
            applicationSelectGroup.FeatureItems.Add(appViewPreferenceGroup);

            // Called between the two single-rule adds so that ModifyApplicationPreference becomes
            // the second child of the group.
            UpdateApplicationFolder(applicationSelectGroup);

            var appAcceptLicenseActivation = new FeatureItem(RuleMatrix.ApplicationRule.AllowLicenseUploadRule, applicationSelectGroup, _isModifyModeDisable);
            applicationSelectGroup.FeatureItems.Add(appAcceptLicenseActivation);

            var appDisableApplicationExit = new FeatureItem(RuleMatrix.ApplicationRule.DisableApplicationExitRule, applicationSelectGroup, _isModifyModeDisable);
            applicationSelectGroup.FeatureItems.Add(appDisableApplicationExit);

            first.FeatureItems.Add(applicationSelectGroup);
        }

        private void UpdateApplicationFolder(FeatureItem applicationSelectGroup)
        {
            // This intentionally done separate as if we club them, the ordering will get disturbed

            var appManagemnetPref = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference, applicationSelectGroup, _isModifyModeDisable);

            // Children are appended in this sequence, which is the sequence shown under
            // ModifyApplicationPreference.
            var generalSettings = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.GeneralSettings, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(generalSettings);

            var appAutoSave = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.SaveOptions, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appAutoSave);

            var appUpdateUNP = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.HandleUserLevels, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appUpdateUNP);

            var appViewJobCount = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ConfigureJobList, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appViewJobCount);

            var appCameraSettings = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.CameraSettings, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appCameraSettings);

            var appTwoDCanvas = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.TwoDCanvasSettings, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appTwoDCanvas);

            var appThreeDCanvas = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ThreeDCanvasSettings, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appThreeDCanvas);

            var appKeyBoardShortcut = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.KeyBoardShortcut, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appKeyBoardShortcut);

            var appApplicationFolderPath = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ApplicationFolderPath, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appApplicationFolderPath);

            var appControllerSettings = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.Controlers, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appControllerSettings);

            var appHardwareSettings = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ExternalHardware, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appHardwareSettings);

            var appLaserSettings = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.LaserSettings, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appLaserSettings);

            var appTransformation = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.Transformation, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appTransformation);

            var appMarkingArea = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.MarkingArea, appManagemnetPref, _isModifyModeDisable);
            appManagemnetPref.FeatureItems.Add(appMarkingArea);
            // ScriptEdit is added after MarkingArea, making it the last child of
            // ModifyApplicationPreference.
            UpdateApplicationScriptEdit(appManagemnetPref);

            applicationSelectGroup.FeatureItems.Add(appManagemnetPref);
        }

        /// <summary>
        /// Builds ScriptEdit with five children covering the prescript and postscript paths, the
        /// enable-for-all flags and the default script path.
        /// </summary>
        private void UpdateApplicationScriptEdit(FeatureItem appManagemnetPref)
        {
            var appScriptEdit = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit, appManagemnetPref, _isModifyModeDisable);

            var openPrescriptFile = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptFilePath, appScriptEdit, _isModifyModeDisable);
            appScriptEdit.FeatureItems.Add(openPrescriptFile);

            var appPostscriptFilePath = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptFilePath, appScriptEdit, _isModifyModeDisable);
            appScriptEdit.FeatureItems.Add(appPostscriptFilePath);

            var appPrescriptFilePath = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptEnableForAll, appScriptEdit, _isModifyModeDisable);
            appScriptEdit.FeatureItems.Add(appPrescriptFilePath);

            var appPostscriptFilePathAllAllignment = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptEnableForAll, appScriptEdit, _isModifyModeDisable);
            appScriptEdit.FeatureItems.Add(appPostscriptFilePathAllAllignment);

            var appDefaultPostscriptFilePath = new FeatureItem(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.DefaultscriptFilePath, appScriptEdit, _isModifyModeDisable);
            appScriptEdit.FeatureItems.Add(appDefaultPostscriptFilePath);

            appManagemnetPref.FeatureItems.Add(appScriptEdit);
        }
    }
}
