/*
 * Rebuilds the script groups that run before and after each tile and each cell, and publishes the
 * resulting function names through property-change notifications. Each group is seeded with a
 * script file's text embedded as a verbatim string field, or with a default block of using
 * directives when that text is empty. It also sizes a rectangular cell grid. It unions the
 * bounding boxes of the current drawing objects, converted to the project's default unit, and
 * derives cell counts or sizes from that extent. When no usable extent exists, it falls back to
 * the scan field size divided by the project's X and Y factors. The remaining members react to XY
 * table collection changes, regenerate the editor script, pick canvas operations and grid
 * view-models by grid type, and warn when loaded shapes contain grouped text.
 */
using A;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Conversion.Files;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

namespace ScanMaster.Automation.Tiling
{
    internal sealed partial class TilingAutomationObjectVM : AutomationEditorVM, IDisposable, ILaserVariableService
    {
        #region Private methods

        /// <summary>
        /// Rebuilds a cell-level group: true targets the Functions group and the pre-cell script
        /// file, false targets AfterCellFunctions and the post-cell file. The text returned by
        /// ScriptManager.ResetScriptGroup becomes the function name only when it is not blank.
        /// </summary>
        private void ResetGroup(bool isBeforeGroup)
        {
            var resetGroup = (isBeforeGroup) ? ScriptGroupType.Functions : ScriptGroupType.AfterCellFunctions ;
            var scriptText = String.Empty;
            var preScript = String.Empty;
            var postScript = String.Empty;
            if (isBeforeGroup)
            {
                // ReadScriptFile has already doubled every double quote, so the file text can sit
                // inside the @"..." literal built below without closing it early; for example
                // Log("x"); arrives as Log(""x"");.
                preScript = ReadScriptFile(PostProcessData.PreCellScriptFilePath);
                // Empty text means no .cs path was configured, so the group is seeded with the
                // default using directives instead of a sScript field.
                if (preScript != string.Empty)
                    scriptText = @"

//Load script from file
static string sScript = @""" + preScript + @""";

";
                else
                    scriptText = @"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Entities;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Project;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Automation.Scanning;
using ScanMaster.Data.Automation.Tiling;
using Newtonsoft.Json;
using ScriptEditor;

";
            }
            else
            {
                postScript = ReadScriptFile(PostProcessData.PostCellScriptFilePath);
                if (postScript != string.Empty)
                    scriptText = @"

//Load script from file
static string sScript = @""" + postScript + @""";

";
                else
                    scriptText = @"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Entities;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Project;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Automation.Scanning;
using ScanMaster.Data.Automation.Tiling;
using Newtonsoft.Json;
using ScriptEditor;

";
            }


            // Cell groups are reset by their ScriptGroupType value, whereas ResetTileGroup passes
            // a string key built from the object name.
            scriptText = ScriptManager.ResetScriptGroup(resetGroup, _scanProject, scriptText);

            // A blank result leaves the current name untouched and raises no notification.
            if (!string.IsNullOrWhiteSpace(scriptText))
            {
                if (isBeforeGroup)
                {
                    BeforeCellFunctionName = scriptText;
                    // The plural list property is announced so that bound selectors re-read the
                    // available names after the single name changed.
                    RaisePropertyChanged(() => BeforeCellFunctionNames);
                }
                else
                {
                    AfterCellFunctionName = scriptText;
                    RaisePropertyChanged(() => AfterCellFunctionNames);
                }
            }
        }

        /// <summary>
        /// Clears only the chosen tile-level function name; no script text is rebuilt and no
        /// notification is raised here.
        /// </summary>
        private void ResetTileScriptGroup(bool isBeforeGroup)
        {
            if (isBeforeGroup)
                BeforeTilingFunctionName = null;
            else
                AfterTilingFunctionName = null;
        }

        /// <summary>
        /// Tile-level counterpart of ResetGroup. The group key joins the object name and the group
        /// enum's member name, so an object named T1 resetting its before-group yields
        /// "T1.PreTilingFunction".
        /// </summary>
        private void ResetTileGroup(bool isBeforeGroup)
        {
            var objectName = Name;
            var resetGroup = (isBeforeGroup) ? ScriptGroupType.PreTilingFunction  : ScriptGroupType.PostTilingFunctions;
            objectName = objectName + "." + resetGroup;

            var scriptText = string.Empty;
            var preScript = String.Empty;
            var postScript = String.Empty;

            if (isBeforeGroup)
            {
                // Same seeding rule as the cell groups: escaped pre-tile file text inside a
                // sScript field, or the default using block when the text is empty.
                preScript = ReadScriptFile(PostProcessData.PreTileScriptFilePath);
                if (preScript != string.Empty)
                    scriptText = @"

//Load script from file
static string sScript = @""" + preScript + @""";

";
                else
                    scriptText = @"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Entities;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Project;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Automation.Scanning;
using ScanMaster.Data.Automation.Tiling;
using Newtonsoft.Json;
using ScriptEditor;

";
            }
            else
            {
                // Post-tile file text follows the same rule for the after-group.
                postScript = ReadScriptFile(PostProcessData.PostTileScriptFilePath);
                if (postScript != string.Empty)
                    scriptText = @"

//Load script from file
static string sScript = @""" + postScript + @""";

";
                else
                    scriptText = @"
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Entities;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Project;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Automation.Scanning;
using ScanMaster.Data.Automation.Tiling;
using Newtonsoft.Json;
using ScriptEditor;

";

            }

            // The name-based key lets each automation object keep its own tile groups within the
            // shared project script.
            scriptText = ScriptManager.ResetScriptGroup(objectName, _scanProject, scriptText);

            // As in ResetGroup, a blank result keeps the previous tile function name.
            if (!string.IsNullOrWhiteSpace(scriptText))
            {
                if (isBeforeGroup)
                {
                    BeforeTilingFunctionName = scriptText;
                    RaisePropertyChanged(() => BeforeTilingFunctionNames);
                }
                else
                {
                    AfterTilingFunctionName = scriptText;
                    RaisePropertyChanged(() => AfterTilingFunctionNames);
                }
            }
        }

        /// <summary>
        /// Returns an empty string unless the trimmed path is non-blank and ends in ".cs", compared
        /// case-insensitively. The path must not be null, since Trim is called on it before any
        /// check.
        /// </summary>
        private string ReadScriptFile(string cScriptFilePath)
        {
            string sRetVal = string.Empty;
            if (cScriptFilePath.Trim() != String.Empty)
            {
                if (cScriptFilePath.Trim().ToLower().EndsWith(".cs"))
                    sRetVal = File.ReadAllText(cScriptFilePath, Encoding.UTF8);
            }

            // Doubling quotes turns the file into valid content for a C# verbatim string, where ""
            // stands for one quote character; an empty result skips the replace.
            if (sRetVal != String.Empty)
                sRetVal = sRetVal.Replace("\"", "\"\"");

            return sRetVal;
        }

        /// <summary>
        /// Flattens the signature name of every overload of every user script function in the
        /// project into one list, in project order. The list is empty when there are no functions.
        /// </summary>
        private List<string> ReadNativeScriptFunctions()
        {
            List<string> referenceList = new List<string>();
            foreach (var scriptFunction in this._scanProject.UserScriptFunctions)
            {
                foreach (var scanScriptFunctionOverload in scriptFunction.FunctionOverloads)
                {
                    referenceList.Add(scanScriptFunctionOverload.MethodSignatureName);
                }
            }
            return referenceList;
        }

        /// <summary>
        /// Fills only the four function-name slots that are null or whitespace, and only when
        /// AutoGenerateTilingNCellFunctions is set. Returns true if at least one slot was filled,
        /// so a second call with all slots set adds no script text and returns false.
        /// </summary>
        public Boolean UpdateScriptDefault()
        {
            Boolean bRetVal = false;
            string sObjectName = default;
            string sScript = default;
            string sScripPath = default;

            // The object name forms the field and function names below; for a name T1 the pre-tile
            // slot gets field sT1_PreTile_Script and function name T1_PreTile_ScriptFunction.
            sObjectName = this.Name;

            if (PostProcessData.AutoGenerateTilingNCellFunctions)
            {
                sScript = string.Empty;
                #region Pre Function
                if (BeforeTilingFunctionName == null || BeforeTilingFunctionName.Trim().Length == 0)
                {
                    // sScripPath holds the escaped file text, not a path; when it is empty the
                    // field is still emitted, initialised to an empty verbatim string.
                    sScripPath = ReadScriptFile(PostProcessData.PreTileScriptFilePath);
                    if (sScripPath != string.Empty)
                        sScript = "\r\n\r\n" + "static string s" + sObjectName + "_PreTile_Script = @\"" + sScripPath + "\";" + "\r\n\r\n";
                    else
                        sScript = "\r\n\r\n" + "static string s" + sObjectName + "_PreTile_Script = @\"\";" + "\r\n\r\n";
                    // The field declaration is appended to the project script before the slot name
                    // is set, so the named function has its backing text in place.
                    this._scanProject.AddScriptText(sScript, false);

                    BeforeTilingFunctionName = sObjectName + "_PreTile_ScriptFunction";
                    bRetVal = true;
                }
                #endregion
                #region Post Function
                if (AfterTilingFunctionName == null || AfterTilingFunctionName.Trim().Length == 0)
                {
                    // Post-tile slot, same pattern with the _PostTile_ suffix.
                    sScripPath = ReadScriptFile(PostProcessData.PostTileScriptFilePath);
                    if (sScripPath != string.Empty)
                        sScript = "\r\n\r\n" + "static string s" + sObjectName + "_PostTile_Script = @\"" + sScripPath + "\";" + "\r\n\r\n";
                    else
                        sScript = "\r\n\r\n" + "static string s" + sObjectName + "_PostTile_Script = @\"\";" + "\r\n\r\n";
                    this._scanProject.AddScriptText(sScript, false);

                    AfterTilingFunctionName = sObjectName + "_PostTile_ScriptFunction";
                    bRetVal = true;
                }
                #endregion
                #region Pre Cell Function
                if (BeforeCellFunctionName == null || BeforeCellFunctionName.Trim().Length == 0)
                {
                    // Pre-cell slot uses the _PreCellStart_ suffix and the pre-cell script file.
                    sScripPath = ReadScriptFile(PostProcessData.PreCellScriptFilePath);
                    if (sScripPath != string.Empty)
                        sScript = "\r\n\r\n" + "static string s" + sObjectName + "_PreCellStart_Script = @\"" + sScripPath + "\";" + "\r\n\r\n";
                    else
                        sScript = "\r\n\r\n" + "static string s" + sObjectName + "_PreCellStart_Script = @\"\";" + "\r\n\r\n";
                    this._scanProject.AddScriptText(sScript, false);

                    BeforeCellFunctionName = sObjectName + "_PreCellStart_ScriptFunction";
                    bRetVal = true;
                }
                #endregion
                #region Post Cell Function
                if (AfterCellFunctionName == null || AfterCellFunctionName.Trim().Length == 0)
                {
                    // Post-cell slot uses the _PostCellComplete_ suffix and the post-cell script
                    // file.
                    sScripPath = ReadScriptFile(PostProcessData.PostCellScriptFilePath);
                    if (sScripPath != string.Empty)
                        sScript = "\r\n\r\n" + "static string s" + sObjectName + "_PostCellComplete_Script = @\"" + sScripPath + "\";" + "\r\n\r\n";
                    else
                        sScript = "\r\n\r\n" + "static string s" + sObjectName + "_PostCellComplete_Script = @\"\";" + "\r\n\r\n";
                    this._scanProject.AddScriptText(sScript, false);

                    AfterCellFunctionName = sObjectName + "_PostCellComplete_ScriptFunction";
                    bRetVal = true;
                }
                #endregion
            }

            return bRetVal;
        }



        /// <summary>
        /// Announces all four function-name lists so that every bound list re-queries its names at
        /// once.
        /// </summary>
        public void RefreshScriptFunctionReferences()
        {
            RaisePropertyChanged(() => BeforeTilingFunctionNames);
            RaisePropertyChanged(() => AfterTilingFunctionNames);
            RaisePropertyChanged(() => BeforeCellFunctionNames);
            RaisePropertyChanged(() => AfterCellFunctionNames);
        }

        /// <summary>
        /// Unions the bounding boxes of the drawing objects returned for this automation object.
        /// Each box is scaled by the factor from its document's unit to the project default unit; a
        /// millimetre document in an inch project is scaled by about 1/25.4. Returns false, leaving
        /// both points freshly constructed, when no object has a bounding box.
        /// </summary>
        private static bool TryGetLowerLeftAndUpperRight(TilingAutomationObject tilingAutomationObject, out IxtadorPoint lowerLeft, out IxtadorPoint upperRight, TwoDScanProjectEditorVM scanProject)
        {
            bool retVal;
            IxtadorRectangle ixtadorRectangle;
            List<ScanImage> scanImageList;
            int i;
            IxtadorRectangle ixtadorRectangle1;
            float units;

            lowerLeft = new IxtadorPoint();
            upperRight = new IxtadorPoint();
            retVal = false;
            ixtadorRectangle = null;
            scanImageList = ScanningVariableServiceFactory.GetCurrentDrawingObjects(tilingAutomationObject, scanProject.ScanProject);
            for (i = 0; i < scanImageList.Count; i++)
            {
                ixtadorRectangle1 = scanImageList[i].ShapeDocument.DocumentBoundingBox;
                if (ixtadorRectangle1 != null)
                {
                    // The factor is the converted value of 1 unit, so multiplying the corner
                    // points by it rescales the box into the project unit.
                    units = Ixtador.Framework.Unit.ConvertToUnits(scanImageList[i].ShapeDocument.Units, scanProject.ScanProject.ProjectSettings.DefaultUnit, 1f);
                    // Scale is applied to the box's corner points in place before the union.
                    ixtadorRectangle1.LowerLeftPoint.Scale(units);
                    ixtadorRectangle1.UpperRightPoint.Scale(units);
                    // The first valid box seeds the union; later boxes are merged into it.
                    if (ixtadorRectangle == null)
                        ixtadorRectangle = ixtadorRectangle1;
                    else
                        ixtadorRectangle = ixtadorRectangle.Union(ixtadorRectangle1);
                    retVal = true;
                }
            }
            // On failure the out points stay as constructed, so callers must check the return
            // value before trusting the extent.
            if (retVal)
            {
                lowerLeft = ixtadorRectangle.LowerLeftPoint;
                upperRight = ixtadorRectangle.UpperRightPoint;
            }
            return retVal;
        }

        /// <summary>
        /// Computes cell sizes for a fixed column and row count. The measured extent is widened by
        /// GridGap on every side and split evenly. For an extent of 0..100 by 0..50 with a gap of
        /// 2, 4 columns and 2 rows, the widened box -2..102 by -2..52 gives cells 104/4 = 26 by
        /// 54/2 = 27. The grid is anchored at the widened lower-left corner.
        /// </summary>
        private static void SetDefiningPoints(TilingAutomationObject tilingAutomationObject, RectangularCellTilingGrid rectangularCellTilingGrid, int cellColumns, int cellRows, TwoDScanProjectEditorVM scanProject)
        {
            IxtadorPoint pntLowerLeft = default;
            IxtadorPoint pntUpperRight = default;
            float fCellWidth = default;
            float fCellHeight = default;

            bool bRetVal = TryGetLowerLeftAndUpperRight(tilingAutomationObject, out pntLowerLeft, out pntUpperRight, scanProject);
            // The 1-unit size test below uses this unwidened extent, measured before the gap is
            // added.
            fCellWidth = pntUpperRight.X - pntLowerLeft.X;
            fCellHeight = pntUpperRight.Y - pntLowerLeft.Y;
            //add bleeding values
            pntUpperRight.X += rectangularCellTilingGrid.CellGridInfo.GridGap;
            pntLowerLeft.X -= rectangularCellTilingGrid.CellGridInfo.GridGap;
            pntUpperRight.Y += rectangularCellTilingGrid.CellGridInfo.GridGap;
            pntLowerLeft.Y -= rectangularCellTilingGrid.CellGridInfo.GridGap;

            // Uses the fallback when there are no drawing bounds or the extent is under 1 unit on
            // either axis.
            if (bRetVal && (fCellWidth >= 1f) && (fCellHeight >= 1f))
            {
                fCellWidth = (pntUpperRight.X - pntLowerLeft.X) / cellColumns;
                fCellHeight = (pntUpperRight.Y - pntLowerLeft.Y) / cellRows;
            }
            else
            {
                // Fallback size is the field size divided by the axis factor and by the count,
                // taken as millimetres and converted to the project unit.
                fCellWidth = (float)Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, scanProject.ScanProject.ProjectSettings.DefaultUnit, (float)(ScanDevice.FIELD_SIZE / scanProject.ScanProject.ProjectSettings.XFactor / (float)cellColumns));
                fCellHeight = (float)Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, scanProject.ScanProject.ProjectSettings.DefaultUnit, (float)(ScanDevice.FIELD_SIZE / scanProject.ScanProject.ProjectSettings.YFactor / (float)cellRows));
            }

            RectangularCellTilingGridHelper.SetDefiningPoints(rectangularCellTilingGrid, pntLowerLeft, cellColumns, cellRows, fCellWidth, fCellHeight);
        }

        /// <summary>
        /// Use this method to update automation object
        /// </summary>
        private static void SetDefiningPoints(TilingAutomationObject tilingAutomationObject, RectangularCellTilingGrid rectangularCellTilingGrid, float cellWidth, float cellHeight, TwoDScanProjectEditorVM scanProject, CellArrangeMode cellArrangeMode)
        {
            // Derives counts from requested cell sizes according to cellArrangeMode. No gap is
            // added here, and the measured extent must reach FIELD_SIZE on both axes before it is
            // used.
            IxtadorPoint pntLowerLeft = default;
            IxtadorPoint pntUpperRight = default;
            float fCellWidth = default;
            float fCellHeight = default;
            int cellRows = default;
            int cellColumns = default;

            bool bRetVal = TryGetLowerLeftAndUpperRight(tilingAutomationObject, out pntLowerLeft, out pntUpperRight, scanProject);
            fCellWidth = pntUpperRight.X - pntLowerLeft.X;
            fCellHeight = pntUpperRight.Y - pntLowerLeft.Y;
            if (bRetVal && (fCellWidth >= ScanDevice.FIELD_SIZE) && (fCellHeight >= ScanDevice.FIELD_SIZE))
            {
                if (cellArrangeMode == CellArrangeMode.ByDimension)
                {
                    // ByDimension rounds up so that the cells cover the whole extent; a width of
                    // 250 with a cell width of 100 gives ceil(2.5) = 3 columns.
                    cellColumns = (int)Math.Ceiling((double)((pntUpperRight.X - pntLowerLeft.X) / cellWidth));
                    cellRows = (int)Math.Ceiling((double)((pntUpperRight.Y - pntLowerLeft.Y) / cellHeight));
                }
                else if (cellArrangeMode == CellArrangeMode.ByRow)
                {
                    // ByRow makes a single column as wide as the whole extent and counts rows from
                    // the requested cell height.
                    cellWidth = (pntUpperRight.X - pntLowerLeft.X);
                    cellColumns = 1;
                    cellRows = (int)Math.Ceiling((double)((pntUpperRight.Y - pntLowerLeft.Y) / cellHeight));
                }
                else
                {
                    // The remaining mode makes a single row as tall as the extent and counts
                    // columns from the requested cell width.
                    cellColumns = (int)Math.Ceiling((double)((pntUpperRight.X - pntLowerLeft.X) / cellWidth));
                    cellRows = 1;
                    cellHeight = (pntUpperRight.Y - pntLowerLeft.Y);
                }
            }
            else
            {
                if (cellArrangeMode == CellArrangeMode.ByDimension)
                {
                    // Without a usable extent, counts are the field size over the axis factor over
                    // the cell size, converted from millimetres and truncated by the int cast.
                    cellColumns = (int)Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, scanProject.ScanProject.ProjectSettings.DefaultUnit, (float)(ScanDevice.FIELD_SIZE / scanProject.ScanProject.ProjectSettings.XFactor / (float)cellWidth));
                    cellRows = (int)Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, scanProject.ScanProject.ProjectSettings.DefaultUnit, (float)(ScanDevice.FIELD_SIZE / scanProject.ScanProject.ProjectSettings.YFactor / (float)cellHeight));
                }
                else if (cellArrangeMode == CellArrangeMode.ByRow)
                {
                    cellColumns = (int)Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, scanProject.ScanProject.ProjectSettings.DefaultUnit, (float)(ScanDevice.FIELD_SIZE / scanProject.ScanProject.ProjectSettings.XFactor / (float)cellWidth));
                    cellRows = 1;
                }
                else
                {
                    cellColumns = 1;
                    cellRows = (int)Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, scanProject.ScanProject.ProjectSettings.DefaultUnit, (float)(ScanDevice.FIELD_SIZE / scanProject.ScanProject.ProjectSettings.YFactor / (float)cellHeight));
                }
            }

            // Truncation gives 0 when a cell is larger than the field, so both counts are raised
            // to at least 1 before the grid is built.
            if (cellRows == 0)
                cellRows = 1;
            if (cellColumns == 0)
                cellColumns = 1;

            // Sizes overwritten in the ByRow or single-row branches are passed on, so those cells
            // span the full extent on that axis.
            RectangularCellTilingGridHelper.SetDefiningPoints(rectangularCellTilingGrid, pntLowerLeft, cellColumns, cellRows, cellWidth, cellHeight);
        }

        /// <summary>
        /// Use this method to update 3D automation object. The unit is mm.
        /// </summary>
        private static void Set3DDefiningPoints(TilingAutomationObject tilingAutomationObject, RectangularCellTilingGrid rectangularCellTilingGrid, float cellWidth, float cellHeight, TwoDScanProjectEditorVM scanProject, CellArrangeMode cellArrangeMode)
        {
            // Treats the requested sizes as proportions of FIELD_SIZE and rescales them by the
            // field's physical extent. size × (FIELD_SIZE / factor) / FIELD_SIZE reduces to size /
            // factor, so a cell width of 50 with an XFactor of 2 becomes 25 mm.
            ProjectSettings projectSettings = default;
            float width = default;
            float height = default;
            float newWidthMm = default;
            float newHeightMm = default;

            // convert 3D element size to its original size. 
            projectSettings = scanProject.ScanProject.ProjectSettings;
            width = (float)ScanDevice.FIELD_SIZE / projectSettings.XFactor;
            height = (float)ScanDevice.FIELD_SIZE / projectSettings.YFactor;
            newWidthMm = width * cellWidth / (float)ScanDevice.FIELD_SIZE;
            newHeightMm = height * cellHeight / (float)ScanDevice.FIELD_SIZE;
            // In an inch project the millimetre sizes are converted, for example 25 mm to about
            // 0.984 in, before the dimension overload compares them with the drawing extent.
            if (projectSettings.DefaultUnit == Ixtador.Framework.Unit.Inches)
            {
                newWidthMm = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, Ixtador.Framework.Unit.Inches, newWidthMm);
                newHeightMm = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, Ixtador.Framework.Unit.Inches, newHeightMm);
            }

            // Counting, clamping and anchoring are delegated to the size-based overload.
            SetDefiningPoints(tilingAutomationObject, rectangularCellTilingGrid, newWidthMm, newHeightMm, scanProject, cellArrangeMode);
        }


        /// <summary>
        /// Clear out XYTable selection if XYTables is not a valid collection.
        /// </summary>
        private void OnXYTablesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Null XYTable out if it is no longer a valid table
            if (!XYTables.Any(device => device.Equals(TilingAutomationObject.XYTableIdentity)))
            {
                // The stored identity is cleared and OnXYTableChanged runs so that dependants stop
                // using a table that vanished from the collection.
                TilingAutomationObject.XYTableIdentity = null;
                OnXYTableChanged();
            }

            // Both the collection and the selection are announced on every change, whether or not
            // the selection was cleared.
            RaisePropertyChanged(() => XYTables);
            RaisePropertyChanged(() => XYTable);
        }

        /// <summary>
        /// Regenerates the editor script only when a tiling grid exists, passing this view-model as
        /// the variable service together with the project laser settings and the laserCheck flag.
        /// </summary>
        internal void RefreshScriptRefComplete( bool laserCheck)
        {
            if (TilingAutomationObject.TilingGrid != null)
            {
                //Load under each Automation Object
                //It is perfectly possible that there may be different scripts for the various Automation Objects more than one per Hardware Profile

                new ScanningVariableServiceFactory(this);
                // The factory above is constructed for its side effects only; the reference is not
                // kept.
                ScriptEditorControlVM.Script = ScriptManager.GenerateAutomationObjectScript(TilingAutomationObject,
                    _scanProject, this, _scanProject.LaserSettings, null, laserCheck);
                // After regeneration the script editor is left editable.
                ScriptEditorControlVM.ReadOnly = false;
            }
        }

        #endregion

        #region Public Methods

        #region Update UI
        /// <summary>
        /// Selects the canvas tool for the grid type: Custom starts CreateGridCells, ByCount starts
        /// AddDimensionGridCells, and every other type starts Select. With no grid, nothing is
        /// started.
        /// </summary>
        private void UpdateForTilingGridChanged()
        {
            if(TilingAutomationObject.TilingGrid != null)
            {
                switch (TilingAutomationObject.TilingGrid.TilingGridType)
                {
                    case TilingGridType.Custom:
                        _canvas.StartOperation(CanvasOperation.CreateGridCells);
                        break;
                    case TilingGridType.ByCount:
                        _canvas.StartOperation(CanvasOperation.AddDimensionGridCells);
                        break;
                    default:
                        _canvas.StartOperation(CanvasOperation.Select);
                        break;
                }
            }
        }

        private void UpdateFromTilingAutomationObject()
        {
            // The refresh steps run only when ReadAutomationObject succeeds, with selection
            // disabled. UpdateFromGridType inside this sequence needs TilingGrid to be non-null.
            if (ReadAutomationObject(TilingAutomationObject, _scanProject, this, isSelectionEnabled:false))
            {
                UpdateParameterGroup();
                UpdateFromGridType();
                RefreshAutomationObject();
                TilingFrindlyNameData.UpdateFriendlyName();
                OnXYTableChanged();
                // Script defaults are created before RefreshScriptReferences runs, so the
                // refreshed references can include them.
                PostProcessData.CreateScriptDefault();
                SelectionDataIgnore = false;
                CheckIsTilingGridLoadedFromAnotherProject();

                RaisePropertyChanged(() => VisibilityOfTotalPartSize);
                RaisePropertyChanged(() => AutomationBase);
                RaisePropertyChanged(() => IsSynchronizedDataEnabled);
                RaisePropertyChanged(() => IsRecalculateTilingEnabled);
                RefreshScriptReferences();

                // Marks the project as modified and then recomputes the global cell box
                // dimensions.
                _scanProject.ProjectEditorDirty = true;
                UpdateGlbCellBoxDims(true);
            }
        }

        /// <summary>
        /// Walks every shape on every layer of every scan image. A group whose direct children
        /// include a Text shape triggers the recalculation warning. Nested groups below the first
        /// level are not searched.
        /// </summary>
        internal static void CheckIsTilingGridLoadedFromAnotherProject(TwoDScanProjectEditorVM project)
        {
            foreach (var scanImage in project.ScanProject.ScanImageList)
            {
                foreach (var layer in scanImage.ShapeDocument.LayerList)
                {
                    foreach (var shape in layer.ShapeList)
                    {
                        var isShow = false;
                        if (shape.ShapeType == IxtadorShapeType.Group)
                        {
                            // The as cast relies on a Group shape type meaning the object is an
                            // IxtadorGroup.
                            foreach (var subshape in (shape as IxtadorGroup).ShapeList)
                            {
                                if (subshape.ShapeType == IxtadorShapeType.Text)
                                {
                                    isShow = true;
                                    break;
                                }
                            }
                        }
                        if (isShow)
                        {
                            var result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowWarning("TilingGrid should be re-calculate by current toolhead value.");
                            // This break leaves only the shape loop of the current layer, so the
                            // warning can appear once per layer that holds such a group.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates UI based on grid selection.
        /// </summary>
        public void UpdateFromGridType()
        {
            TilingGridType tilingGridType = default;

            // TilingGrid must be non-null here because it is dereferenced without a check.
            tilingGridType = TilingAutomationObject.TilingGrid.TilingGridType;
            switch (tilingGridType)
            {
                case TilingGridType.Custom:
                    GridVM = new CustomGridVM(this);
                    break;
                case TilingGridType.ByCount:
                    GridVM = new ByCountGridVM(this);
                    break;
                case TilingGridType.ByDimension:
                    GridVM = new ByDimensionGridVM(this);
                    break;
            }
            RaisePropertyChanged(() => GridVM);
            // Always redraw grid after a grid type change
            CreateTilingGridGlyph();
        }

        private void Redraw()
        {
        }

        #endregion

        #endregion
    }
}
