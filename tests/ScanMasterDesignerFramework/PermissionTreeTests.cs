using System.Collections.Generic;
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Laser;
using ScanMasterDesigner.Framework.UsersAndGroups;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.ScanMasterDesignerFramework
{
    public class PermissionTreeTests
    {
        // The permission tree of a role: checking the root gives every right; the four rights of a
        // content row hang together (no add/remove clears the others, view brings add/remove);
        // a group shows checked, cleared or mixed from its rows, and the root from its groups.
        [Fact]
        public void RightsCascadeDownTheTreeAndGroupsShowTheirRowsState()
        {
            var root = new FeatureItem(null, null, false);
            var group = new FeatureItem(null, root, false);
            var leaf = new FeatureItem(new CreateProjectRule("Create project", "Project.CreateProject", "scanmaster"), root, false);
            var rows = new ChildFeatureItem(null, group, false);
            var row1 = new RowItem { ParentItem = group, RowParentItem = rows };
            var row2 = new RowItem { ParentItem = group, RowParentItem = rows };
            rows.RowItems.Add(row1);
            rows.RowItems.Add(row2);
            group.FeatureItems.Add(rows);
            root.FeatureItems.Add(group);
            root.FeatureItems.Add(leaf);

            root.IsSelected = true;
            Assert.True(row1.AddRemoveIsSelected && row1.ViewIsSelected && row2.ModifyIsSelected && row2.ExportIsSelected);
            Assert.True(leaf.IsSelected);

            row2.AddRemoveIsSelected = false;
            Assert.False(row2.ViewIsSelected || row2.ModifyIsSelected || row2.ExportIsSelected);
            Assert.Null(group.IsSelected);
            Assert.Null(root.IsSelected);

            row1.AddRemoveIsSelected = false;
            Assert.False(group.IsSelected);

            row1.ViewIsSelected = true;
            Assert.True(row1.AddRemoveIsSelected);
            Assert.Null(group.IsSelected);
        }

        // The new/edit mapping dialog: in color mode OK takes a tool that is not mapped yet and
        // is a color code from 0 to 255 (or a named color); by layer name any new name.
        [Fact]
        public void AMappingTakesOnlyANewToolAndByColorOnlyAColorCode()
        {
            var recipes = new List<string> { "" };
            var byColor = new LaserMappingDataVM("map", LaserToolMapMode.LayerColor, new ObservableCollection<LaserMappingVM>(), recipes, recipes);
            var dialog = new LaserMappingCreationVM(new List<string> { "255" }, recipes, recipes, byColor);
            dialog.ToolName = "255";
            Assert.False(dialog.OKButtonCommand.CanExecute(null));
            dialog.ToolName = "37";
            Assert.True(dialog.OKButtonCommand.CanExecute(null));
            dialog.ToolName = "300";
            Assert.False(dialog.OKButtonCommand.CanExecute(null));

            var byName = new LaserMappingDataVM("map", LaserToolMapMode.LayerName, new ObservableCollection<LaserMappingVM>(), recipes, recipes);
            dialog = new LaserMappingCreationVM(new List<string> { "Layer 1" }, recipes, recipes, byName);
            dialog.ToolName = "Cut";
            Assert.True(dialog.OKButtonCommand.CanExecute(null));
        }
    }
}
