using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using System.Xml;
using Ixtador.Framework.Hatch;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework
{
	/// <summary>
	/// The read and write helpers of the preference files. Each file is a root element whose
	/// children are settings, read back by Restore by their names.
	/// </summary>
	public partial class ApplicationPreference
	{
		// Save and Load name the three files' writers and reader by what they hold.
		private void SerializeApplicationPrefernece(XmlDocument document) => WriteXmlForScriptAssistanceApplication(document);

		private void SerializeUserPrefernece(XmlDocument document) => WriteXmlForMasterUserInterface(document);

		private void SerializeOperatorUserPrefernece(XmlDocument document) => WriteXmlForOpcharApplication(document);

		private void LoadPreferences(string path, PreferenceType type) => Restore(path, type);

		// The hatch pattern readers and writers, under the names LoadDefaultHatchPatternFromXml
		// and WriteDefaultHatchPattern call them by.
		private IList<HatchPattern> RestoreHatchPatternList(XmlNode node) => LoadDefaultHatchPatternFromXml(node);

		private static HatchPattern LoadHatchPatternOffsetFromXml(XmlNode node) => ReadScallopProfileHatch(node);

		private static HatchPattern LoadHatchOffsetInOutFromXml(XmlNode node) => ReadInOutOffsetHatch(node);

		private static HatchPattern LoadHatchHelixInfoFromXml(XmlNode node) => ReadHelixHatch(node);

		private static HatchPattern LoadHatchPatternRectLineFromXml(XmlNode node) => ReadRectHatch(node);

		private void WriteHatchPatternLine(XmlElement node, XmlDocument document, HatchPatternLine pattern) => SaveHatch(node, document, pattern);

		private void WriteHatchPatternOffset(XmlElement node, XmlDocument document, HatchPatternOffset pattern) => SaveHatch(node, document, pattern);

		private void WriteHatchPatternOffsetInOut(XmlElement node, XmlDocument document, HatchPatternOffsetInOut pattern) => SaveHatch(node, document, pattern);

		private void WriteHatchPatternHelix(XmlElement node, XmlDocument document, HatchPatternHelix pattern) => SaveHatch(node, document, pattern);

		private void WriteHatchPatternRectLine(XmlElement node, XmlDocument document, HatchPatternRectLine pattern) => SaveHatch(node, document, pattern);

		/// <summary>
		/// Writes the inside/outside offset fields under the names ReadInOutOffsetHatch reads.
		/// </summary>
		private void SaveHatch(XmlElement parentNode, XmlDocument doc, HatchPatternOffsetInOut h)
		{
			AppendChild(parentNode, doc, A.HDL.A(10034), h.InsideOffsetGap.ToString(CultureInfo.InvariantCulture));
			AppendChild(parentNode, doc, A.HDL.A(10065), XmlConvert.ToString(h.InsideOffsetCount));
			AppendChild(parentNode, doc, A.HDL.A(10100), h.OutsideOffsetGap.ToString(CultureInfo.InvariantCulture));
			AppendChild(parentNode, doc, A.HDL.A(10133), XmlConvert.ToString(h.OutsideOffsetCount));
			AppendChild(parentNode, doc, A.HDL.A(9720), XmlConvert.ToString((int)h.CornerStyle));
			AppendChild(parentNode, doc, A.HDL.A(9743), XmlConvert.ToString((int)h.OffsetAlgorithm));
			AppendChild(parentNode, doc, A.HDL.A(9762), XmlConvert.ToString(h.ApplySmoothing));
			AppendChild(parentNode, doc, A.HDL.A(9791), XmlConvert.ToString(h.IndividualHatchLineRepeatCount));
		}

		private static XmlElement AppendChild(XmlNode parentNode, XmlDocument document, string name, string value)
		{
			XmlElement element = document.CreateElement(name);
			element.InnerText = value;
			parentNode.AppendChild(element);
			return element;
		}

		/// <summary>
		/// Appends one setting to the root element.
		/// </summary>
		private static void AppendNode(XmlDocument document, string name, string value)
		{
			AppendChild(document.DocumentElement, document, name, value);
		}

		/// <summary>
		/// Writes each project type's preferences of the given type, under the project type's name,
		/// in an element named after the type; LoadPreference reads them back.
		/// </summary>
		private void AppendPreference(XmlDocument document, PreferenceType preferenceType)
		{
			XmlElement preferencesNode = document.CreateElement(preferenceType.ToString());
			foreach (KeyValuePair<string, IProjectTypePreference> pair in projectTypePreferences)
			{
				XmlElement preferenceNode = document.CreateElement(XmlStringRes.PreferenceTagName);
				preferenceNode.SetAttribute(XmlStringRes.PreferenceNameTagName, pair.Key);
				preferenceNode.InnerXml = pair.Value.SaveToXml(preferenceType);
				preferencesNode.AppendChild(preferenceNode);
			}
			document.DocumentElement.AppendChild(preferencesNode);
		}

		private static Dictionary<string, IProjectTypePreference> Preferences => Instance.projectTypePreferences;

		/// <summary>
		/// The transformation new projects take.
		/// </summary>
		private void WriteXmlForShapePreference(XmlDocument document)
		{
			XmlElement node = AppendChild(document.DocumentElement, document, XmlStringRes.ShapePreferenceTagName, null);
			AppendChild(node, document, XmlStringRes.TransformEnabledTagName, XmlConvert.ToString(TransformEnabled));
			AppendChild(node, document, XmlStringRes.OffsetXTagName, XmlConvert.ToString(OffsetX));
			AppendChild(node, document, XmlStringRes.OffsetYTagName, XmlConvert.ToString(OffsetY));
			AppendChild(node, document, XmlStringRes.OffsetZTagName, XmlConvert.ToString(OffsetZ));
			AppendChild(node, document, XmlStringRes.RotationAngleTagName, XmlConvert.ToString(RotationAngle));
			AppendChild(node, document, XmlStringRes.RotationReferenceXTagName, XmlConvert.ToString(RotationReferenceX));
			AppendChild(node, document, XmlStringRes.RotationReferenceYTagName, XmlConvert.ToString(RotationReferenceY));
			AppendChild(node, document, XmlStringRes.InvertXTagName, XmlConvert.ToString(InvertX));
			AppendChild(node, document, XmlStringRes.InvertYTagName, XmlConvert.ToString(InvertY));
		}

		/// <summary>
		/// The marking field and the dry run settings.
		/// </summary>
		private void WriteXmlForMarkingPreference(XmlDocument document)
		{
			XmlElement node = AppendChild(document.DocumentElement, document, XmlStringRes.MarkingPreferenceTagName, null);
			AppendChild(node, document, XmlStringRes.XFactorTagName, XmlConvert.ToString(XFactor));
			AppendChild(node, document, XmlStringRes.YFactorTagName, XmlConvert.ToString(YFactor));
			AppendChild(node, document, XmlStringRes.ZPlusMarginMMTagName, XmlConvert.ToString(ZPlusMarginMM));
			AppendChild(node, document, XmlStringRes.ZMinusMarginMMTagName, XmlConvert.ToString(ZMinusMarginMM));
			AppendChild(node, document, XmlStringRes.KXTopSurfaceTagName, XmlConvert.ToString(KXTopSurface));
			AppendChild(node, document, XmlStringRes.KYTopSurfaceTagName, XmlConvert.ToString(KYTopSurface));
			AppendChild(node, document, XmlStringRes.KXBottomSurfaceTagName, XmlConvert.ToString(KXBottomSurface));
			AppendChild(node, document, XmlStringRes.KYBottomSurfaceTagName, XmlConvert.ToString(KYBottomSurface));
			AppendChild(node, document, XmlStringRes.WarnWhenShapesOutsideMarkingFieldTagName, XmlConvert.ToString(WarnWhenShapesOutsideMarkingField));
			AppendChild(node, document, XmlStringRes.DryRunSpeedTagName, XmlConvert.ToString(DryRunSpeed));
			AppendChild(node, document, XmlStringRes.DryRunCountTagName, XmlConvert.ToString(DryRunCount));
			AppendChild(node, document, XmlStringRes.DryJumpSpeedTagName, XmlConvert.ToString(DryJumpSpeed));
			AppendChild(node, document, XmlStringRes.DryMarkDelayTagName, XmlConvert.ToString(DryMarkDelay));
			AppendChild(node, document, XmlStringRes.DryJumpDelayTagName, XmlConvert.ToString(DryJumpDelay));
			AppendChild(node, document, XmlStringRes.DryLaserOnDelayTagName, XmlConvert.ToString(DryLaserOnDelay));
			AppendChild(node, document, XmlStringRes.DryLaserOffDelayTagName, XmlConvert.ToString(DryLaserOffDelay));
			AppendChild(node, document, XmlStringRes.DryPolyDelayTagName, XmlConvert.ToString(DryPolyDelay));
			AppendChild(node, document, XmlStringRes.DryPipelineDelayTagName, XmlConvert.ToString(DryPipelineDelay));
		}

		/// <summary>
		/// Reads what WriteXmlForShapePreference and WriteXmlForMarkingPreference write.
		/// </summary>
		private void LoadXmlForMarkingPreference(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				string text = child.InnerText;
				switch (child.Name)
				{
					case XmlStringRes.TransformEnabledTagName: TransformEnabled = XmlConvert.ToBoolean(text); break;
					case XmlStringRes.OffsetXTagName: OffsetX = XmlConvert.ToSingle(text); break;
					case XmlStringRes.OffsetYTagName: OffsetY = XmlConvert.ToSingle(text); break;
					case XmlStringRes.OffsetZTagName: OffsetZ = XmlConvert.ToSingle(text); break;
					case XmlStringRes.RotationAngleTagName: RotationAngle = XmlConvert.ToSingle(text); break;
					case XmlStringRes.RotationReferenceXTagName: RotationReferenceX = XmlConvert.ToSingle(text); break;
					case XmlStringRes.RotationReferenceYTagName: RotationReferenceY = XmlConvert.ToSingle(text); break;
					case XmlStringRes.InvertXTagName: InvertX = XmlConvert.ToBoolean(text); break;
					case XmlStringRes.InvertYTagName: InvertY = XmlConvert.ToBoolean(text); break;
					case XmlStringRes.XFactorTagName: XFactor = XmlConvert.ToSingle(text); break;
					case XmlStringRes.YFactorTagName: YFactor = XmlConvert.ToSingle(text); break;
					case XmlStringRes.ZPlusMarginMMTagName: ZPlusMarginMM = XmlConvert.ToSingle(text); break;
					case XmlStringRes.ZMinusMarginMMTagName: ZMinusMarginMM = XmlConvert.ToSingle(text); break;
					case XmlStringRes.KXTopSurfaceTagName: KXTopSurface = XmlConvert.ToSingle(text); break;
					case XmlStringRes.KYTopSurfaceTagName: KYTopSurface = XmlConvert.ToSingle(text); break;
					case XmlStringRes.KXBottomSurfaceTagName: KXBottomSurface = XmlConvert.ToSingle(text); break;
					case XmlStringRes.KYBottomSurfaceTagName: KYBottomSurface = XmlConvert.ToSingle(text); break;
					case XmlStringRes.WarnWhenShapesOutsideMarkingFieldTagName: WarnWhenShapesOutsideMarkingField = XmlConvert.ToBoolean(text); break;
					case XmlStringRes.DryRunSpeedTagName: DryRunSpeed = XmlConvert.ToSingle(text); break;
					case XmlStringRes.DryRunCountTagName: DryRunCount = XmlConvert.ToInt32(text); break;
					case XmlStringRes.DryJumpSpeedTagName: DryJumpSpeed = XmlConvert.ToSingle(text); break;
					case XmlStringRes.DryMarkDelayTagName: DryMarkDelay = XmlConvert.ToSingle(text); break;
					case XmlStringRes.DryJumpDelayTagName: DryJumpDelay = XmlConvert.ToSingle(text); break;
					case XmlStringRes.DryLaserOnDelayTagName: DryLaserOnDelay = XmlConvert.ToSingle(text); break;
					case XmlStringRes.DryLaserOffDelayTagName: DryLaserOffDelay = XmlConvert.ToSingle(text); break;
					case XmlStringRes.DryPolyDelayTagName: DryPolyDelay = XmlConvert.ToSingle(text); break;
					case XmlStringRes.DryPipelineDelayTagName: DryPipelineDelay = XmlConvert.ToSingle(text); break;
				}
			}
		}

		/// <summary>
		/// The hotkeys and the most recently used files.
		/// </summary>
		private void WriteXmlForUserInterfacePreference(XmlDocument document)
		{
			XmlElement node = AppendChild(document.DocumentElement, document, XmlStringRes.ShortcutCommandsTagName, null);
			foreach (KeyValuePair<string, CustomKeyGesture> pair in ShortcutCommands)
			{
				XmlElement command = AppendChild(node, document, XmlStringRes.CustomCommandUsedForStandardMachineInfoTagName, null);
				command.SetAttribute(XmlStringRes.CommandNameTagName, pair.Key);
				command.SetAttribute(XmlStringRes.KeyTagName, pair.Value.Key.ToString());
				command.SetAttribute(XmlStringRes.ModifierKeysTagName, pair.Value.Modifiers.ToString());
			}

			// The list is only written once something has used it.
			if (recentDocuments != null)
			{
				node = AppendChild(document.DocumentElement, document, XmlStringRes.RecentDocumentsTagName, null);
				foreach (RecentItem item in recentDocuments)
				{
					XmlElement itemNode = AppendChild(node, document, FileConstants.RecentItem, null);
					AppendChild(itemNode, document, FileConstants.FileName, item.FileName);
					AppendChild(itemNode, document, FileConstants.Pinned, item.Pinned.ToString(CultureInfo.InvariantCulture));
				}
			}
		}

		/// <summary>
		/// The files the last session leaves behind: those to reopen and those auto-saved.
		/// </summary>
		private void WriteXmlForOutputPreference(XmlDocument document)
		{
			XmlElement node = AppendChild(document.DocumentElement, document, XmlStringRes.ReopenItemListTagName, null);
			foreach (ReopenItem item in ReopenItemList)
			{
				XmlElement itemNode = AppendChild(node, document, FileConstants.ReopenItem, null);
				AppendChild(itemNode, document, FileConstants.FilePath, item.FilePath);
			}

			node = AppendChild(document.DocumentElement, document, XmlStringRes.AutoSavedDocumentsTagName, null);
			foreach (string path in AutoSavedDocuments)
			{
				AppendChild(node, document, XmlStringRes.AutoSavedDocumentTagName, path);
			}
		}

		/// <summary>
		/// Reads the lists WriteXmlForUserInterfacePreference and WriteXmlForOutputPreference write;
		/// each replaces what the list held.
		/// </summary>
		private void LoadXmlForFileList(XmlNode node)
		{
			switch (node.Name)
			{
				case XmlStringRes.ReopenItemListTagName:
					var reopenItems = new Collection<ReopenItem>();
					foreach (XmlNode child in node.ChildNodes)
					{
						reopenItems.Add(ReopenItem.Deserialize(child.InnerXml));
					}
					ReopenItemList = reopenItems;
					break;

				case XmlStringRes.RecentDocumentsTagName:
					LoadXmlForRecentDocuments(node);
					break;

				case XmlStringRes.AutoSavedDocumentsTagName:
					AutoSavedDocuments.Clear();
					foreach (XmlNode child in node.ChildNodes)
					{
						AutoSavedDocuments.Add(child.InnerText);
					}
					break;

				case XmlStringRes.ShortcutCommandsTagName:
					ShortcutCommands.Clear();
					LoadHotkeyCustomCommandsFromXml(node);
					break;
			}
		}

		// Apart from the other lists: a recent item holds a WPF thumbnail.
		private void LoadXmlForRecentDocuments(XmlNode node)
		{
			RecentDocuments.Clear();
			foreach (XmlNode child in node.ChildNodes)
			{
				RecentDocuments.Add(RecentItem.Deserialize(child.InnerXml));
			}
		}

		private void WriteXmlForUserWind(XmlDocument document)
		{
			XmlElement node = AppendChild(document.DocumentElement, document, XmlStringRes.WindowLayoutTagName, null);
			AppendChild(node, document, XmlStringRes.WindowStateTagName, WindowLayout.WindowState.ToString());
			AppendChild(node, document, XmlStringRes.LeftTagName, XmlConvert.ToString(WindowLayout.Left));
			AppendChild(node, document, XmlStringRes.TopTagName, XmlConvert.ToString(WindowLayout.Top));
			AppendChild(node, document, XmlStringRes.WidthTagName, XmlConvert.ToString(WindowLayout.Width));
			AppendChild(node, document, XmlStringRes.HeightTagName, XmlConvert.ToString(WindowLayout.Height));
		}

		private void LoadXmlForUserWind(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				switch (child.Name)
				{
					case XmlStringRes.WindowStateTagName: WindowLayout.WindowState = (System.Windows.WindowState)Enum.Parse(typeof(System.Windows.WindowState), child.InnerText); break;
					case XmlStringRes.LeftTagName: WindowLayout.Left = XmlConvert.ToInt32(child.InnerText); break;
					case XmlStringRes.TopTagName: WindowLayout.Top = XmlConvert.ToInt32(child.InnerText); break;
					case XmlStringRes.WidthTagName: WindowLayout.Width = XmlConvert.ToInt32(child.InnerText); break;
					case XmlStringRes.HeightTagName: WindowLayout.Height = XmlConvert.ToInt32(child.InnerText); break;
				}
			}
		}

		private void WriteXmlForExternalTools(XmlDocument document)
		{
			XmlElement node = AppendChild(document.DocumentElement, document, XmlStringRes.ExternalToolsTagName, null);
			foreach (ExternalTool tool in externalTools)
			{
				tool.XmlSerialize(document, node);
			}
		}

		/// <summary>
		/// The devices connected at start; LoadXmlForScanningDeviceAutoConnectPreference reads them.
		/// </summary>
		private void WriteXmlForScanningDeviceAutoConnect(XmlDocument document)
		{
			XmlElement node = AppendChild(document.DocumentElement, document, XmlStringRes.AutoConnectDeviceListTagName, null);
			foreach (ScanningDeviceAutoConnectInfo info in AutoConnectDeviceList)
			{
				info.WriteToXmlDocument(document, node);
			}
		}

		/// <summary>
		/// The device selected by default, when there is one.
		/// </summary>
		private void WriteXmlForAutoConnectDevicesPreference(XmlDocument document)
		{
			WriteAutoConnectInfo(document, XmlStringRes.DefaultSelectedDeviceTagName, DefaultSelectedDevice);
		}

		/// <summary>
		/// The device that generates the hatch, when there is one; LoadXmlForHatchAutoConnectApplication
		/// reads it.
		/// </summary>
		private void WriteXmlForHatchAutoConnectPreference(XmlDocument document)
		{
			WriteAutoConnectInfo(document, XmlStringRes.HatchAutoConnectInfoTagName, HatchAutoConnectInfo);
		}

		private static void WriteAutoConnectInfo(XmlDocument document, string name, ScanningDeviceAutoConnectInfo info)
		{
			if (info != null)
			{
				info.WriteToXmlDocument(document, AppendChild(document.DocumentElement, document, name, null));
			}
		}

		private void LoadXmlForDefaultSelectedDevice(XmlNode node)
		{
			if (node.FirstChild != null)
			{
				DefaultSelectedDevice = ScanningDeviceAutoConnectInfo.ReadFromXmlDocument(node.FirstChild);
			}
		}

		/// <summary>
		/// No job bank settings are kept: the operator file holds its root alone.
		/// </summary>
		private void WriteXmlForJobBankingApplication(XmlDocument document)
		{
		}

		// Elements of older preference files for settings no longer kept (motion,
		// machining, plot and laser devices, laser output control, the IMS port, the scanning event
		// log, the script folder and polling timeout, random position modulation, lanes, marking
		// layer colours and skipping): they are skipped, as Restore skips any element it does not
		// know.
		private void RestoreMotionSettings(XmlNode node) { }

		private void RestoreMachiningDevice(XmlNode node) { }

		private void RestorePlotDevice(XmlNode node) { }

		private void RestoreLaserDevice(XmlNode node) { }

		private void RestoreLaserOutputControl(XmlNode node) { }

		private void RestorePortSettings(XmlNode node) { }

		private void RestoreScanningEventLogSettings(XmlNode node) { }

		private void RestoreDefaultScriptFolder(XmlNode node, PreferenceType type) { }

		private void RestoreUserScriptToleratePollingTimeoutCount(XmlNode node) { }

		private void RestoreRandomPositionModulationSettings(XmlNode node) { }

		private void RestoreLaneControl(XmlNode node) { }

		private void RestoreMarkingLayerColorSettings(XmlNode node) { }

		private void RestoreMarkingLayerSkippingSettings(XmlNode node) { }

		/// <summary>
		/// A preference file that could not be read leaves the script assistant on its default
		/// port.
		/// </summary>
		private void RestorePort()
		{
			ScriptAssistantPort = DefaultScriptAssistantPort;
		}

		private CameraPreferences RestoreCameraDevice(XmlNode node) => CameraPreferences.LoadFromXml(node, this);
	}

	/// <summary>
	/// The external script editors the user registered, written into the user preference file.
	/// </summary>
	internal class ExternalScriptEditors : Collection<string>
	{
		public void SerializeToXml(XmlDocument document)
		{
			XmlElement node = document.CreateElement(XmlStringRes.ExternalScriptEditorsTagName);
			foreach (string path in this)
			{
				XmlElement editor = document.CreateElement(XmlStringRes.ExternalScriptEditorTagName);
				editor.InnerText = path;
				node.AppendChild(editor);
			}
			document.DocumentElement.AppendChild(node);
		}
	}

	/// <summary>
	/// Settings kept by name, as the preference file's ExtendedSettings element gives them.
	/// </summary>
	internal class ExtendedSettings : Dictionary<string, string>
	{
		public void DeserializeFromXml(XmlNode node)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType == XmlNodeType.Element)
				{
					this[child.Name] = child.InnerText;
				}
			}
		}
	}

	/// <summary>
	/// The name by which the preference writers pass a caught exception and their values to the
	/// error reporter before rethrowing.
	/// </summary>
	internal static class ErrorManager
	{
		internal static void HandleError(Exception exception, params object[] values)
		{
			A.HEL.CaptureArgumentArray(exception, values);
		}
	}
}
