using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.Data.Shapes {
	/// <summary>
	/// Properties to use when cutting an image.
	/// </summary>
	public sealed class ImageProperties : IPropertyType, IBinarySerializable, ICloneable {
		
		/// <summary>
		/// Type id returned by PropertyType; it identifies this class among property types, so it
		/// has to stay unique and unchanged.
		/// </summary>
		public const int ImagePropertiesPropertyType  = 20013;
		public const string ImagePropertiesPropertyName  = "ImageProperties";
		private RasterParameters rasterParameters;

		/// <summary>
		/// Stream version stamps. Each one gates a field in Deserialize, so new fields need a
		/// higher constant and a matching LatestVersion.
		/// </summary>
		private const int Version0000 = 0;
		private const int Version1200 = 1200;
		private const int Version1201 = 1201;
		private const int Version1202 = 1202;
		private const int Version1300 = 1300;
		private const int Version1301 = 1301;
		private const int Version2000 = 2000;
		private const int Version2001 = 2001;
		private const int Version2100 = 2100;
		private const int Version2101 = 2101;
		private const int Version2500 = 2500;
		private const int Version3100 = 3100;
		private const int Version3200 = 3200;

		/// <summary>
		/// Gets or sets the Pixel Lead In time in microseconds.
		/// </summary>
		public float LeadIn { get; set; }

		/// <summary>
		/// Gets or sets the Pixel Lead Out time in microseconds.
		/// </summary>
		public float LeadOut { get; set; }

		/// <summary>
		/// Gets or sets the Pixel settling time in microseconds. This value is used to allow the 
		/// galvos to settle before turning on the laser.
		/// </summary>
		public float SettlingTime { get; set; }
		
		/// <summary>
		/// Gets or sets the raster scanning direction.
		/// A raster line is a raster scan from one end of the image to the other!
		/// </summary>
		public RasterScanningDirection RasterScanningDirection	{ get; set; }

		/// <summary>
		/// Gets or sets the pixel scanning direction.
		/// </summary>
		public PixelScanningDirection	PixelScanningDirection	{ get; set; }

		/// <summary>
		/// Gets or sets if cutting dynamic data or standard image.
		/// </summary>
		public bool		IsDynamic			{ get; set; }
		
		/// <summary>
		/// Gets or sets the header variable representing this image
		/// when editing a dynamic laser mark order.
		/// </summary>
		public string	VariableName		{ get; set; }

		/// <summary>
		/// Gets or sets the image maximum resolution in dpi for horizontal axis.
		/// </summary>
		public float	DpiHorizontal		{ get; set; }
		
		/// <summary>
		/// Gets or sets the image maximum resolution in dpi for vertical axis.
		/// </summary>
		public float	DpiVertical			{ get; set; }
		
		/// <summary>
		/// Gets or sets the on time of the laser for each pixel.
		/// </summary>
		public float    LaserOnTime		{ get; set; }
		/// <summary>
		/// Gets or sets the delay time of the laser beeing switched off for each pixel.
		/// </summary>
		public float    LaserOffDelay { get; set; }

		/// <summary>
		/// Gets or sets the pulse period of the laser for each pixel.
		/// </summary>
		public float    PulsePeriod			{ get; set; }

		/// <summary>
		/// Gets or sets the pixel modulation type.
		/// </summary>
		/// <remarks>
		/// Determines what should be done for each pixel that is jumped or cut by the scanning system.
		/// </remarks>
		public PixelModulation PixelModulation { get; set; }

		/// <summary>
		/// Gets or sets the IPG power port. Only valid if 
		/// <see cref="PixelModulation"/> is set to
		/// <see cref="WelveVex.ScanDevice.Base.PixelModulation.Power"/>.
		/// </summary>
		/// <remarks>
		/// Determines which IPG should be available for the image object.
		/// </remarks>
		public PowerPort Port		    { get; set; }
		
		/// <summary>
		/// Gets the property type, data which is used to identify a class.
		/// </summary>
		public int PropertyType {
			get { return ImagePropertiesPropertyType;	}
		}

		/// <summary>
		/// Get or Set the energy profile used for Bézier Curve energy velocity matching.
		/// </summary>
		public ImageEnergyProfile EnergyProfileOne {
			get { return energyProfileOne; }
			set { energyProfileOne = value;	}
		}

		/// <summary>
		/// Get or Set the energy profile used for Bézier Curve energy velocity matching.
		/// </summary>
		public ImageEnergyProfile EnergyProfileTwo {
			get { return energyProfileTwo; }
			set { energyProfileTwo = value; }
		}

		/// <summary>
		/// The poly line point list used for velocity energy matching
		/// </summary>
		private ImageEnergyProfile energyProfileOne;
    /// <summary>
    /// The poly line point list used for velocity energy matching
    /// </summary>
		private ImageEnergyProfile energyProfileTwo;

		public string BeforeRasterLineFunctionName {
			get { return beforeRasterLineFunctionName; }
			set { beforeRasterLineFunctionName = value; }
		}
		private string beforeRasterLineFunctionName;

		public bool IncrementPosition {
			get { return incrementPosition; }
			set { incrementPosition = value; }
		}
		private bool incrementPosition;

		public int IncrementCount {
			get { return incrementCount; }
			set { incrementCount = value; }
		}
		private int incrementCount;

		/// <summary>
		/// Returns the latest version.
		/// </summary>
		internal static int LatestVersion
		{
			// Serialize always writes this value first. Raise it whenever a field is added to the
			// stream, or readers will skip the new field.
			get
			{ return Version3200;
			}
		}

		public bool UseRasterProfile { get; set; }

		public string RasterProfileName { get; set; }

		public RasterInterpolationAlgorithm InterpolationAlgorithm 
		{ 
			get { return interpolationAlgorithm; }
			set { interpolationAlgorithm = value; }
		}
		
		private RasterInterpolationAlgorithm interpolationAlgorithm;
		
		public bool OverrideSourceImageResolution { get; set; }

		public OutputImageColorDepthStyle OutputImageColorDepth { get; set; }

		public bool AdjustPercPixelAlignment { get; set; }

		/// <summary>
		/// Copy all properties values from a raste profile if one is selected.
		/// </summary>
		/// <remarks>
		/// The properties will not be locked to the profile but can be changed, therefore there
		/// will be no indication that the original values have changed.
		/// </remarks>
		public void CopyRasterProfileProperties() {
			// With no profile attached this does nothing and the current values are kept.
			if (null != rasterParameters) {
				// DPI and interpolation are taken from the profile only when it overrides the
				// source resolution. Otherwise the image's own values stay.
				if (rasterParameters.OverrideSourceImageResolution) {
					DpiHorizontal = rasterParameters.DpiHorizontal;
					DpiVertical = rasterParameters.DpiVertical;
					InterpolationAlgorithm = rasterParameters.InterpolationAlgorithm;
				}
				PixelModulation = rasterParameters.PixelModulation.ModulationType;
				RasterScanningDirection = rasterParameters.RasterScanningDirection;
				PixelScanningDirection = rasterParameters.PixelScanningDirection;
				LeadIn = rasterParameters.PixelModulation.LeadIn;
				LeadOut = rasterParameters.PixelModulation.LeadOut;
				LaserOffDelay = rasterParameters.LaserOffDelay;

				// Copy pixel energy profile
				energyProfileOne = Util.PixelEnergyProfileEditingHelper.GetImageEnergyProfile(rasterParameters);

				// Each modulation type carries its own fields, so only those fields are copied.
				// For PowerModulation only Port changes, and LaserOnTime, PulsePeriod and
				// SettlingTime keep their earlier values. The casts expect the modulation object
				// to match its ModulationType.
				switch (rasterParameters.PixelModulation.ModulationType) {
					case PixelModulation.Power:
						PowerPixelModulation powerProfile =
							(PowerPixelModulation)rasterParameters.PixelModulation;
						Port = powerProfile.Port;
						break;

					case PixelModulation.LaserOnTime:
						LaserOnTimePixelModulation laserOnTimeProfile =
							(LaserOnTimePixelModulation)rasterParameters.PixelModulation;
						LaserOnTime = laserOnTimeProfile.LaserOnTime;
						SettlingTime = laserOnTimeProfile.SettlingTime;
						break;

					case PixelModulation.JumpAndFire:
						JumpAndFirePixelModulation jumpAndFireProfile =
							(JumpAndFirePixelModulation)rasterParameters.PixelModulation;
						PulsePeriod = jumpAndFireProfile.PulsePeriod;
						SettlingTime = jumpAndFireProfile.SettlingTime;
						Port = jumpAndFireProfile.Port;
						LaserOnTime = jumpAndFireProfile.LaserOnTime;
						break;
				}
			}
		} // CopyRasterProfileProperties

		/// <summary>
		/// Constructor.
		/// </summary>
		public ImageProperties() {

			// Defaults apply to new objects, and also to any field that an older stream version
			// does not contain, because Deserialize leaves those fields untouched.
			DpiHorizontal			= 300F;
			DpiVertical				= 300F;
			PixelModulation			= PixelModulation.PulseWidth;
			RasterScanningDirection	= RasterScanningDirection.RightToLeft;
			PixelScanningDirection  = PixelScanningDirection.Forward;
			LaserOnTime				= 100F;
			PulsePeriod				= 100F;
			SettlingTime            = 50.0f;
			LaserOffDelay           = 0.0f;
			IsDynamic				= false;
			VariableName			= string.Empty;

			// Default energy curve is the identity line from (0,0) to (1,1), with control points
			// at 0.2 and 0.8 on the same diagonal.
			Collection<IxtadorPoint> polyLinePointsOne = new Collection<IxtadorPoint>();
			polyLinePointsOne.Add(new IxtadorPoint(0.0f, 0.0f));
			polyLinePointsOne.Add(new IxtadorPoint(0.2f, 0.2f));
			polyLinePointsOne.Add(new IxtadorPoint(0.8f, 0.8f));
			polyLinePointsOne.Add(new IxtadorPoint(1.0f, 1.0f));
		  
			energyProfileOne = new BezierCurveEnergyProfile();
			((BezierCurveEnergyProfile)energyProfileOne).SetEnergyProfile(polyLinePointsOne);
			energyProfileOne.Description = string.Empty;

			Collection<IxtadorPoint> polyLinePointsTwo = new Collection<IxtadorPoint>();
			polyLinePointsTwo.Add(new IxtadorPoint(0.0f, 0.0f));
			polyLinePointsTwo.Add(new IxtadorPoint(0.2f, 0.2f));
			polyLinePointsTwo.Add(new IxtadorPoint(0.8f, 0.8f));
			polyLinePointsTwo.Add(new IxtadorPoint(1.0f, 1.0f));
			
			energyProfileTwo = new BezierCurveEnergyProfile();
			((BezierCurveEnergyProfile)energyProfileTwo).SetEnergyProfile(polyLinePointsTwo);
			energyProfileTwo.Description = string.Empty;

			incrementCount = 1;
			RasterProfileName = string.Empty;
			interpolationAlgorithm = RasterInterpolationAlgorithm.NearestNeighbor;
			OverrideSourceImageResolution = false;
			OutputImageColorDepth = OutputImageColorDepthStyle.EightBpp;
			AdjustPercPixelAlignment = false;
		} // Constructor


		#region Serializer/Deserializer
		/// <summary>
		/// Serializes the class instance data.
		/// </summary>
		/// <param name="writer">The binary writer.</param>
		/// <param name="serializeVersion">Code version currently doing the serialization.</param>
		public void Serialize(BinaryWriter writer, float serializeVersion) {
			// The version is written before anything else. Deserialize reads it first to decide
			// which fields follow.
			writer.Write(ImageProperties.LatestVersion);

			// Profile values are pulled in before writing, so the stream holds the values taken
			// from the attached profile and not stale local ones. This changes the object as a
			// side effect.
			CopyRasterProfileProperties();

			writer.Write(DpiHorizontal);			
			writer.Write(DpiVertical);			
			writer.Write((int)PixelModulation);			
			writer.Write(LaserOnTime);			
			writer.Write(PulsePeriod);			
			writer.Write((int)RasterScanningDirection);
			writer.Write((int)PixelScanningDirection);
			writer.Write((int)Port);
			writer.Write(IsDynamic);
			// The write order must match Deserialize field for field. Any reorder breaks files
			// written by the other order.
			SerializeHelper.SerializeStringAsBytes(writer, VariableName);
			// The edit mode goes before each profile so the reader can build the right profile
			// subclass before calling its Deserialize.
			writer.Write((int)energyProfileOne.EnergyProfileEditMode);
			energyProfileOne.Serialize(writer);
			writer.Write((int)energyProfileTwo.EnergyProfileEditMode);
			energyProfileTwo.Serialize(writer);
			writer.Write(LeadIn);
			writer.Write(LeadOut);
			writer.Write(SettlingTime);
			SerializeHelper.SerializeStringAsBytes(writer, beforeRasterLineFunctionName);
			writer.Write(incrementPosition);
			writer.Write(incrementCount);
			writer.Write(LaserOffDelay);
			writer.Write(UseRasterProfile);
			SerializeHelper.SerializeStringAsBytes(writer, RasterProfileName);
			writer.Write((int)InterpolationAlgorithm);
			writer.Write(OverrideSourceImageResolution);
			writer.Write((int)OutputImageColorDepth);
			writer.Write(AdjustPercPixelAlignment);
		} // Serialize(BinaryWriter writer, float serializeVersion)

		/// <summary>
		/// Deserializes the class instance data.
		/// </summary>
		/// <param name="reader">The binary reader.</param>
		/// <param name="deserializeVersion">Code version currently doing the deserialization.</param>
		public void Deserialize(BinaryReader reader, float deserializeVersion) {
			int version = reader.ReadInt32();
			// Before 2101 the DPI values were stored as Int32. They are widened to float here, so
			// 300 in the stream becomes 300F.
			if (version >= Version2101) {
				DpiHorizontal = reader.ReadSingle();
				DpiVertical = reader.ReadSingle();
			}
			else {
				DpiHorizontal = reader.ReadInt32();
				DpiVertical = reader.ReadInt32();
			}
			PixelModulation = (PixelModulation)reader.ReadInt32();
			// Before 2000 the on time and pulse period were stored as Int32.
			if (version >= Version2000) {
				LaserOnTime = reader.ReadSingle();
				PulsePeriod = reader.ReadSingle();
			}
			else {
				LaserOnTime = reader.ReadInt32();
				PulsePeriod = reader.ReadInt32();
			}
			RasterScanningDirection = (RasterScanningDirection)reader.ReadInt32();
			PixelScanningDirection = (PixelScanningDirection)reader.ReadInt32();
			Port = (PowerPort)reader.ReadInt32();
			// Streams older than 2100 have no dynamic fields, so IsDynamic and VariableName keep
			// their constructor defaults.
			if (version >= Version2100) {
				IsDynamic = reader.ReadBoolean();
				VariableName = SerializeHelper.DeserializeStringAsBytes(reader);
			}
			// From 1300 on, each profile is stored as an edit mode followed by its own serialized
			// data.
			if (version >= Version1300) {
				energyProfileOne = ImageEnergyProfile.CreateImageEnergyProfile((EnergyProfileEditMode)(reader.ReadInt32()));
				energyProfileOne.Deserialize(reader, version);
				energyProfileTwo = ImageEnergyProfile.CreateImageEnergyProfile((EnergyProfileEditMode)(reader.ReadInt32()));
				energyProfileTwo.Deserialize(reader, version);
			}
			else {
				// Older layout: each point list is prefixed by a presence flag and a count. The
				// points are read only to move the stream forward. The profiles are rebuilt empty
				// with just their descriptions.
				List<IxtadorPoint> polyLinePointsOne;
				if (reader.ReadBoolean()) {
					polyLinePointsOne = new List<IxtadorPoint>();
					int count = reader.ReadInt32();
					for (int i = 0; i < count; i++) {
						IxtadorPoint point = new IxtadorPoint();
						point.Deserialize(reader);
						polyLinePointsOne.Add(point);
					}
				}
				else {
					polyLinePointsOne = null;
				}

				List<IxtadorPoint> polyLinePointsTwo;
				if (reader.ReadBoolean()) {
					polyLinePointsTwo = new List<IxtadorPoint>();
					int count = reader.ReadInt32();
					for (int i = 0; i < count; i++) {
						IxtadorPoint point = new IxtadorPoint();
						point.Deserialize(reader);
						polyLinePointsTwo.Add(point);
					}
				}
				else {
					polyLinePointsTwo = null;
				}

				string descriptionOne = SerializeHelper.DeserializeStringAsBytes(reader);
				string descriptionTwo = SerializeHelper.DeserializeStringAsBytes(reader);

				// Streams before 1200 carry no edit mode, so Bezier is assumed. Both profiles
				// share the single stored mode.
				EnergyProfileEditMode mode = EnergyProfileEditMode.Bezier;
				if (version >= Version1200) {
					mode = (EnergyProfileEditMode)reader.ReadInt32();
				}

				energyProfileOne = ImageEnergyProfile.CreateImageEnergyProfile(mode);
				energyProfileOne.Description = descriptionOne;

				energyProfileTwo = ImageEnergyProfile.CreateImageEnergyProfile(mode);
				energyProfileTwo.Description = descriptionTwo;
			}

			// Each of the remaining blocks is present only from its version onward. Any field that
			// is missing keeps its constructor default.
			if (version >= Version1201) {
				LeadIn = reader.ReadSingle();
				LeadOut = reader.ReadSingle();
			}
			if (version >= Version1202) {
				SettlingTime = reader.ReadSingle();
			}
			if (version >= Version1301) {
				beforeRasterLineFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
				incrementPosition = reader.ReadBoolean();
				incrementCount = reader.ReadInt32();
			}
			if (version >= Version2001) {
				LaserOffDelay = reader.ReadSingle();
			}
			if (version >= Version2500) {
				UseRasterProfile = reader.ReadBoolean();
				RasterProfileName = SerializeHelper.DeserializeStringAsBytes(reader);
			}
			if (version >= Version3100) {
				InterpolationAlgorithm = (RasterInterpolationAlgorithm)reader.ReadInt32();
				OverrideSourceImageResolution = reader.ReadBoolean();
				OutputImageColorDepth = (OutputImageColorDepthStyle)reader.ReadInt32();
			}
			if (version >= Version3200) {
				AdjustPercPixelAlignment = reader.ReadBoolean();
			}
		} // Deserialize(BinaryReader reader, float deserializeVersion) 
		#endregion Serializer/Deserializer

		/// <summary>
		/// Copy source into this <see cref="ImageProperties"/> object.
		/// </summary>
		/// <param name="source">Source properties.</param>
		public void Copy(ImageProperties source) {
			DpiHorizontal			= source.DpiHorizontal;
			DpiVertical  			= source.DpiVertical;
			LaserOnTime				= source.LaserOnTime;
			PulsePeriod				= source.PulsePeriod;
			PixelModulation			= source.PixelModulation;
			RasterScanningDirection	= source.RasterScanningDirection;
			PixelScanningDirection  = source.PixelScanningDirection;
			Port					= source.Port;
			IsDynamic				= source.IsDynamic;
			VariableName			= source.VariableName;
			// A new profile is created from the source's edit mode before copying, so the subclass
			// matches and the profiles are not shared between the two objects.
			energyProfileOne = ImageEnergyProfile.CreateImageEnergyProfile(source.energyProfileOne.EnergyProfileEditMode);
			energyProfileOne.Copy(source.energyProfileOne);
			EnergyProfileTwo = ImageEnergyProfile.CreateImageEnergyProfile(source.energyProfileTwo.EnergyProfileEditMode);
			energyProfileTwo.Copy(source.energyProfileTwo);
			LeadIn					= source.LeadIn;
			LeadOut					= source.LeadOut;
			SettlingTime			= source.SettlingTime;
			LaserOffDelay			= source.LaserOffDelay;
			beforeRasterLineFunctionName	= source.beforeRasterLineFunctionName;
			incrementPosition		= source.incrementPosition;
			incrementCount			= source.incrementCount;
			UseRasterProfile		= source.UseRasterProfile;
			interpolationAlgorithm	= source.interpolationAlgorithm;
			OverrideSourceImageResolution = source.OverrideSourceImageResolution;
			OutputImageColorDepth = source.OutputImageColorDepth;
			AdjustPercPixelAlignment = source.AdjustPercPixelAlignment;

			// The profile reference and its name are taken from the source as they are, so the
			// values just copied are kept and no profile of this object is applied over them.
			rasterParameters		= source.rasterParameters;
			RasterProfileName		= source.RasterProfileName;
		} // Copy

		object ICloneable.Clone() {
			ImageProperties newTextProperties = new ImageProperties();
			newTextProperties.Copy(this);
			return newTextProperties;
		} // Clone
		
		/// <summary>
		/// The object keeps a reference to the given profile rather than a copy. Its name becomes
		/// RasterProfileName.
		/// </summary>
		public void SetRasterProfile(RasterParameters rasterProfile) {
			if (null != rasterProfile) {
				RasterProfileName = rasterProfile.Name;
				rasterParameters = rasterProfile;
			} else {
				RemoveRasterProfile();
			}
		} // SetRasterProfile

		public void RemoveRasterProfile() {
			// Profile values are applied before detaching, so the object keeps them once the
			// profile is gone.
			CopyRasterProfileProperties();
			rasterParameters = null;
			RasterProfileName = string.Empty;
		} // RemoveRasterProfile

	} // end of class ImageProperties

}
