using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Newtonsoft.Json.Linq;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Image3D;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Image3D.SurfaceMarking;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Script;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework.Hardware;
using ThreeDCore;

namespace ScanMaster.Data.Project
{
	/// <summary>
	/// Scan project
	/// </summary>
	public class ScanProject
	{
		#region Version History

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1000 : ScanProject is a collection of ScanImages. and It doesn't keep project settings.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1001 : 
		// - Now the designer has user settings. the settings has following properties.
		//		ImagePosition						: An image linked to this property will move next to its former linked pattern.
		//		ExportRepeat						: Indicates the repeat count when expots a pattern.
		//		LaserDelaySetting					: You can configure your laser timing properties. full edge guard time, laser on delay, ...
		//		ScanAheadDelaySetting				: Your sin-scan timing.
		//		ScanAheadDelaySettingForJumpCase	: Your sin-scan timing when a point's jump distance exceeds 32768 Bit-values or jumps to neighboring block.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1002 : 
		// - Now the designer supports a font_list library. It lets users manage their own fonts easily.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1003 : 
		// - Now Designer supports for managing special parameters in pattern list.
		// - manages the version numbers in the data.
		// - Rename the project settings names to the lastest marking terminology.
		// - stores patterns as a cdx format. With this option, Compressed Pattern size got reduced. (max 30% reduction)

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1004 : 
		// - Save a project thumbnail.
		// - Prevent from crash which caused by embedded fonts.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1005 : 
		// - Add Point1 and Point7 to Laser Properties

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1006 : 
		// - Store user scripts of scan images

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1007 : 
		// - Store laser variables in scan project

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1200 : 
		// - Add Custom Properties to the project.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 1201 : 
		// - EnableTextMarking property of SerialNumberOption is changed to SerialNumberRevisionFlag which has more 
		//    multiple settings combined.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2000 : 2015.10.16
		// - Invalidated Models are cleared from the library.
		// - Add ScriptChunk to store user scripts.
		// - Store all user scripts into Script library. This is for the Decoupling the data from user interface.
		// - Store embeded fonts into EmbeddedFonts library. This is for the Decoupling the data from user interface.
		// - Store laser variables into LaserVariables library. This is for the Decoupling the data from user interface.
		// - Add AutomationObjects to store Automation Object.
		// - Update Serialization version of the embeded fonts.
		// - Update Serialization version of the ScanImage.
		// - Update Serialization version of the LaserVariable.
		// - Update Thumbnail generation algorithms of each entities. This affects Library tree view.
		// - Made most of arguments have value for exception check so that the argument is never be null.
		// - Update boolean generation of ShapeDocument.
		// - Code refactoring.
        // - Update 3D model thumbnail generation algorithm.
        // - Rewrite skeleton tracing

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2001 : 2015.10.XX
        // - Add JumpColor and JumpSpeed to marking option.

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2002 : 2015.10.XX
        // - EnableImageResolution and ImageResolution are separated from EnableImageReduction and ImageReductionLevel.
        //      Before,
        //         - EnableImageResolution : rename to EnableImageReduction
        //         - ImageResolution : rename to ImageReductionLevel and its value is changed to 
        //              enumerable constants.
        //      Now,
        //          - EnableImageReduction : it enables BIT RESOLUTION reduction (2bit, ...) based on ImageReductionLevel value
        //              ImageReductionLevel : 1
        //              {
        //                  0		= Not allowed in ImageReductionLevel;
        //                  1		= Same as the above,
        //                  2		= 2bit,
        //                  3		= 3bit,
        //                  4		= 4bit,
        //                  5		= 5bit
        //              }
        //          - EnableSpatialResolution : it enables SPATIAL RESOLUTION reduction which determines spatial
        //              resolution of a resulting image to SpatialResolution
        //          - SpatialResolution : 96 DPI, 192 DPI, 244(=600DPI), 384, 488(=300DPI), 768, 976, 1950, 3900
        //              resulting resolution is square. (inch)
        // - Store multiple serial number filters. Now users could use more than 2 serial number filters.
        //      before : ExcludeOnSerialNumber, ExcludeFormSerialNumber
        //      now : ExcludeOnSerialNumberList, ExcludeFromSerialNumberList
        // - Change Automation Properties to the specific format.
        // - Fix inconsistency of the version number. It will fix the crash.
        // - Support Data reduction with any precision. (There is no error when the data is deserialized and saved.)
        // - New versions of ThreeDCore project
        // - Store scanning position when it is saved.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2003 : 2016.XX.XX
        // - Store Hardware Profile object.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2004 : 2016.XX.XX
        // - Update ShapeDocument class to prevent wrong profile editing
        // - Fix wrong profile poin problem

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2005 : 2016.11.25
        // - Add 3D
        
		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2006 : 2017.XX.XX
        // - Change X86ExecutablePath and X64ExecutablePath to RunExecutableInLanguage and ExecutableArguments
        //   so that user can launch any other applications.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2007 : 2018.10.02
        // - New process for AnByonMode, 1Head Model
        // - Add Line Distortion for AnByonMode, 1Head Model

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2008 : 2020.04.16
        // - Palse width move down page 3D (Surface Maring) 

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2009 : 2020.04.16
        // - Add BreakDistance page 3D (Surface Maring) 

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2010 : 2020.04.27
        // - Add Closed Loop Scan  

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2011 : 2020.10.02
        // - Support Scan Direction for loaddist algorithm 

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2012 : 2020.10.27
        // - Improvement of Engraving (Rootine modification)

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2300 : 2021.03.23
        // - Add Tool Path and version adjust

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2301 : 2021.07.07
        // - Modification of EngravingProcess (Serialize4)

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2302 : 2021.07.23
        // - Modification of TextProperty

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2303 : 2021.08.20
        // - SurfaceMarking StandardScriptDefinitioniny <ProcessSurface> changed to <LaserOn> & <LaserOff>

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2304 : 2021.08.20
        // - Modification of EngravingProcess (Serialize5)

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2400 : 2021.12.21
        // - Modification Automation (Extension type enum string Localizing)

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2401 : 2021.12.27
        // - Bug Fix Automation (Delete EnumAutomation type data, and Redifine AutomationGinerator class)

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2402 : 2022.03.04
        // - Added contour line feature

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2403 : 2022.03.08
        // - Added SN related data (ScanMasterDesignerV3.DataV2.SerialNumber.Variable.Deserialize)

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2404 : 2022.04.12
        // - Added project uniqueId related data (using Serialize project uniqueId in ScanMasterDesignerV3.Data.Project.Deserialize)

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 2500 : 2023.01.17
        // - Added Marking Delay. (Infinity Option)
        // - Added Pattern Repeat. (SurfaceMarkingProcess)

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2501 : 2023.02.21
		// - Resolve procScript forEach nested repeat in Surface Marking

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2502 : 2023.02.22
		// - Adjust calcFlag
		// - Changed calcFlag from float to int

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 2503 : 2023.06.23
		// - Added following custom options to Marking Process:
		//	   -Orientation
		//	   -ScaleMode
		//	   -ScaleX
		//	   -ScaleY
		//	   -XAxis
		//	   -YAxis
		//	   -ZAxis
		//	   -RC90
		//	   -RC180
		//	   -RC270

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 3100 : 2024.07.15
		// - Added locationList information for Location Bookmark Items.

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 3101 : 2024.07.29
		// - Added DoesUseLaserTable information for Marking Process

        /////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // Version 3102 : 2024.12.16
        // - Support Marking Text Layer Order and Byte Order feature

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 3103 : 2025.03.18
		// - Added Laser Power for Surface Marking (PumpDiode)


		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 3200 : 2025.04.30
		// - Some modification about Text and PathText (MarkingOrder, PathTextSpace)
		// - Modification About PathText Text Property

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 4000 : 2025.09.30
		// - Surface Marking (Position) new Feature:
		//	   -Laser Z Fixed
		//	   -Laser Focus Table
		//	   -Working Distance (in Surface Marking’s Position.)

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 4100 : 2025.10.31
		// - Create preview setting (preview font effect and graphic object thickness)
		// - Added PreviewSettings to ProjectSettings

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Version 4101 : 2025.11.05
		// - Apply font effect in loader
		// - Upgraded PreviewSettings to version 4101 (Added ShouldApplyFontEffectInLoader)

		#endregion // Version History

		[CLSCompliant(false)]
		public const UInt32 MagicNumber = 0xFD1A0E18;

		public const float Version1000 = 10.0f;
		public const float Version1001 = 10.01f;
		public const float Version1002 = 10.02f;
		public const float Version1003 = 10.03f;
		public const float Version1004 = 10.04f;
		public const float Version1005 = 10.05f;
		public const float Version1006 = 10.06f;
		public const float Version1007 = 10.07f;
		public const float Version1200 = 12.00f;
		public const float Version1201 = 12.01f;
		public const float Version1400 = 14.00f;
		public const float Version1500 = 15.00f;

		public const float Version2000 = 20.00f;
		public const float Version2001 = 20.01f;
		public const float Version2002 = 20.02f;
		public const float Version2003 = 20.03f;
		public const float Version2004 = 20.04f;
		public const float Version2005 = 20.05f;
		public const float Version2006 = 20.06f;
		public const float Version2007 = 20.07f;
        public const float Version2008 = 20.08f;
        public const float Version2009 = 20.09f;
        public const float Version2010 = 20.10f;
		public const float Version2011 = 20.11f;
		public const float Version2012 = 20.12f;
		public const float Version2013 = 20.13f;
		public const float Version2014 = 20.14f;
		public const float Version2015 = 20.15f;
		public const float Version2016 = 20.16f;
		public const float Version2017 = 20.17f;
		public const float Version2018 = 20.18f;
		public const float Version2019 = 20.19f;
		public const float Version2020 = 20.20f;
		public const float Version2300 = 23.00f;
		public const float Version2301 = 23.01f;
		public const float Version2302 = 23.02f;
		public const float Version2303 = 23.03f;
		public const float Version2304 = 23.04f;
		public const float Version2400 = 24.00f;
		public const float Version2401 = 24.01f;
		public const float Version2402 = 24.02f;
		public const float Version2403 = 24.03f;
		public const float Version2404 = 24.04f;
		public const float Version2500 = 25.00f;
		public const float Version2501 = 25.01f;
		public const float Version2502 = 25.02f;
		public const float Version2503 = 25.03f;
		public const float Version3100 = 31.00f;
		public const float Version3101 = 31.01f;
		public const float Version3102 = 31.02f;
		public const float Version3103 = 31.03f;
		public const float Version3200 = 32.00f;
		public const float Version4000 = 40.00f;
		public const float Version4100 = 41.00f;
		public const float Version4101 = 41.01f;

		/// <summary>
		/// FileFormat for ScanProject preview image
		/// </summary>
		public const Int32 PreviewImageId = 0x0001;
		public const Int32 DeviceIndependentScanningInfoId = 0x0002;

		private ObservableCollection<ScanImage> scanImageList;
		private ObservableCollection<Model3D> model3DList;
		private ObservableCollection<MarkingProcess> markingProcessList;
		private ProjectSettings projectSettings;
		private Collection<EmbeddingFont> embeddedFonts;
		private Dictionary<String, LaserVariable> laserVariables;
		private ObservableCollection<ScriptChunk> userScripts;
		private ObservableCollection<AutomationBase> automationObjects;
        private ObservableCollection<HardwareProfileIdentity> hardware;
		private List<Variable> variableList = null;

		public ObservableCollection<HardwareProfileIdentity> Hardware { get { return this.hardware; } }
		public ObservableCollection<AutomationBase> AutomationObjects { get { return this.automationObjects; } }
		public ObservableCollection<ScriptChunk> UserScripts { get { return this.userScripts; } }
		public ObservableCollection<ScanImage> ScanImageList { get { return this.scanImageList; } }
		public ObservableCollection<Model3D> Model3DList { get { return this.model3DList; } }
		public ObservableCollection<MarkingProcess> MarkingProcessList { get { return this.markingProcessList; } }

		public static float LatestVersion { get { return Version4101; } }
		public float CurrentFileVersion { get; set; }
		/// <summary>
		/// ScanProject's project settings(export settings, scan settings, ...)
		/// </summary>
		public ProjectSettings ProjectSettings { get { return this.projectSettings; } }
		/// <summary>
		/// ScanProject's embedded fonts.
		/// </summary>
		public Collection<EmbeddingFont> EmbeddedFonts { get { return this.embeddedFonts; } }
		public Dictionary<String, LaserVariable> LaserVariables { get { return this.laserVariables; } }

		private int scanningSource;
		public int ScanningSource
		{
			get { return this.scanningSource; }
			set { this.scanningSource = value; }
		}

		public int Major;
		public int Minor;
		public int Build;
		public int Revision;

		public IList<Variable> VariableList { get { return this.variableList; } }

		/// <summary>
		/// Gets the project id.
		/// </summary>
		public Guid ProjectId { get; private set; }

		#region memeber method

		public ScanProject()
		{
			this.scanImageList = new ObservableCollection<ScanImage>();
			this.userScripts = new ObservableCollection<ScriptChunk>();
			this.projectSettings = new ProjectSettings();
			this.embeddedFonts = new Collection<EmbeddingFont>();
			this.laserVariables = new Dictionary<string, LaserVariable>();
			this.automationObjects = new ObservableCollection<AutomationBase>();
			this.hardware = new ObservableCollection<HardwareProfileIdentity>();
			this.model3DList = new ObservableCollection<Model3D>();
			this.markingProcessList = new ObservableCollection<MarkingProcess>();
			this.variableList = new List<Variable>();

			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			this.Major = version.Major;
			this.Minor = version.Minor;
			this.Build = version.Build;
			this.ProjectId = Guid.NewGuid();
		}

		/// <summary>
		/// Layout: count, then count pairs of (key, length), then the raw payloads back to back.
		/// With a 256x256 thumbnail of 5000 bytes and a scanning-info block of 120 bytes, the
		/// stream holds 2, (1, 5000), (2, 120), then 5120 payload bytes.
		/// </summary>
		private static void SerializeCustomProperties(BinaryWriter writer, Dictionary<int, byte[]> customProperties)
		{
			writer.Write(customProperties.Count);

			foreach (var keyValue in customProperties)
			{
				writer.Write(keyValue.Key);
				writer.Write(keyValue.Value.Length);
			}

			foreach (var keyValue in customProperties)
			{
				writer.Write(keyValue.Value);
			}
		}

		/// <summary>
		/// Serializes all image data with SerializeHelper class to make this class be persistent using binary format for storage.
		/// The data saved using this is able to be restored by SerializeHelper.Deserialize.
		/// </summary>
		/// <param name="writer">The binary writer to write on.</param>
		/// <param name="deviceIndependentScanningInfoData">The scanning information that is independent to specific laser and marking system.</param>
		public void Serialize(BinaryWriter writer, byte[] deviceIndependentScanningInfoData, bool savePreview)
		{
			// The leading float is the format version that Deserialize reads first to pick every
			// later branch, so it must stay the first value written.
			writer.Write(LatestVersion);

			// magic number
			writer.Write(MagicNumber);

			// Write version
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			writer.Write(version.Major);
			writer.Write(version.Minor);
			writer.Write(version.Build);
			writer.Write(version.Revision);

			// Thumbnail Image
			Dictionary<int, byte[]> customProperties = new Dictionary<int, byte[]>();
            if (savePreview)
            {
                byte[] thumbnailImage = FileThumbnailViewSupportiveFunctions.SerializeScanProjectThumbnail(this, 256, 256, ThumbnailSavingMode.AllImagesClearView);
			    customProperties.Add(PreviewImageId, thumbnailImage);
            }

			//New: to send IDI info to SM
			if (deviceIndependentScanningInfoData != null)
			{
				customProperties.Add(DeviceIndependentScanningInfoId, deviceIndependentScanningInfoData);
			}

			SerializeCustomProperties(writer, customProperties);

			this.projectSettings.Serialize(writer);

			if (this.variableList != null)
			{
				writer.Write(this.variableList.Count);

				for (int i = 0; i < this.variableList.Count; i++)
				{
					// The type tag is written for every variable, but a body follows only for
					// serial-number variables; Deserialize mirrors this, so a new variable type
					// that writes a body needs a matching read branch or the stream falls out of
					// step.
					writer.Write((int)this.variableList[i].VariableType);

					if (this.variableList[i].VariableType == VariableType.SerialNumber)
					{
						this.variableList[i].Serialize(writer, LatestVersion);
					}
				}
			}
			else
			{
				// A count of zero keeps the section readable by Deserialize, which always reads a
				// count for files at or above Version2403.
				writer.Write(0); // 0 length
			}

			//2nd ScanImage
			BinarySerializableCollectionHelper.Serialize(writer, LatestVersion, this.scanImageList);
			BinarySerializableCollectionHelper.Serialize(writer, LatestVersion, this.userScripts);
			BinarySerializableCollectionHelper.Serialize(writer, LatestVersion, this.embeddedFonts);
			BinarySerializableDictionaryHelper.Serialize(writer, LatestVersion, this.laserVariables);

			// Write A List of Automation Objects
			writer.Write(this.automationObjects.Count);

			foreach(AutomationBase automationObject in this.automationObjects)
			{
				// The type is written before the object so Deserialize can create the right
				// subclass before reading its body.
				writer.Write((int)automationObject.AutomationObjectType);
				automationObject.Serialize(writer, LatestVersion);
			}

			//Write Hardware
			writer.Write(this.Hardware.Count);
			foreach (HardwareProfileIdentity hwObj in this.Hardware)
			{
				writer.Write((int)hwObj.HardwareType);
				SerializeHelper.SerializeStringAsBytes(writer, hwObj.Name);
			}

			// Write Model3Ds
			writer.Write(this.Model3DList.Count);

			foreach(Model3D model3D in this.Model3DList)
			{
				// Model3D is written without the format version, unlike the other entities, so its
				// layout cannot be branched on version by this writer.
				model3D.Serialize(writer);
			}

			// Write MarkingProcesses
			writer.Write(this.MarkingProcessList.Count);

			foreach (MarkingProcess markingProcess in this.MarkingProcessList)
			{
				// The process type tag selects the concrete class on load; only SurfaceMarking,
				// Engraving and ToolPath are handled there.
				writer.Write((int)markingProcess.MarkingProcessType);
				markingProcess.Serialize(writer, LatestVersion);
			}

			// Write Project Id
			SerializeHelper.SerializeStringAsBytes(writer, this.ProjectId.ToString());
		}

		/// <summary>
		/// Clears only images, scripts, fonts, laser variables and automation objects; settings,
		/// hardware, models, processes, variables and the project id stay as they are.
		/// </summary>
		public void ClearScanProject()
		{
			this.scanImageList.Clear();
			this.userScripts.Clear();
			this.embeddedFonts.Clear();
			this.laserVariables.Clear();
			this.automationObjects.Clear();
		}

		/// <summary>
		/// Restores scan project that was saved to binary data with SerializeHelper class.
		/// </summary>
		/// <param name="reader">The binary data to be restored.</param>
		public void Deserialize(BinaryReader reader, ThreeDCoreMain threeDCoreProject, IDefaultProperty DefaultProperty)
		{
			// The same five collections are cleared before loading; hardware, models, processes
			// and variables are not, so loading into a used instance appends to them.
			this.scanImageList.Clear();
			this.userScripts.Clear();
			this.embeddedFonts.Clear();
			this.laserVariables.Clear();
			this.automationObjects.Clear();

			// Eight bytes cover the version float and the magic number that every supported newer
			// file starts with.
			if (reader.BaseStream.Length < 8)
			{
				throw new InvalidFileFormatException(LocalizingResources.ScanProjectEditor_Msg_FileMayBeCorrupted);
			}

			float version = reader.ReadSingle();
			this.CurrentFileVersion = version;

			//version checking
			if (version > ScanProject.LatestVersion)
			{
				// For a file newer than this build, the magic number tells a genuine newer project
				// from a corrupt or foreign file, so the user gets the matching message.
				uint magicUInt32 = reader.ReadUInt32();
				if (magicUInt32 == ScanProject.MagicNumber)
				{
					throw new InvalidFileFormatException(LocalizingResources.ScanProjectEditor_Msg_FileVersionNew);
				}
				else
				{
					throw new InvalidFileFormatException(LocalizingResources.ScanProjectEditor_Msg_FileMayBeCorrupted);
				}
			}
			else if (version >= ScanProject.Version1003)
			{
				//magic number
				uint magicUInt32 = reader.ReadUInt32();
				if (magicUInt32 != ScanProject.MagicNumber)
				{
					throw new InvalidFileFormatException(LocalizingResources.ScanProjectEditor_Msg_FileMayBeCorrupted);
				}

				// Read Version
				Major = reader.ReadInt32();
				Minor = reader.ReadInt32();
				Build = reader.ReadInt32();
				Revision = reader.ReadInt32();

				Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;

				// Any older format still loads, but saving rewrites it at LatestVersion, which the
				// user is warned about here.
				if (this.CurrentFileVersion != ScanProject.LatestVersion)
				{
					MessageBox.Show($"You are opening a project that was created with version {Major}.{Minor}.{Build} of ScanMaster Designer. If you save it, it will no longer be compatible with that version.", "System Notice");
				}
			}
			else if (version != ScanProject.Version1000 &&
				version != ScanProject.Version1001 &&
				version != ScanProject.Version1002)
			{
				throw new InvalidFileFormatException(LocalizingResources.ScanProjectEditor_Msg_FileMayBeCorrupted);
			}

			// Custom properties are skipped by length rather than parsed, so keys unknown to this
			// build, including the thumbnail and scanning-info blocks, are read past safely. A
			// duplicate key in the header makes Dictionary.Add throw.
			if (version >= ScanProject.Version1200)
			{
				int customPropertyCount = reader.ReadInt32();
				int key = 0;
				int length = 0;
				Dictionary<int, int> propertyInfos = new Dictionary<int, int>();

				for (int i = 0; i < customPropertyCount; ++i)
				{
					key = reader.ReadInt32();
					length = reader.ReadInt32();
					propertyInfos.Add(key, length);
				}

				foreach (KeyValuePair<int, int> property in propertyInfos)
				{
					// ignore custom property
					reader.BaseStream.Seek(property.Value, SeekOrigin.Current);
				}
			}
			else if (version >= ScanProject.Version1004)
			{
				FileThumbnailViewSupportiveFunctions.DeserializeProjectThumbnailFromBinaryData(reader);
			}

			this.projectSettings.Deserialize(reader, version);

			// Only serial-number variables have a body; other type tags are read and dropped, so
			// only serial-number variables are restored.
			if (version >= ScanProject.Version2403)
			{
				int length = reader.ReadInt32();

				for (int i = 0; i < length; i++)
				{
					int type = reader.ReadInt32();

					if (type == (int)VariableType.SerialNumber)
					{
						SerialNumberVariableSettings help = new SerialNumberVariableSettings();
						help.Deserialize(reader, version);
						this.variableList.Add(help);
					}
				}
			}

			// 2nd ScanImage using 'SerializeHelper'
			int count = reader.ReadInt32();
			for (int i = 0; i < count; ++i)
			{
				ScanImage scanImage = new ScanImage(this.projectSettings);
				scanImage.Deserialize(reader);

				// Text upgrades run per image as it is read, using the file version, before the
				// image joins the list.
				UpdateScanImage(scanImage, version);
				scanImageList.Add(scanImage);
			}

			if (version >= ScanProject.Version2000)
			{
				count = reader.ReadInt32();

				for (int i = 0; i < count; ++i)
				{
					ScriptChunk chunk = new ScriptChunk();
					chunk.Deserialize(reader, version);

					this.userScripts.Add(chunk);
				}
			}
			else
			{
				string scriptSource = SerializeHelper.DeserializeStringAsBytes(reader);
				ScriptChunk chunk = new ScriptChunk("Script", scriptSource);
				this.userScripts.Add(chunk);
			}

			if (version < ScanProject.Version2000)
			{
				// In these older files the font count precedes the laser variables, while the
				// fonts themselves follow them, so the count is read first and used after.
				int fontCount = reader.ReadInt32();

				if (version >= ScanProject.Version1007)
				{
					this.laserVariables = new Dictionary<string, LaserVariable>();

					int variableCount = reader.ReadInt32();

					for (int i = 0; i < variableCount; ++i)
					{
						LaserVariable laserVariable = new LaserVariable();
						laserVariable.Deserialize(reader, version);

						// Dictionary.Add throws if two laser variables share a VariableName.
						this.laserVariables.Add(laserVariable.LaserProperties.VariableName, laserVariable);
					}
				}

				for (int i = 0; i < fontCount; ++i)
				{
					EmbeddingFont embeddedFont = new EmbeddingFont();
					embeddedFont.Deserialize(reader, version);
					this.embeddedFonts.Add(embeddedFont);
				}
			}
			else if(version >= ScanProject.Version2000)
			{
				// These replace the collections instead of filling them, so references taken from
				// EmbeddedFonts or LaserVariables before the load no longer point at the project's
				// data.
				this.embeddedFonts = BinarySerializableCollectionHelper.Deserialize<EmbeddingFont>(reader, version, null);
				this.laserVariables = BinarySerializableDictionaryHelper.Deserialize<LaserVariable>(reader, version, null);

				int automationObjectsCount = reader.ReadInt32();

				for (int i = 0; i < automationObjectsCount; i++)
				{
					// The factory receives this project so the automation object is bound to it
					// before its body is read.
					AutomationBase automationObject = AutomationBase.CreateAutomationObject((AutomationObjectType)reader.ReadInt32(), this);
					automationObject.Deserialize(reader, version);
					this.automationObjects.Add(automationObject);
				}
			}

			if (version >= ScanProject.Version2003)
			{
				count = reader.ReadInt32();

				for (int i = 0; i < count; ++i)
				{
					HardwareProfileIdentity hwProfile = new HardwareProfileIdentity();
					hwProfile.HardwareType = (HardwareType)reader.ReadInt32();
					hwProfile.Name = SerializeHelper.DeserializeStringAsBytes(reader);
					this.Hardware.Add(hwProfile);
				}
			}

			if (version >= ScanProject.Version2005)
			{
				count = reader.ReadInt32();

				for (int i = 0; i < count; ++i)
				{
					Model3D model3D = new Model3D();
					model3D.Deserialize(reader, threeDCoreProject);
					this.model3DList.Add(model3D);
				}

				count = reader.ReadInt32();

				for (int i = 0; i < count; ++i)
				{
					Process3DType markingType = (Process3DType)reader.ReadInt32();
					MarkingProcess markingProcess = null;

					// An unknown process type leaves markingProcess null, and the Deserialize call
					// after the switch then throws.
					switch(markingType)
					{
						// Surface Marking
						case Process3DType.SurfaceMarking:
							markingProcess = new SurfaceMarkingProcess();
							// The break distance is first set from the application default,
							// converted into the project's unit, so it has a value even when the
							// stored process data does not set it.
							float convertBreakDistance = Ixtador.Framework.Unit.ConvertToUnits(DefaultProperty.ApplicationDefaultUnit, this.projectSettings.DefaultUnit, DefaultProperty.MarkingProcessBreakLength);
							((SurfaceMarkingProcess)markingProcess).BreakDistance = convertBreakDistance;

							break;

						// Engraving
						case Process3DType.Engraving:
							markingProcess = new EngravingProcess();

							break;

						case Process3DType.ToolPath:
							markingProcess = new ToolPathProcess();

							break;
					}

					// Deserialize runs after the default break distance is set, so any value
					// stored in the file overrides that default.
					markingProcess.Deserialize(reader, version);
					this.markingProcessList.Add(markingProcess);
				}
			}

			// Read Project Id
			if (version >= ScanProject.Version2404)
			{
				string guidString = SerializeHelper.DeserializeStringAsBytes(reader);
				// Files older than Version2404 keep the fresh id made in the constructor.
				this.ProjectId = new Guid(guidString);
			}
		}

		/// <summary>
		/// Adds clones of the source content to the existing lists, so it is meant for a fresh
		/// instance. Scan images are cloned against the new settings so they do not share settings
		/// with the source. The project id is not copied.
		/// </summary>
		public void Copy(ScanProject source)
		{
			this.projectSettings = source.ProjectSettings.Clone();

			foreach (ScanImage scanImage in source.ScanImageList)
			{
				this.scanImageList.Add(scanImage.Clone(this.ProjectSettings));
			}

			foreach (Model3D model3D in source.Model3DList)
			{
				this.model3DList.Add(model3D.Clone());
			}

            foreach (HardwareProfileIdentity hwProfile in source.Hardware)
			{
                this.Hardware.Add(hwProfile.Clone());
			}

			foreach (ScriptChunk chunk in source.userScripts)
			{
				this.userScripts.Add(chunk.Clone());
			}

			// Fonts and laser variables get new containers, while the other lists are appended to.
			this.embeddedFonts = new Collection<EmbeddingFont>();

			for (int index = 0; index < source.embeddedFonts.Count; index++)
			{
				EmbeddingFont fontClone = source.embeddedFonts[index].Clone();
				this.embeddedFonts.Add(fontClone);
			}

			this.laserVariables = new Dictionary<string, LaserVariable>();

			foreach (LaserVariable laserVariable in source.laserVariables.Values)
			{
				this.laserVariables.Add(laserVariable.LaserProperties.VariableName, laserVariable.Clone());
			}

			foreach (AutomationBase automationObject in source.automationObjects)
			{
				this.automationObjects.Add(automationObject.Clone());
			}

			foreach(MarkingProcess markingProcess in source.markingProcessList)
			{
				this.markingProcessList.Add(markingProcess.Clone());
			}

			this.variableList.Clear();
			for (int index = 0; index < source.variableList.Count; index++)
			{
				this.variableList.Add(source.variableList[index].Clone());
			}
		}

		/// <summary>
		/// Regenerates the project id.
		/// </summary>
		public void RenewProjectId()
		{
			this.ProjectId = Guid.NewGuid();
		}

		/// <summary>
		/// Upgrades text shapes from older files. Below Version3102 the marking order is taken over
		/// and non-dynamic text is rebuilt; below Version3200 dynamic text is regenerated as RTF
		/// from its text properties. For example, a Version3101 file gets both steps, while a
		/// Version3102 file only regenerates dynamic text.
		/// </summary>
		private void UpdateScanImage(ScanImage scanImage, float deserializeVersion)
		{
			bool needLatestTextUpdate = deserializeVersion < Version3102;
			bool needLatestPathTextUpdate = deserializeVersion < Version3200;

			if (needLatestPathTextUpdate && scanImage != null && scanImage.ShapeDocument != null && scanImage.ShapeDocument.LayerList != null)
			{
				foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
				{
					foreach (IxtadorShape shape in layer.ShapeList)
					{
						IxtadorText textShape = shape as IxtadorText;
						IxtadorPathText pathTextShape = shape as IxtadorPathText;

						if (textShape != null)
						{
							if (textShape.Extender != null && textShape.Extender.IsPropertyRegistered(TextProperties.PropertyName))
							{
								TextProperties textProperties = textShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

								if (textProperties != null && textProperties.IsDynamic == true)
								{
									if (needLatestTextUpdate)
									{
										// ReMarkingOrder
										textShape.MarkingOrder = textProperties.MarkingOrder;
									}

									List<CharacterSetting> characterSettings = new List<CharacterSetting>();
									string textString = textProperties.Text;

									for (int i = 0; i < textString.Length; ++i)
									{
										CharacterSetting characterSetting = CreateCharacterSetting(textString[i], textProperties, textShape.MarkingOrder);
										characterSettings.Add(characterSetting);
									}

									// One setting per character turns the dynamic text into RTF;
									// InvalidateLoadedData drops data built from the old text.
									RtfGenerator generator = new RtfGenerator();
									textShape.Text = generator.GenerateRtf(characterSettings);
									textShape.InvalidateLoadedData();
								}
								else if(needLatestTextUpdate)
								{
									// Text Update
									textShape.MarkingOrder = MarkingOrder.ByLayer;
									TextShapeModifier textModifier = new TextShapeModifier();
									textModifier.UpdateTextShape(textShape);
								}
							}
						}
						else if (pathTextShape != null)
						{
							if (pathTextShape.Extender != null && pathTextShape.Extender.IsPropertyRegistered(TextProperties.PropertyName))
							{
								TextProperties textProperties = pathTextShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

								if (textProperties != null && textProperties.IsDynamic == true)
								{
									if (needLatestTextUpdate)
									{
										// ReMarkingOrder
										pathTextShape.MarkingOrder = textProperties.MarkingOrder;
									}

									List<CharacterSetting> characterSettings = new List<CharacterSetting>();
									string textString = textProperties.Text;

									for (int i = 0; i < textString.Length; ++i)
									{
										CharacterSetting characterSetting = CreateCharacterSetting(textString[i], textProperties, pathTextShape.MarkingOrder);
										characterSettings.Add(characterSetting);
									}

									RtfGenerator generator = new RtfGenerator();
									pathTextShape.Text = generator.GenerateRtf(characterSettings);
									pathTextShape.InvalidateLoadedData();
								}
								else if (needLatestTextUpdate)
								{
									// PathText Update
									pathTextShape.MarkingOrder = MarkingOrder.ByLayer;
									TextShapeModifier textModifier = new TextShapeModifier();
									textModifier.UpdatePathTextShape(pathTextShape);
								}
							}
						}
					}
				}
			}

			// This pass runs for every file version, so dynamic path text always loads with
			// PathTextSpace set to 0.
			if (scanImage != null && scanImage.ShapeDocument != null && scanImage.ShapeDocument.LayerList != null)
			{
				foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
				{
					foreach (IxtadorShape shape in layer.ShapeList)
					{
						IxtadorPathText pathTextShape = shape as IxtadorPathText;

						if (pathTextShape != null)
						{
							if (pathTextShape.Extender != null && pathTextShape.Extender.IsPropertyRegistered(TextProperties.PropertyName))
							{
								TextProperties textProperties = pathTextShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

								if (textProperties != null && textProperties.IsDynamic == true)
								{
									pathTextShape.PathTextSpace = 0;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one character's setting from the shared text properties. Hatch patterns are
		/// cloned so each character owns its own list, and when the properties hold none, the
		/// setting's hatch list is left as it is.
		/// </summary>
		private static CharacterSetting CreateCharacterSetting(char character, TextProperties textProperties, MarkingOrder markingOrder)
		{
			CharacterSetting characterSetting = new CharacterSetting();
			characterSetting.Character = character;
			characterSetting.FontFaceName = textProperties.FontName;
			IList<HatchPattern> hatchPatternList = textProperties.HatchPatternList;

			if (hatchPatternList != null)
			{
				List<HatchPattern> hatchPatternDataList = new List<HatchPattern>();

				foreach (HatchPattern pattern in hatchPatternList)
				{
					hatchPatternDataList.Add(pattern.Clone());
				}

				characterSetting.HatchPatternList = hatchPatternDataList;
			}

			characterSetting.HorizontalCharGap = textProperties.HorizontalCharacterGap;
			characterSetting.TextHeight = textProperties.TextHeight;
			characterSetting.MarkingOrder = markingOrder; //non animation

			return characterSetting;
		}

		#endregion
	}
}
