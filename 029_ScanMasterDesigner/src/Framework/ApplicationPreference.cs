/*
 * Reads and writes the application's preference settings as XML. Each top-level writer creates a
 * root element, appends it to an empty XmlDocument, then writes values through AppendNode,
 * AppendPreference and nested writers in a fixed order. Several nested writers (unit, editor and
 * default hatch pattern) attach their element to document.DocumentElement, so they must run after
 * the root element is appended. Each loader walks the children of a given node and picks a branch
 * by element name or by an attribute to fill properties or collections. In most methods a failure
 * is passed to ErrorManager.HandleError along with the local state at that moment, then rethrown.
 */
using System;
using DevComponents.DotNetBar.Rendering;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.EditorPreferences;

namespace ScanMasterDesigner.Framework
{
	/// <summary>
	/// The Application Preferences.  Contains all application preferences that are
	/// serializable. To add new properties, you need to:
	///  <list>
	///   <item>- Add the property here</item>
	///   <item>- Add code to read the property during deserialization, and write it
	///     during serialization.</item>
	///   <item>- You should use XmlConvert.ToString when converting datatypes to strings, and XmlConvert.To[X] when converting back, e.g.,
	///     XmlConvert.ToString(someBoolValue) and XmlConvert.ToBoolean(someStringValue).</item>
	///  </list>
	/// </summary>
	public partial class ApplicationPreference
	{
		#region Methods
		/// <summary>
		/// Writes the machine, logon, scripting, measurement, marking, script editor and import
		/// settings under a new application root. Numbers and booleans go through XmlConvert so the
		/// text does not depend on the current culture, and enums are written as their integer
		/// values.
		/// </summary>
		private void WriteXmlForScriptAssistanceApplication(XmlDocument document)
		{
			// Declared outside the try so the catch block can report it. It stays null if
			// CreateElement is the call that failed.
			XmlElement applicationElement = null;

			try
			{
				applicationElement = document.CreateElement(XmlStringRes.ApplicationTagName);
				// An XmlDocument can have only one document element, and appending a second one
				// throws. The document must therefore be empty, and this element becomes the
				// DocumentElement that the nested writers below append to.
				XmlNode parentNode = document.AppendChild(applicationElement);

				//Machine
				AppendNode(document, XmlStringRes.PreferredLaserTypeTagName, this.PreferredLaserType);
				AppendNode(document, XmlStringRes.SaveWithDeviceIndependentScanningDataTagName, XmlConvert.ToString(this.SaveWithDeviceIndependentScanningData));
				// Must come after the root append, because this writer attaches its element to
				// xmlDoc.DocumentElement.
				this.WriteXmlForUnitPreference(document);
				AppendPreference(document, PreferenceType.Laser);
				AppendNode(document, XmlStringRes.GridSpacingInchModeIn2DTagName, XmlConvert.ToString(GridSpacingInchModeIn2D));
				AppendNode(document, XmlStringRes.GridSpacingMMModeIn2DTagName, XmlConvert.ToString(GridSpacingMMModeIn2D));
				AppendNode(document, XmlStringRes.GridSpacingInchModeIn3DTagName, XmlConvert.ToString(GridSpacingInchModeIn3D));
				AppendNode(document, XmlStringRes.GridSpacingMMModeIn3DTagName, XmlConvert.ToString(GridSpacingMMModeIn3D));
				AppendNode(document, XmlStringRes.MarkingProcessBreakLengthTagName, XmlConvert.ToString(this.MarkingProcessBreakLength));
				AppendNode(document, XmlStringRes.CanvasZoomDirectionIn3DTagName, XmlConvert.ToString(this.CanvasZoomDirectionIn3D));

				// Logon
				AppendNode(document, XmlStringRes.LoggedUserNameTagName, this.LoggedUserName);
				AppendNode(document, XmlStringRes.ShowModulationAsFrequencyTagName, XmlConvert.ToString(this.ShowModulationAsFrequency));
				AppendNode(document, XmlStringRes.EnableVariablePolyDelayTagName, XmlConvert.ToString(this.EnableVariablePolyDelay));
				AppendNode(document, XmlStringRes.ExcludeUserScriptsTagName, XmlConvert.ToString(this.ExcludeUserScripts));
				AppendNode(document, XmlStringRes.cbRTTracingTagName, XmlConvert.ToString(this.cbRTTracing));
				AppendNode(document, XmlStringRes.MaximumSegmentationErrorTagName, XmlConvert.ToString(this.MaximumSegmentationError));
				AppendNode(document, XmlStringRes.EnableImageStreamingByDefaultTagName, XmlConvert.ToString(this.EnableImageStreamingByDefault));
				AppendNode(document, XmlStringRes.LoggedUserNameTagName, this.LoggedUserName);
				AppendNode(document, XmlStringRes.HideLargeVectorImageContentTagName, XmlConvert.ToString(this.HideLargeVectorImageContent));
				AppendNode(document, XmlStringRes.ShowCircleDrillPatternFullContentTagName, XmlConvert.ToString(this.ShowCircleDrillPatternFullContent));
				// The enum is stored as its integer, so a reader has to cast the integer back, as
				// the hatch pattern loader does for its enum fields.
				AppendNode(document, XmlStringRes.ShapeDefaultReferencePositionTagName, XmlConvert.ToString((int)this.ShapeDefaultReferencePosition));
				AppendNode(document, XmlStringRes.ShapeDefaultEditingStyleTagName, XmlConvert.ToString((int)this.ShapeDefaultEditingStyle));

				//Scripting
				AppendNode(document, XmlStringRes.ScriptAssistantPortTagName, XmlConvert.ToString(this.ScriptAssistantPort));

				//Measurement
				AppendNode(document, XmlStringRes.NumericTextBoxDecimalPlacesToShowTagName, XmlConvert.ToString(this.NumericTextBoxDecimalPlacesToShow));

				//Marking
				AppendNode(document, XmlStringRes.LaserBeamWidthTagName, XmlConvert.ToString(this.LaserBeamWidth));
				AppendNode(document, XmlStringRes.PrescriptFileTagName, this.PrescriptFile);
				AppendNode(document, XmlStringRes.PostscriptFileTagName, this.PostscriptFile);
				AppendNode(document, XmlStringRes.PreScriptEnabledOnlyWhenScanProjectMarkingTagName, XmlConvert.ToString(this.PreScriptEnabledOnlyWhenScanProjectMarking));
				AppendNode(document, XmlStringRes.PostScriptEnabledOnlyWhenScanProjectMarkingTagName, XmlConvert.ToString(this.PostScriptEnabledOnlyWhenScanProjectMarking));
				AppendNode(document, XmlStringRes.DefaultUserScriptFileTagName, this.DefaultUserScriptFile);
				AppendNode(document, XmlStringRes.LaserModulationDelayTagName, XmlConvert.ToString(this.LaserModulationDelay));
				AppendNode(document, XmlStringRes.LaserPulseSkewTagName, XmlConvert.ToString(this.LaserPulseSkew));
				AppendNode(document, XmlStringRes.LaserOffLagTagName, XmlConvert.ToString(this.LaserOffLag));

				// Shape and marking preferences are written by their own methods at this point in
				// the sequence.
				WriteXmlForShapePreference(document);
				WriteXmlForMarkingPreference(document);

				AppendNode(document, XmlStringRes.LaserProfileSaveModeTagName, XmlConvert.ToString((int)this.LaserProfileSaveMode));

				//Script Editor
				AppendNode(document, XmlStringRes.DefaultFontNameTagName, this.DefaultFontName);
				AppendNode(document, XmlStringRes.ShowInitializeHatchWindowStatusTagName, XmlConvert.ToString(ShowInitializeHatchWindow));
				AppendNode(document, XmlStringRes.ApplyDefaultFillToTextWhenImportingFilesTagName, XmlConvert.ToString(ApplyDefaultFillToTextWhenImportingFiles));
				AppendNode(document, XmlStringRes.ExplodeNJoinShapesPriorToHatchTagName, XmlConvert.ToString(ExplodeNJoinShapesPriorToHatch));

				// Writes the default hatch patterns as one container element under the root. Like
				// the unit writer, it needs the root to already exist.
				WriteXmlForDefaultHatchPattern(document);

				AppendNode(document, XmlStringRes.GenerateHatchInScanDeviceTagName, XmlConvert.ToString(GenerateHatchInScanDevice));
				AppendNode(document, XmlStringRes.ImportIntoMultipleDrillShapesTagName, XmlConvert.ToString(ImportIntoMultipleDrillShapes));
				AppendNode(document, XmlStringRes.SimulatedSkyWritingEnabledTagName, XmlConvert.ToString(SimulatedSkyWritingEnabled));
				AppendNode(document, XmlStringRes.KeepScanShapesWithLsjFileTagName, XmlConvert.ToString(KeepScanShapesWithLsjFile));

				//Import
				AppendNode(document, XmlStringRes.ResolutionUnitTagName, XmlConvert.ToString((int)ResolutionUnit));
				AppendNode(document, XmlStringRes.EnableReverseMappingFromFrequencyToWaveformTagName, XmlConvert.ToString(EnableReverseMappingFromFrequencyToWaveform));

				AppendNode(document, XmlStringRes.DashLineDashDistanceName, XmlConvert.ToString(DashLineDashDistance));
				AppendNode(document, XmlStringRes.DashLineSpaceDistanceName, XmlConvert.ToString(DashLineSpaceDistance));

				AppendNode(document, XmlStringRes.DefaultRasterProfileNameTagName, DefaultRasterProfileName);
				AppendNode(document, XmlStringRes.IsDefaultRasterProfileUseTagName, XmlConvert.ToString(IsDefaultRasterProfileUse));

				AppendNode(document, XmlStringRes.DefaultVectorMappingFileNameTagName, DefaultVectorMappingFileName);
				AppendNode(document, XmlStringRes.IsDefaultVectorMappingFileUseTagName, XmlConvert.ToString(IsDefaultVectorMappingFileUse));

				AppendNode(document, XmlStringRes.IsDefaultHatchProfileUseTagName, XmlConvert.ToString(IsDefaultHatchProfileUse));
				AppendNode(document, XmlStringRes.DefaultHatchProfileNameTagName, DefaultHatchProfileName);

				WriteXmlForHatchAutoConnectPreference(document);
			}
			catch (Exception ex)
			{
				// HandleError receives the exception together with the document and the partly
				// built element. The bare throw that follows keeps the original stack trace for
				// the caller.
				ErrorManager.HandleError(ex, this, document, applicationElement);
				throw;
			}
		}

		/// <summary>
		/// Writes the user interface settings under a new application root. These cover docking
		/// layout, color scheme, auto-save, output window, script editor fonts, recently opened
		/// files, external editors and tools, hotkeys, device auto-connect, editor preferences and
		/// user wind.
		/// </summary>
		private void WriteXmlForMasterUserInterface(XmlDocument document)
		{
			XmlElement applicationElement = null;
			// Set to the default value before the try, so the catch can pass it to HandleError
			// even if the failure happens before UIColorScheme is read.
			DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme colorScheme = default(DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme);

			try
			{
				applicationElement = document.CreateElement(XmlStringRes.ApplicationTagName);
				XmlNode parentNode = document.AppendChild(applicationElement);

				// Save the docking layout first
				AppendNode(document, XmlStringRes.DockingLayoutTagName, UseDefaultLayout ? string.Empty : DockLayoutSettings);
				// System.Drawing.ColorConverter turns the color into its string form, which can be
				// a known color name or a component list.
				AppendNode(document, XmlStringRes.UIBaseSchemeColorTagName, new ColorConverter().ConvertToString(UIBaseSchemeColor));
				colorScheme = UIColorScheme;
				// This enum is stored by name through ToString, unlike the integer casts used in
				// the script assistance writer. A reader must parse it by name.
				AppendNode(document, XmlStringRes.UIColorSchemeTagName, colorScheme.ToString());
				AppendNode(document, XmlStringRes.AutoSaveIntervalTagName, XmlConvert.ToString(AutoSaveInterval));

				AppendNode(document, XmlStringRes.ShowQuickAccessToolsOnTopTagName, XmlConvert.ToString(ShowQuickAccessToolsOnTop));
				AppendNode(document, XmlStringRes.RibbonExpandedTagName, XmlConvert.ToString(RibbonExpanded));
				AppendNode(document, XmlStringRes.ApplicationCultureTagName, ApplicationCulture);
				//Output Window
				AppendNode(document, XmlStringRes.OutputWindowFontTagName, OutputWindowFont);
				AppendNode(document, XmlStringRes.OutputWindowFontSizeTagName, XmlConvert.ToString(OutputWindowFontSize));
				AppendNode(document, XmlStringRes.OutputWindowDisplayItemLimitTagName, XmlConvert.ToString(OutputWindowDisplayItemLimit));
				AppendNode(document, XmlStringRes.ApplyOutputWindowDisplayItemLimitTagName, XmlConvert.ToString(ApplyOutputWindowDisplayItemLimit));

				//Script Editor
				AppendNode(document, XmlStringRes.ScriptEditorFontTagName, ScriptEditorFont);
				AppendNode(document, XmlStringRes.ScriptEditorFontSizeTagName, XmlConvert.ToString(ScriptEditorFontSize));

				//Opened Files
				AppendNode(document, XmlStringRes.AreReopenedLastOpenedFilesTagName, XmlConvert.ToString(AreReopenedLastOpenedFiles));
				AppendNode(document, XmlStringRes.LastOpenProjectFileDirectoryTagName, LastOpenProjectFileDirectory);
				AppendNode(document, XmlStringRes.LastOpenProjectFileFilterIndexTagName, XmlConvert.ToString(LastOpenProjectFileFilterIndex));
				// The external script editor collection writes its own XML into the same document.
				this.externalScriptEditors.SerializeToXml(document);

				WriteXmlForUserInterfacePreference(document);
				WriteXmlForOutputPreference(document);
				WriteXmlForAutoConnectDevicesPreference(document);
				WriteXmlForExternalTools(document);
				// Hotkeys are written through the shared preference mechanism with
				// PreferenceType.Hotkeys. The loader side is LoadPreference, which takes the same
				// type argument.
				AppendPreference(document, PreferenceType.Hotkeys);
				WriteXmlForScanningDeviceAutoConnect(document);
				WriteXmlForEditorPreference(document);
				WriteXmlForUserWind(document);
			}
			catch (Exception ex)
			{
				ErrorManager.HandleError(ex, this, document, applicationElement, colorScheme);
				throw;
			}
		}

		/// <summary>
		/// Creates a root element with the Opchar tag name instead of the application tag, then
		/// writes the job banking content beneath it. Like the other root writers, it needs an
		/// empty document.
		/// </summary>
		private void WriteXmlForOpcharApplication(XmlDocument document)
		{
			XmlElement applicationElement = null;

			try
			{
				applicationElement = document.CreateElement(XmlStringRes.OpcharTagName);
				XmlNode parentNode = document.AppendChild(applicationElement);
				WriteXmlForJobBankingApplication(document);
			}
			catch (Exception ex)
			{
				ErrorManager.HandleError(ex, this, document, applicationElement);
				throw;
			}
		}

		/// <summary>
		/// Groups the 2D canvas, camera and tiling preferences under one editor preferences
		/// element. Each preference object writes itself into that element.
		/// </summary>
		private void WriteXmlForEditorPreference(XmlDocument document)
		{
			XmlElement applicationElement = null;

			try
			{
				applicationElement = document.CreateElement(XmlStringRes.EditorPreferencesTagName);
				// Attaches to the existing root. If the document has no root yet, DocumentElement
				// is null, and the resulting exception is reported and rethrown.
				XmlNode parentNode = document.DocumentElement.AppendChild(applicationElement);
				this.TwoDCanvasPreferences.SaveToXml(document, applicationElement);
				this.CameraPreferences.SaveToXml(document, applicationElement);
				this.TilingPreferences.SaveToXml(document, applicationElement);
			}
			catch (Exception ex)
			{
				ErrorManager.HandleError(ex, this, document, applicationElement);
				throw;
			}
		}

		/// <summary>
		/// Load The Preference related properties from the Parent xml node.
		/// </summary>
		private void LoadXmlForScriptAssistanceApplication(XmlNode node)
		{
			// The loop starts at StartingChildIndex and advances by ChildNodesCountIncreementSize
			// each pass. Children that the step jumps over are never examined.
			var i = XmlStringRes.StartingChildIndex;
			XmlNode childNode = null;


			try
			{
				while (i < node.ChildNodes.Count)
				{
					childNode = node.ChildNodes[i];
					// Text, whitespace and comment nodes are skipped, so only elements are matched
					// by name.
					if (childNode.NodeType == XmlNodeType.Element)
					{
						switch (childNode.Name)
						{
							// Each recognized element replaces the whole preference object with
							// one built by its static LoadFromXml, which also receives this
							// instance.
							case XmlStringRes.EditorPreferenceTagName:
								this.TwoDCanvasPreferences = TwoDCanvasPreferences.LoadFromXml(childNode, this);
								break;

							case XmlStringRes.EditorCameraPreferenceTagName:
								this.CameraPreferences = CameraPreferences.LoadFromXml(childNode, this);
								break;

							case XmlStringRes.EditorTilingPreferenceTagName:
								this.TilingPreferences = TilingPreference.LoadFromXml(childNode, this);
								break;

							// Elements with unrecognized names are ignored and leave the current
							// objects unchanged.
							default:
								break;
						}
					}
					i += XmlStringRes.ChildNodesCountIncreementSize;
				}
			}
			catch (Exception ex)
			{
				ErrorManager.HandleError(ex, this, node, i, childNode);
				throw;
			}
		}

		/// <summary>
		/// Builds one auto-connect entry from each element child and appends it to
		/// DeviceAutoConnectInfoList. The list is not cleared here, so entries that are already
		/// present remain.
		/// </summary>
		private void LoadXmlForScanningDeviceAutoConnectPreference(XmlNode applicationNode)
		{
			int i = XmlStringRes.StartingChildIndex;
			XmlNode childNode = null;
			ScanningDeviceAutoConnectInfo connectInfo = null;
			try
			{
				while (i < applicationNode.ChildNodes.Count)
				{
					childNode = applicationNode.ChildNodes[i];
					if (childNode.NodeType == XmlNodeType.Element)
					{
						connectInfo = ScanningDeviceAutoConnectInfo.ReadFromXmlDocument(childNode);
						// A null result from ReadFromXmlDocument means nothing is added for that
						// child, and the loop moves on.
						if (connectInfo != null)
						{
							DeviceAutoConnectInfoList.Add(connectInfo);
						}
					}
					i += XmlStringRes.ChildNodesCountIncreementSize;
				}
			}
			catch (Exception ex)
			{
				ErrorManager.HandleError(ex, this, applicationNode, i, childNode, connectInfo);
				throw;
			}
		}

		/// <summary>
		/// Deserializes each element child into an ExternalTool and appends it to externalTools.
		/// Children that yield null are skipped, and existing tools are kept.
		/// </summary>
		private void LoadXmlForExternalTools(XmlNode applicationNode)
		{
			var i = XmlStringRes.StartingChildIndex;
			XmlNode childNode = null;
			ExternalTool tool = null;
			try
			{
				while (i < applicationNode.ChildNodes.Count)
				{
					childNode = applicationNode.ChildNodes[i];
					if (childNode.NodeType == XmlNodeType.Element)
					{
						tool = ExternalTool.XmlDeserialize(childNode);
						if (tool != null)
						{
							this.externalTools.Add(tool);
						}
					}
					i += XmlStringRes.ChildNodesCountIncreementSize;
				}
			}
			catch (Exception ex)
			{
				ErrorManager.HandleError(ex, this, applicationNode, i, childNode, tool);
				throw;
			}
		}

		/// <summary>
		/// Reads at most one auto-connect entry for hatching: the child at StartingChildIndex. A
		/// null node, a node with no children, or a child that is not an element leaves
		/// HatchAutoConnectInfo unchanged.
		/// </summary>
		private void LoadXmlForHatchAutoConnectApplication(XmlNode applicationNode)
		{
			if (applicationNode == null)
			{
				return;
			}
			if (applicationNode.ChildNodes.Count <= 0)
			{
				return;
			}
			var childNode = applicationNode.ChildNodes[XmlStringRes.StartingChildIndex];
			if (childNode.NodeType != XmlNodeType.Element)
			{
				return;
			}
			ScanningDeviceAutoConnectInfo connectInfo = ScanningDeviceAutoConnectInfo.ReadFromXmlDocument(childNode);
			if (connectInfo != null)
			{
				// The property is replaced only when parsing produced an object, so a failed read
				// keeps the earlier value.
				HatchAutoConnectInfo = connectInfo;
			}
		}

		/// <summary>
		/// Scans every child, including non-element nodes. Only children whose name matches the
		/// custom command tag become hotkey entries, keyed by the command name attribute.
		/// </summary>
		private void LoadHotkeyCustomCommandsFromXml(XmlNode applicationNode)
		{
			IEnumerator ienum = applicationNode.ChildNodes.GetEnumerator();
			XmlNode node;
			while (ienum.MoveNext())
			{
				node = (XmlNode)ienum.Current;

				if (node.Name == XmlStringRes.CustomCommandUsedForStandardMachineInfoTagName)
				{
					// All three attributes are read by indexer, so a matching element has to carry
					// the command name, key and modifier attributes.
					var commandName = node.Attributes[XmlStringRes.CommandNameTagName].Value;
					var keyCode = node.Attributes[XmlStringRes.KeyTagName].Value;
					// Convert the key assigned to alphabetical Key. 
					var key = (Key)Enum.Parse(typeof(Key), keyCode);
					// Get the modifier key (Ctrl, Shift...)
					var modifierKeys = node.Attributes[XmlStringRes.ModifierKeysTagName].Value;
					// Convert the modifier key assigned to system ModifierKeys.
					var modifier = (ModifierKeys)Enum.Parse(typeof(ModifierKeys), modifierKeys);
					// Add hotkey custom command into HotkeyCustomCommands.
					HotkeyCustomCommands.Add(commandName, new CustomKeyGesture(key, modifier));
				}
			}
		}


		/// <summary>
		/// Find Preference with specific PreferenceType from applicationNode. 
		/// </summary>
		/// <param name="applicationNode">Application node</param>
		/// <param name="preferenceType">Specific Preference type</param>
		private static void LoadPreference(XmlNode applicationNode, PreferenceType preferenceType)
		{
			// Every child must carry the preference name attribute. Only names that already exist
			// in the static Preferences map are loaded, and each receives the child's inner markup
			// as a string together with the requested preference type.
			IEnumerator ienum = applicationNode.ChildNodes.GetEnumerator();
			XmlNode node;
			string preferenceName;

			while (ienum.MoveNext())
			{
				node = (XmlNode)ienum.Current;
				preferenceName = node.Attributes[XmlStringRes.PreferenceNameTagName].Value;

				// Names not found in the map are skipped silently, so stored preferences for
				// unknown names are dropped.
				if (Preferences.ContainsKey(preferenceName))
				{
					Preferences[preferenceName].LoadFromXml(node.InnerXml, preferenceType);
				}
			}
		}

		/// <summary>
		/// Rebuilds a Unit from its child elements. The prefix element chooses the unit type, the
		/// name element sets the unit name, and the units-per-inch element overrides the default,
		/// which is kept when that element is missing or cannot be parsed.
		/// </summary>
		private static Unit LoadUnitPreferenceFromXML(XmlNode unitPreferenceNode)
		{
			var prefUnit = new Unit();
			var unitsPerInch = IxtadorString.DefaultUnitsPerInch;

			IEnumerator ienum = unitPreferenceNode.ChildNodes.GetEnumerator();
			XmlNode childNode;
			string childNodeName;
			float localUnitsPerInch;

			while (ienum.MoveNext())
			{
				childNode = (XmlNode)ienum.Current;
				childNodeName = childNode.Name;
				switch (childNodeName)
				{
					case XmlStringRes.PreFixSystemTagName:
						// Only exact equality with InchNode selects UnitType.UnitSystem. Any other
						// text, including an empty one, selects SubUnitsPerInch.
						if (childNode.InnerText == XmlStringRes.InchNode)
						{
							prefUnit.UnitType = UnitType.UnitSystem;
						}
						else
						{
							prefUnit.UnitType = UnitType.SubUnitsPerInch;
						}
						break;

					case XmlStringRes.CustomUnitNameTagName:
						prefUnit.UnitName = childNode.InnerText;
						break;

					case XmlStringRes.CustomUnitsPerInchTagName:
						localUnitsPerInch = IxtadorString.DefaultUnitsPerInch;
						// AllowDecimalPoint on its own allows no sign, thousands separator,
						// exponent or surrounding whitespace. With the invariant culture, "25.4"
						// parses to 25.4, while "-1", "1,000" and " 25.4" fail. Because TryParse
						// sets its output to zero on failure, the value is copied only when
						// parsing succeeds.
						if (Single.TryParse(childNode.InnerText, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out localUnitsPerInch))
						{
							unitsPerInch = localUnitsPerInch;
						}
						break;

					default:
						break;
				}
			}
			
			// Build the unit with the units per inch read.
			prefUnit = new Unit(prefUnit.UnitType, unitsPerInch, prefUnit.UnitName);

			return prefUnit;
		}

		/// <summary>
		/// Writes the current eUnit as a unit preference element with three children: type, name
		/// and units per inch. The element is appended under the root once it is complete, so the
		/// loader above can read it back.
		/// </summary>
		private void WriteXmlForUnitPreference(IXPathNavigable document)
		{
			var unitsPerInch = eUnit.CustomUnitsPerInch;
			var UnitPreferenceNode = default(XmlElement);
			var UnitPreferenceData = default(XmlElement);
			// The method needs an actual XmlDocument. Any other IXPathNavigable becomes null here,
			// and the next line then fails.
			var xmlDoc = (document as XmlDocument);

			UnitPreferenceNode = xmlDoc.CreateElement(XmlStringRes.PreferenceUnitElemName);
			UnitPreferenceData = xmlDoc.CreateElement(XmlStringRes.PreFixSystemTagName);
			// The enum name is written, and the loader compares it against InchNode to restore the
			// type.
			UnitPreferenceData.InnerText = eUnit.UnitType.ToString();
			var UnitPrefixSystemNode = UnitPreferenceNode.AppendChild(UnitPreferenceData);

			UnitPreferenceData = xmlDoc.CreateElement(XmlStringRes.CustomUnitNameTagName);
			UnitPreferenceData.InnerText = eUnit.UnitName;
			var UnitCustomUnitNameNode = UnitPreferenceNode.AppendChild(UnitPreferenceData);

			UnitPreferenceData = xmlDoc.CreateElement(XmlStringRes.CustomUnitsPerInchTagName);
			// The invariant culture keeps the decimal point as ".", which matches the
			// invariant-culture parse in the loader. For example, 25.4 is written as "25.4" and
			// never as "25,4".
			UnitPreferenceData.InnerText = unitsPerInch.ToString(CultureInfo.InvariantCulture);
			var UnitCustomUnitIsPerInchNode = UnitPreferenceNode.AppendChild(UnitPreferenceData);

			var UnitSaveAfterNode = xmlDoc.DocumentElement.AppendChild(UnitPreferenceNode);
		}

		/// <summary>
		/// The type attribute of each child selects which loader builds the pattern. Each loader
		/// starts from a new pattern object and fills it from the child's sub-elements, and the
		/// results are collected in document order.
		/// </summary>
		private static IList<HatchPattern> LoadDefaultHatchPatternFromXml(XmlNode rootNode)
		{
			var list = new List<HatchPattern>();
			HatchPattern pattern = null;
			IEnumerator ienum = rootNode.ChildNodes.GetEnumerator();
			XmlNode node;
			string t;

			while (ienum.MoveNext())
			{
				node = (XmlNode)ienum.Current;
				// Every child must have the type attribute, because its value is read through the
				// attribute indexer without a check.
				t = node.Attributes[XmlStringRes.TypeTagName].Value;
				switch (t)
				{
					case XmlStringRes.HatchPatternLineTypeName:
						pattern = LoadHatchPatternLineFromXml(node);
						break;

					case XmlStringRes.HatchPatternOffsetTypeName:
						pattern = LoadHatchPatternOffsetFromXml(node);
						break;

					case XmlStringRes.HatchPatternOffsetInOutTypeName:
						pattern = LoadHatchOffsetInOutFromXml(node);
						break;

					case XmlStringRes.HatchPatternHelixTypeName:
						pattern = LoadHatchHelixInfoFromXml(node);
						break;

					case XmlStringRes.HatchPatternRectLineTypeName:
						pattern = LoadHatchPatternRectLineFromXml(node);
						break;

					default:
						break;
				}

				if (pattern != null)
				{
					list.Add(pattern);
				}
			}
			return list;
		}

		/// <summary>
		/// Creates the container element, fills it with one element per default hatch pattern, and
		/// attaches it under the root. The default list is written even when it is empty.
		/// </summary>
		private void WriteXmlForDefaultHatchPattern(IXPathNavigable document)
		{
			var xmlDoc = (document as XmlDocument);
			var patternsNode = xmlDoc.CreateElement(XmlStringRes.DefaultHatchPatternsTagName);
			WriteDefaultHatchPattern(patternsNode, xmlDoc, DefaultHatchPatternProperties);
			var saveNode = xmlDoc.DocumentElement.AppendChild(patternsNode);
		}

		/// <summary>
		/// Writes one element per pattern, with a type attribute taken from its Style. The pattern
		/// is cast with as to the class that matches that style and handed to the style-specific
		/// writer.
		/// </summary>
		private void WriteDefaultHatchPattern(XmlElement rootNode, XmlDocument document, IList<HatchPattern> patterns)
		{
			foreach (HatchPattern pattern in patterns)
			{
				var patternNode = document.CreateElement(XmlStringRes.HatchPatternTagName);
				patternNode.SetAttribute(XmlStringRes.TypeTagName, pattern.Style.ToString());

				switch (pattern.Style)
				{
					case HatchingStyle.Line:
						WriteHatchPatternLine(patternNode, document, pattern as HatchPatternLine);
						break;

					case HatchingStyle.Offset:
						WriteHatchPatternOffset(patternNode, document, pattern as HatchPatternOffset);
						break;

					case HatchingStyle.OffsetInOut:
						WriteHatchPatternOffsetInOut(patternNode, document, pattern as HatchPatternOffsetInOut);
						break;

					case HatchingStyle.Helix:
						WriteHatchPatternHelix(patternNode, document, pattern as HatchPatternHelix);
						break;

					case HatchingStyle.RectLine:
						WriteHatchPatternRectLine(patternNode, document, pattern as HatchPatternRectLine);
						break;

					// A style with no branch here still gets an element that carries only its type
					// attribute.
					default:
						break;
				}
				// Each pattern element is appended after its content is written, which keeps the
				// order of the input list.
				var saveNode = rootNode.AppendChild(patternNode);
			}
		}

		/// <summary>
		/// Starts from a new HatchPatternLine, so any child element that is missing leaves the
		/// class default in place. Unrecognized children are ignored, and each recognized one sets
		/// exactly one property.
		/// </summary>
		private static HatchPattern LoadHatchPatternLineFromXml(XmlNode node)
		{
			var pattern = new HatchPatternLine();
			IEnumerator ienum = node.ChildNodes.GetEnumerator();
			XmlNode child;
			string name;

			while (ienum.MoveNext())
			{
				child = (XmlNode)ienum.Current;
				name = child.Name;
				switch (name)
				{
					case XmlStringRes.SpacingTagName:
						// XmlConvert.ToSingle reads invariant text, and also INF, -INF and NaN.
						// For example, "0.05" gives 0.05f, and malformed text throws
						// FormatException.
						pattern.Spacing = XmlConvert.ToSingle(child.InnerText);
						break;

					case XmlStringRes.LineStyleTagName:
						// Enum fields are stored as integers, and casting an int to an enum keeps
						// whatever number was read, whether or not it is a named member.
						pattern.LineStyle = (HatchLineStyle)XmlConvert.ToInt32(child.InnerText);
						break;

					case XmlStringRes.AngleTagName:
						pattern.Angle = XmlConvert.ToSingle(child.InnerText);
						break;

					case XmlStringRes.BaseXTagName:
						pattern.BaseX = XmlConvert.ToSingle(child.InnerText);
						break;

					case XmlStringRes.BaseYTagName:
						pattern.BaseY = XmlConvert.ToSingle(child.InnerText);
						break;

					case XmlStringRes.BorderGapTagName:
						pattern.BorderGap = XmlConvert.ToSingle(child.InnerText);
						break;

					case XmlStringRes.BorderGapDirectionTagName:
						pattern.BorderGapDirection = (HatchLineBorderGapDirection)XmlConvert.ToInt32(child.InnerText);
						break;

					case XmlStringRes.WithOffsetTagName:
						// XmlConvert.ToBoolean accepts "true", "false", "1" and "0". Other text
						// throws.
						pattern.WithOffset = XmlConvert.ToBoolean(child.InnerText);
						break;

					case XmlStringRes.CornerStyleTagName:
						pattern.CornerStyle = (HatchCornerStyle)XmlConvert.ToInt32(child.InnerText);
						break;

					case XmlStringRes.OffsetAlgorithmTagName:
						pattern.OffsetAlgorithm = (HatchOffsetAlgorithm)XmlConvert.ToInt32(child.InnerText);
						break;

					case XmlStringRes.ApplySmoothingTagName:
						pattern.ApplySmoothing = XmlConvert.ToBoolean(child.InnerText);
						break;

					case XmlStringRes.IndividualHatchLineRepeatCountTagName:
						// Read as a plain integer with no range adjustment, so the stored count is
						// used as is.
						pattern.IndividualHatchLineRepeatCount = XmlConvert.ToInt32(child.InnerText);
						break;

					default:
						break;
				}
			}
			return pattern;
		}
		#endregion
	}
}
