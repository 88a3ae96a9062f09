/*
 * Reads a saved preferences XML file and copies each recognised top-level element into the
 * matching setting of this partial ApplicationPreference class. One private Restore method walks
 * the root's child elements in document order and dispatches on each element name: simple values
 * are parsed inline, and nested sections are handed to dedicated Restore… and LoadXml… helpers
 * defined elsewhere in the class. Because elements are applied one after another onto shared
 * instance state, a later element overwrites an earlier one, and some branches read values that
 * earlier elements may already have set. Any of several I/O, parsing or null errors stops the walk
 * and falls through to RestorePort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using Ixtador.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMaster.Data;
using WelveVex.ScanDevice.Base;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using System.Xml;
using System.Diagnostics;


namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// フレームワーク用の設定情報を管理する
    /// </summary>
    public partial class ApplicationPreference
    {
        #region privateメソッド ここから
        /// <summary>
        /// Loads the preferences stored at path into this instance; type is forwarded only to
        /// RestoreDefaultScriptFolder. Settings whose element is absent from the file keep whatever
        /// value they held before the call, so the method overlays the file onto the existing state
        /// rather than resetting it.
        /// </summary>
        private void Restore(string path, PreferenceType type)
        {
            try
            {
                // A missing file is not an error: nothing is read, no setting changes and
                // RestorePort is not called, so current values stay in effect.
                if (File.Exists(path))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // The whole text is read first and then parsed, so a malformed document raises
                    // XmlException from LoadXml before any setting is touched.
                    string text = File.ReadAllText(path);
                    xmlDoc.LoadXml(text);
                    // Only direct children of the root are examined, in file order; deeper levels
                    // are left to the helper each case calls. If the same element name appears
                    // twice, the second occurrence wins.
                    for (int i = 0; i < xmlDoc.DocumentElement.ChildNodes.Count; i++)
                    {
                        XmlNode node = xmlDoc.DocumentElement.ChildNodes[i];
                        // Comments, whitespace and other non-element nodes among the children are
                        // skipped so that only named settings reach the switch.
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            string name = node.Name;
                            // Matching on the element name is exact and case-sensitive, so an
                            // element whose name differs only in letter case falls to the default
                            // branch.
                            switch (name)
                            {                                    
                                case "DockLayoutSettings":
                                    this.DockLayoutSettings = node.InnerText;
                                    break;                                                                                                                                                                                                                                                                                                                                                                                                                                                     
                                case "UIColorScheme":
                                    // Enum.Parse expects a member name of eOffice2007ColorScheme,
                                    // case-sensitive in this overload; text that names no member
                                    // throws ArgumentException, which the first catch below
                                    // handles.
                                    this.UIColorScheme = (eOffice2007ColorScheme)Enum.Parse(typeof(eOffice2007ColorScheme), node.InnerText);
                                    break;
                                case "UIBaseSchemeColor":
                                    // The text must be in a form ColorConverter can read, such as
                                    // a known colour name; the converter returns object, hence the
                                    // cast.
                                    this.UIBaseSchemeColor = (Color)new ColorConverter().ConvertFromString(node.InnerText);
                                    break;
                                   
                                case "PreferredLaserType":
                                    this.PreferredLaserType = node.InnerText;
                                    break;
                                                                                                                                       
                                // Nested sections like this one are passed as the whole XmlNode so
                                // the helper can read its own child elements and attributes.
                                case "MotionSettings":
                                    RestoreMotionSettings(node);
                                    break;
                                
                                case "MachiningDevice":
                                    RestoreMachiningDevice(node);
                                    break;
                                 
                                
                                case "PlotDevice":
                                    RestorePlotDevice(node);
                                    break;
                                
                                case "LaserDevice":
                                    RestoreLaserDevice(node);
                                    break;
                                case "LaserOutputControl":
                                    RestoreLaserOutputControl(node);
                                    break;
                                                                                                                                                                                                                                                                               
                                case "AutoSaveInterval":
                                    // XmlConvert parses with XML Schema rules independent of the
                                    // current culture, so the integer must be plain digits with an
                                    // optional sign, for example "300".
                                    this.AutoSaveInterval = XmlConvert.ToInt32(node.InnerText);
                                    break;
                                case "SaveWithDeviceIndependentScanningData":
                                    // XmlConvert.ToBoolean accepts the lowercase literals "true"
                                    // and "false" as well as "1" and "0", with surrounding
                                    // whitespace allowed.
                                    this.SaveWithDeviceIndependentScanningData = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "AreReopenedLastOpenedFiles":
                                    this.AreReopenedLastOpenedFiles = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "ShowQuickAccessToolsOnTop":
                                    this.ShowQuickAccessToolsOnTop = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "RibbonExpanded":
                                    this.RibbonExpanded = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "ExtendedSettings":
                                    // Unlike the other sections, this one is deserialised into the
                                    // existing extendedSettings object in place rather than being
                                    // replaced with a new instance.
                                    this.extendedSettings.DeserializeFromXml(node);
                                    break;
                                case "GridSpacingInchModeIn2D":
                                    // Floating values use the invariant XML format, so the file
                                    // holds "0.5" with a dot even on systems whose culture uses a
                                    // decimal comma.
                                    this.GridSpacingInchModeIn2D = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "GridSpacingMMModeIn2D":
                                    this.GridSpacingMMModeIn2D = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "GridSpacingInchModeIn3D":
                                    this.GridSpacingInchModeIn3D = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "GridSpacingMMModeIn3D":
                                    this.GridSpacingMMModeIn3D = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "CanvasZoomDirectionIn3D":
                                    // bool.TryParse checks the text first, and anything it
                                    // rejects, for example "1" or an empty element, leaves the
                                    // setting false instead of throwing.
                                    bool zoomDirection = false;
                                    if (bool.TryParse(node.InnerText, out zoomDirection))
                                    {
                                        this.CanvasZoomDirectionIn3D = XmlConvert.ToBoolean(node.InnerText);
                                    }
                                    else
                                    {
                                        this.CanvasZoomDirectionIn3D = false;
                                    }
                                    break;
                                case "LoggedUserName":
                                    this.LoggedUserName = node.InnerText;
                                    break;
                                case "ApplicationCulture":
                                    // An empty element means no culture was chosen, so the name of
                                    // the culture the application currently runs under, such as
                                    // "en-US", is stored in its place.
                                    this.ApplicationCulture = string.IsNullOrEmpty(node.InnerText) ? System.Windows.Forms.Application.CurrentCulture.Name : node.InnerText;
                                    break;
                                
                                case "IMSPortNumber":
                                    // The element is named after the port number but is handed to
                                    // a helper, so the whole node, not just its text, decides the
                                    // port settings.
                                    this.RestorePortSettings(node);
                                    break;
                                case "ScanningEventLogPath":
                                    // As with the port element, the log path element goes through
                                    // a helper instead of a direct text assignment.
                                    this.RestoreScanningEventLogSettings(node);
                                    break;         
                                case "OutputWindowFont":
                                    this.OutputWindowFont = node.InnerText;
                                    break;
                                case "OutputWindowFontSize":
                                    this.OutputWindowFontSize = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "OutputWindowDisplayItemLimit":
                                    // ToInt16 limits the stored item count to the range -32768
                                    // through 32767; a larger number such as "40000" does not fit
                                    // in this type.
                                    this.OutputWindowDisplayItemLimit = XmlConvert.ToInt16(node.InnerText);
                                    break;
                                case "ApplyOutputWindowDisplayItemLimit":
                                    this.ApplyOutputWindowDisplayItemLimit = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                                                                                                                                                  
                                case "ScriptEditorFont":
                                    this.ScriptEditorFont = node.InnerText;
                                    break;
                                case "ScriptEditorFontSize":
                                    this.ScriptEditorFontSize = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;                                                                                                                                                                                                                                                                                                                           
                                   
                                case "ShowModulationAsFrequency":
                                    this.ShowModulationAsFrequency = XmlConvert.ToBoolean(node.InnerText);
                                    break;                      
                                case "EnableVariablePolyDelay":
                                    this.EnableVariablePolyDelay = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                   
                                case "DefaultScriptFolder":
                                    // This is the only place the type argument of Restore is used,
                                    // letting the script folder be restored differently per
                                    // preference type.
                                    RestoreDefaultScriptFolder(node, type);
                                    break;  
                                case "UserScriptToleratePollingTimeoutCount":
                                    this.RestoreUserScriptToleratePollingTimeoutCount(node);
                                    break;                            
                                case "ExcludeUserScripts":
                                    this.ExcludeUserScripts = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "CameraDevice":
                                    // The helper returns a settings object that replaces the field
                                    // outright, so a second CameraDevice element discards the
                                    // first one's result.
                                    this.cameraDeviceSettings = this.RestoreCameraDevice(node);
                                    break;
                                case "cbRTTracing":
                                    this.cbRTTracing = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "MaximumSegmentationError":
                                    this.MaximumSegmentationError = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "EnableImageStreamingByDefault":
                                    this.EnableImageStreamingByDefault = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "RandomPositionModulationSettings":
                                    this.RestoreRandomPositionModulationSettings(node);
                                    break;
                                case "LaneControl":
                                    this.RestoreLaneControl(node);
                                    break;
                                case "MarkingLayerColorSettings":
                                    this.RestoreMarkingLayerColorSettings(node);
                                    break;
                                
                                case "HideLargeVectorImageContent":
                                    this.HideLargeVectorImageContent = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "ShowCircleDrillPatternFullContent":
                                    this.ShowCircleDrillPatternFullContent = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "ShapeDefaultReferencePosition":
                                    // The stored integer is cast directly to the enum without a
                                    // range check, so the number in the file must match the
                                    // underlying value of the intended member, for example 0 for
                                    // the first member when default numbering applies.
                                    this.ShapeDefaultReferencePosition = (ReferencePositionStyle)XmlConvert.ToInt32(node.InnerText);
                                    break;
                                case "ShapeDefaultEditingStyle":
                                    this.ShapeDefaultEditingStyle = (ShapeEditingStyle)XmlConvert.ToInt32(node.InnerText);
                                    break;
                                case "ScriptAssistantPort":
                                    this.ScriptAssistantPort = XmlConvert.ToInt32(node.InnerText);
                                    break;   
                                                             
                                case "NumericTextBoxDecimalPlacesToShow":
                                    this.NumericTextBoxDecimalPlacesToShow = XmlConvert.ToInt32(node.InnerText);
                                    break;
                                
                                case "LaserBeamWidth":
                                    this.LaserBeamWidth = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "LastOpenProjectFileDirectory":
                                    this.LastOpenProjectFileDirectory = node.InnerText;
                                    break;
                                case "LastOpenProjectFileFilterIndex":
                                    this.LastOpenProjectFileFilterIndex = XmlConvert.ToInt32(node.InnerText);
                                    break;
                                case "PrescriptFile":
                                    this.PrescriptFile = node.InnerText;
                                    break;
                                case "PostscriptFile":
                                    this.PostscriptFile = node.InnerText;
                                    break;
                                case "PreScriptEnabledOnlyWhenScanProjectMarking":
                                    this.PreScriptEnabledOnlyWhenScanProjectMarking = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "PostScriptEnabledOnlyWhenScanProjectMarking":
                                    this.PostScriptEnabledOnlyWhenScanProjectMarking = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "DefaultUserScriptFile":
                                    this.DefaultUserScriptFile = node.InnerText;
                                    break;

                                case "LaserModulationDelay":
                                    this.LaserModulationDelay = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "LaserPulseSkew":
                                    this.LaserPulseSkew = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "LaserOffLag":
                                    this.LaserOffLag = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "MarkingProcessBreakLength":
                                    this.MarkingProcessBreakLength = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;                                                                                               
                                case "LaserProfileSaveMode":
                                    // Stored as the numeric value of ProfileSaveOption, cast the
                                    // same way as the other enum settings above.
                                    this.LaserProfileSaveMode = (ProfileSaveOption)XmlConvert.ToInt32(node.InnerText);
                                    break;
                                   
                                case "DefaultFontName":
                                    this.DefaultFontName = node.InnerText;
                                    break;
                                   
                                   
                                case "ShowInitializeHatchWindow":
                                    this.ShowInitializeHatchWindow = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                
                                    
                                case "HatchPatternList":
                                    // A pattern list under this element is not kept in memory as a
                                    // list; when it holds at least one entry it is turned into a
                                    // saved hatch profile file that becomes the default.
                                    IList<HatchPattern> pList = this.RestoreHatchPatternList(node);
                                    if ((pList != null) && (pList.Count > 0))
                                    {
                                        // Both fields are set here, but they are also ordinary
                                        // elements handled further down; whichever of these
                                        // elements comes later in the file decides their final
                                        // value.
                                        DefaultHatchProfileName = "DefaultHatchProfile";
                                        IsDefaultHatchProfileUse = true;
                                        HatchProfile profile = new HatchProfile();
                                        // The profile takes its distance unit from
                                        // ApplicationDefaultUnit as it stands at this point, so
                                        // the unit element only affects it when that element
                                        // appears earlier in the file.
                                        profile.DistanceUnit = this.ApplicationDefaultUnit.UnitType;
                                        profile.ProfileName = DefaultHatchProfileName;
                                        // Null entries are skipped and every other pattern is
                                        // cloned, so the profile does not share pattern objects
                                        // with pList; with three entries of which one is null, the
                                        // profile receives two clones.
                                        foreach (HatchPattern p in pList)
                                        {
                                            if (p != null)
                                            {
                                                profile.HatchPatternList.Add(p.Clone());
                                            }
                                        }
                                        // The profile is written to
                                        // ProfileFolder\HatchProfile\DefaultHatchProfile.xml, and
                                        // an existing file there is written over on each restore
                                        // that reaches this branch. Failures while saving surface
                                        // inside this try block like any other error.
                                        string filePath = Path.Combine(ApplicationFolders.ProfileFolder, "HatchProfile");
                                        string fileName = DefaultHatchProfileName + ".xml";
                                        string fullPath = Path.Combine(filePath, fileName);
                                        profile.SaveHatchProfile(fullPath);
                                    }
                                    break;
                                   
                                case "DefaultHatchPatternProperties":
                                    // Uses the same list reader as HatchPatternList, but here the
                                    // result is stored directly as the default pattern properties
                                    // with no file written.
                                    this.DefaultHatchPatternProperties = this.RestoreHatchPatternList(node);
                                    break;
                                   
                                       
                                case "ApplyDefaultFillToTextWhenImportingFiles":
                                    this.ApplyDefaultFillToTextWhenImportingFiles = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "ExplodeNJoinShapesPriorToHatch":
                                    this.ExplodeNJoinShapesPriorToHatch = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "GenerateHatchInScanDevice":
                                    this.GenerateHatchInScanDevice = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "ImportIntoMultipleDrillShapes":
                                    this.ImportIntoMultipleDrillShapes = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "SimulatedSkyWritingEnabled":
                                    this.SimulatedSkyWritingEnabled = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                case "KeepScanShapesWithLsjFile":
                                    this.KeepScanShapesWithLsjFile = XmlConvert.ToBoolean(node.InnerText);
                                    break;                                                                   
                                case "ResolutionUnit":
                                    // Like the other enum settings, the raster resolution unit is
                                    // stored as its integer value and cast without validation.
                                    this.ResolutionUnit = (RasterResolutionUnitStyle)XmlConvert.ToInt32(node.InnerText);
                                    break;
                                case "MarkingLayerSkippingSettings":
                                    this.RestoreMarkingLayerSkippingSettings(node);
                                    break;
                                case "EnableReverseMappingFromFrequencyToWaveform":
                                    this.EnableReverseMappingFromFrequencyToWaveform = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                   
                                case "DashLineDashDistance":
                                    this.DashLineDashDistance = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                case "DashLineSpaceDistance":
                                    this.DashLineSpaceDistance = (System.Single)XmlConvert.ToSingle(node.InnerText);
                                    break;
                                   
                                   
                                case "DefaultRasterProfileName":
                                    this.DefaultRasterProfileName = node.InnerText;
                                    break;
                                case "IsDefaultRasterProfileUse":
                                    this.IsDefaultRasterProfileUse = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                   
                                
                                case "DefaultVectorMappingFileName":
                                    this.DefaultVectorMappingFileName = node.InnerText;
                                    break;
                                case "IsDefaultVectorMappingFileUse":
                                    this.IsDefaultVectorMappingFileUse = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                   
                                // Read as a plain boolean here; it can override the true value set
                                // by the HatchPatternList branch when it follows that element in
                                // the file.
                                case "IsDefaultHatchProfileUse":
                                    this.IsDefaultHatchProfileUse = XmlConvert.ToBoolean(node.InnerText);
                                    break;
                                   
                                case "DefaultHatchProfileName":
                                    this.DefaultHatchProfileName = node.InnerText;
                                    break;
                                // The XmlStringRes cases compare against constant tag names, so
                                // those names can only change by changing the constants, and each
                                // constant must differ from every other case label.
                                case XmlStringRes.PreferenceUnitElemName:
                                    this.ApplicationDefaultUnit = LoadUnitPreferenceFromXML(node);
                                    break;
                                case XmlStringRes.EditorPreferencesTagName:
                                    this.LoadXmlForScriptAssistanceApplication(node);
                                    break;
                                // Marking and shape preference elements share one loader, which
                                // receives the node and can tell them apart by its name.
                                case XmlStringRes.MarkingPreferenceTagName:
                                case XmlStringRes.ShapePreferenceTagName:
                                    this.LoadXmlForMarkingPreference(node);
                                    break;
                                // Four list-style elements share one loader, which is handed the
                                // node and can tell the lists apart by the node's name.
                                case XmlStringRes.ReopenItemListTagName:
                                case XmlStringRes.RecentDocumentsTagName:
                                case XmlStringRes.AutoSavedDocumentsTagName:
                                case XmlStringRes.ShortcutCommandsTagName:
                                    this.LoadXmlForFileList(node);
                                    break;
                                case XmlStringRes.WindowLayoutTagName:
                                    this.LoadXmlForUserWind(node);
                                    break;
                                case XmlStringRes.ExternalToolsTagName:
                                    this.LoadXmlForExternalTools(node);
                                    break;
                                case XmlStringRes.AutoConnectDeviceListTagName:
                                    this.LoadXmlForScanningDeviceAutoConnectPreference(node);
                                    break;
                                case XmlStringRes.DefaultSelectedDeviceTagName:
                                    this.LoadXmlForDefaultSelectedDevice(node);
                                    break;
                                case XmlStringRes.HatchAutoConnectInfoTagName:
                                    this.LoadXmlForHatchAutoConnectApplication(node);
                                    break;
                                // nameof yields the enum member names "Laser" and "Hotkeys", so
                                // these element names follow any rename of those members, and each
                                // is loaded with its matching PreferenceType.
                                case nameof(PreferenceType.Laser):
                                    LoadPreference(node, PreferenceType.Laser);
                                    break;
                                case nameof(PreferenceType.Hotkeys):
                                    LoadPreference(node, PreferenceType.Hotkeys);
                                    break;
                                // Unknown element names are ignored at run time; with a debugger
                                // attached, execution pauses here so an unrecognised or misspelled
                                // tag can be seen.
                                default:
                                    if (Debugger.IsAttached)
                                    {
                                        Debugger.Break();
                                    }
                                    break;
                            }
                        }
                        
                    }
                }
            }
            catch (ArgumentException)
            {
                // Every catch clause makes the same call, so the exception type only decides
                // whether recovery happens at all. Settings assigned before the failing element
                // keep their new values, and all remaining elements are skipped.
                RestorePort();
            }
            catch (IOException)
            {
                RestorePort();
            }
            catch (UnauthorizedAccessException)
            {
                RestorePort();
            }
            catch (NotSupportedException)
            {
                RestorePort();
            }
            catch (System.Security.SecurityException)
            {
                RestorePort();
            }
            catch (XmlException)
            {
                // Raised by LoadXml for text that is not well-formed XML, before the loop assigns
                // anything.
                RestorePort();
            }
            catch (NullReferenceException)
            {
                // Handled the same way as the other failures, so a null reached while reading the
                // document or inside a helper also ends the walk and falls back to RestorePort.
                RestorePort();
            }
        }
        #endregion privateメソッド ここまで

    }
}
