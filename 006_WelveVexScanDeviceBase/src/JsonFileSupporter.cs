/*
 * Loads laser, hatch, raster and laser-tool-mapping recipes from JSON files with Newtonsoft.Json,
 * and writes raster recipes back. Each FromFile method turns a name into a path with GetFilePath,
 * checks that the file exists, reads the whole text and passes it to the matching FromJsonText
 * method. That method deserializes the text and, for laser and hatch data, copies profile-level
 * units and metadata onto the result. An empty path or empty text throws ArgumentNullException and
 * a missing file throws FileNotFoundException, with errorMessage set first. HatchPatternConverter
 * picks the concrete hatch subtype from each entry's type field, and HatchProfile gives the shape
 * of a hatch file's top level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace WelveVex.ScanDevice.Base
{
	/// <summary>
	/// Every member is static, and the class holds no state.
	/// </summary>
	class JsonFileSupporter
    {
		/// <summary>
		/// A relative name resolves under ProfileFolder\Laser\Recipe with the .mpf extension.
		/// </summary>
		public static LaserParameters GetLaserParametersFromFile(string fileName, out string errorMessage)
		{
			LaserParameters laserParameters = null;
			errorMessage = string.Empty;
			string filePath = GetFilePath(fileName, ".mpf", @"Laser\Recipe");
			if (!string.IsNullOrEmpty(filePath))
			{
				if (System.IO.File.Exists(filePath))
				{
					laserParameters = GetLaserParametersFromJsonText(File.ReadAllText(filePath), out errorMessage);
				}
				else
				{
					errorMessage = "Laser Parameter File not exists";
					throw new FileNotFoundException(errorMessage);
				}
			}
			else
			{
				errorMessage = "Laser Parameter File path is null or empty";
				throw new ArgumentNullException(errorMessage);
			}
			return laserParameters;
		}

		/// <summary>
		/// Returns null when the name is null or blank, and also when
		/// LaserParameters.CreateLaserParameters throws anything, because every exception is caught
		/// and dropped. Callers therefore see a missing or broken profile only as a null result,
		/// with no message.
		/// </summary>
		private static LaserParameters CreateLaserPropertiesFromJsonOrXMLFile(string fileName)
		{
			LaserParameters laserParams = null;
			if (fileName != null && fileName.Trim().Length > 0)
			{
				try
				{
					laserParams = LaserParameters.CreateLaserParameters(fileName);
				}
				catch (ArgumentNullException)
				{

				}
				catch (FileNotFoundException)
				{

				}
				catch (Exception)
				{

				}
			}
			return laserParams;
		}

		public static CustomWobblePattern GetWobbleTablePatternFromJsonText(string jsonText, out string errorMessage)
		{
			errorMessage = string.Empty;
			// Newlines, carriage returns and every backslash are removed before parsing. Text that
			// arrives as an escaped JSON string, with quotes written as backslash-quote, therefore
			// becomes plain JSON, but any backslash inside a value is lost as well. A null
			// jsonText throws NullReferenceException at the first Replace.
			var txtValue = jsonText.Replace("\n", "").Replace("\r", "").Replace("\\", "");
			CustomWobblePattern customWobblePattern = null;
			// This is a case-sensitive substring test on the whole text, so the marker may appear
			// anywhere, in a key or in a value. Text without the marker returns null with the
			// error message set, instead of throwing.
			if (txtValue.Contains("customwobble"))
			{
				customWobblePattern = JsonConvert.DeserializeObject<CustomWobblePattern>(txtValue);

			}
			else
			{
				errorMessage = "Unknown wobble type";
			}
			return customWobblePattern;	
		}
		public static LaserParameters GetLaserParametersFromJsonText(string jsonText, out string errorMessage)
		{
			errorMessage = string.Empty;
			LaserParameters laserParams = null;
			if (!string.IsNullOrEmpty(jsonText))
			{
				// A literal JSON null deserializes to null, so the method returns null with an
				// empty errorMessage.
				LaserProfile laser = JsonConvert.DeserializeObject<LaserProfile>(jsonText);
				if(laser != null)
				{
					// The LaserParameters object from the file is reused and filled with the
					// profile's units, name and descriptive settings. If the JSON has no laser
					// parameters section, this reference is null and the next line throws.
					laserParams = laser.LaserParameters;
					laserParams.DistanceUnit = laser.DistanceUnit;
					laserParams.AngleUnit = laser.AngleUnit;
					laserParams.TimeUnit = laser.TimeUnit;
					laserParams.Name = laser.ProfileName;
					laserParams.ProfileSettings = new LaserProfileSettings();
					laserParams.ProfileSettings.Laser = laser.Laser;
					laserParams.ProfileSettings.LaserProcess = laser.LaserProcess;
					laserParams.ProfileSettings.Material = laser.Material;
					laserParams.ProfileSettings.Description = laser.Description;
					laserParams.ProfileSettings.Color = laser.Color;
					laserParams.ProfileSettings.ImageByteString = laser.ImageByteString;
					laserParams.ProfileSettings.ProfileVersion = laser.Version;
				}
				
			}
			else
			{
				errorMessage = "Laser Parameter Json File is null or empty";
				throw new ArgumentNullException(errorMessage);
			}
			return laserParams;
		}

		public static IList<HatchPattern> GetHatchPatternsFromFile(string fileName, out string errorMessage)
		{
			IList<HatchPattern> hatchPatterns = new List<HatchPattern>();
			errorMessage = string.Empty;
			// A relative name resolves under ProfileFolder\Hatch with the .hpf extension.
			string filePath = GetFilePath(fileName, ".hpf", @"Hatch");
			if (!string.IsNullOrEmpty(filePath))
			{
				if (System.IO.File.Exists(filePath))
				{
					hatchPatterns = GetHatchPatternsFromJsonText(File.ReadAllText(filePath), out errorMessage);
					if (hatchPatterns != null)
					{
						foreach (var hatchPattern in hatchPatterns)
						{
							// A pattern that names a laser profile gets its laser parameters
							// loaded by name. A blank or absent name leaves LaserParameters as
							// deserialized, and a failed load sets it to null without any message.
							if (hatchPattern != null && hatchPattern.LaserProfileName != null && hatchPattern.LaserProfileName.Trim().Length > 0)
							{
								hatchPattern.LaserParameters = CreateLaserPropertiesFromJsonOrXMLFile(hatchPattern.LaserProfileName);
							}
						}
					}
				}
				else
				{
					errorMessage = "Hatch Parameter File not exists";
					throw new FileNotFoundException(errorMessage);
				}
			}
			else
			{
				errorMessage = "Hatch Parameter File path is null or empty";
				throw new ArgumentNullException(errorMessage);
			}
			return hatchPatterns;
		}

		public static IList<HatchPattern> GetHatchPatternsFromJsonText(string jsonText, out string errorMessage)
		{
			List<HatchPattern> hatchPatterns = new List<HatchPattern>();
			errorMessage = string.Empty;
			if (!string.IsNullOrEmpty(jsonText))
			{
				// The list is declared with the base type, so the converter is needed to pick the
				// concrete subtype for each entry.
				HatchProfile hatchProfile = JsonConvert.DeserializeObject<HatchProfile>(jsonText,
					new HatchPatternConverter());
				if(hatchProfile != null && hatchProfile.HatchPatternList != null)
				{
					foreach (var hatchPattern in hatchProfile.HatchPatternList)
					{
						// The file stores the units once, at profile level, and they are pushed
						// onto each pattern here so that the later angle conversion uses the right
						// unit. An entry with an unknown type comes back null from the converter
						// and makes this assignment throw.
						hatchPattern.DistanceUnit = hatchProfile.DistanceUnit;
						hatchPattern.AngleUnit = hatchProfile.AngleUnit;
						hatchPatterns.Add(hatchPattern);
					}
				}
				
			}
			else
			{
				errorMessage = "Hatch Parameter Json File is null or empty";
				throw new ArgumentNullException(errorMessage);
			}
			return hatchPatterns;
		}

		public static RasterParameters GetRasterParametersFromFile(string fileName, out string errorMessage)
		{
			RasterParameters rasterParameters = null;
			errorMessage = string.Empty;
			// A relative name resolves under ProfileFolder\Raster\Recipe with the .rpf extension,
			// the same path that SaveRasterParameters writes to.
			string filePath = GetFilePath(fileName, ".rpf", @"Raster\Recipe");
			if (!string.IsNullOrEmpty(filePath))
			{
				if (System.IO.File.Exists(filePath))
				{
					rasterParameters = GetRasterParametersFromJsonText(File.ReadAllText(filePath), out errorMessage);
				}
				else
				{
					errorMessage = "Raster Parameter File not exists";
					throw new FileNotFoundException(errorMessage);
				}
			}
			else
			{
				errorMessage = "Raster Parameter File path is null or empty";
				throw new ArgumentNullException(errorMessage);
			}
			return rasterParameters;
		}

		public static RasterParameters GetRasterParametersFromJsonText(string jsonText, out string errorMessage)
		{
			RasterParameters rasterParameters = null;
			errorMessage = string.Empty;
			if (!string.IsNullOrEmpty(jsonText))
			{
				rasterParameters = JsonConvert.DeserializeObject<RasterParameters>(jsonText,
					new RasterPixelModulationConverter(),
					new RasterEnergyProfileConverter()
				);
			}
			else
			{
				errorMessage = "Raster Parameter Json File is null or empty";
				throw new ArgumentNullException(errorMessage);
			}
			return rasterParameters;
		}

		
		public static void SaveRasterParameters(RasterParameters rasterParameters, string fileName)
		{
			// Writes to the same resolved path that GetRasterParametersFromFile reads, replacing
			// any existing file. The contract comes from BaseFirstContractResolver, and the
			// indented JSON is parsed into a JToken and printed again before it is written.
			string filePath = GetFilePath(fileName, ".rpf", @"Raster\Recipe");
			var settings = new JsonSerializerSettings { ContractResolver = BaseFirstContractResolver.Instance };
			var json = JsonConvert.SerializeObject(rasterParameters, Formatting.Indented, settings);
			File.WriteAllText(filePath, JToken.Parse(json).ToString());
		}

		/// <summary>
		/// This method will return the LaserToolMapping object after read from given file.
		/// </summary>
		public static LaserToolMapping GetLaserToolMappingFromFile(string fileName, out string errorMessage)
		{
			LaserToolMapping laserToolMapping = null;
			errorMessage = string.Empty;
			// A relative name resolves under ProfileFolder\Laser\mapping with the .lmf extension.
			string filePath = GetFilePath(fileName, ".lmf", @"Laser\mapping");
			if (!string.IsNullOrEmpty(filePath))
			{
				if (System.IO.File.Exists(filePath))
				{
					laserToolMapping = GetLaserToolMappingFromJsonText(File.ReadAllText(filePath), out errorMessage);
				}
				else
				{
					errorMessage = "Laser Tool Mapping File not exists";
					throw new FileNotFoundException(errorMessage);
				}
			}
			else
			{
				errorMessage = "Laser Tool Mapping File path is null or empty";
				throw new ArgumentNullException(errorMessage);
			}
			return laserToolMapping;
		}

		public static LaserToolMapping GetLaserToolMappingFromJsonText(string jsonText, out string errorMessage)
		{
			LaserToolMapping laserToolMapping = null;
			errorMessage = string.Empty;
			if (!string.IsNullOrEmpty(jsonText))
			{
				laserToolMapping = JsonConvert.DeserializeObject<LaserToolMapping>(jsonText);
			}
			else
			{
				errorMessage = "Laser Tool Mapping Json File is null or empty";
				throw new ArgumentNullException(errorMessage);
			}
			return laserToolMapping;
		}

		/// <summary>
		/// A rooted path, or a null or empty name, is returned unchanged, so an absolute path keeps
		/// its own folder and extension. A relative name loses its folder and extension:
		/// GetFilePath with parts\steel.json, .mpf and Laser\Recipe gives
		/// ProfileFolder\Laser\Recipe\steel.mpf.
		/// </summary>
		public static string GetFilePath(string fileName, string fileExtension, string subFolderPath)
		{
			string filePath = fileName;
			if (!string.IsNullOrEmpty(fileName) && !Path.IsPathRooted(fileName))
			{
				string paramsFileName = Path.GetFileNameWithoutExtension(fileName) + fileExtension;
				filePath = Path.Combine(Path.Combine(ApplicationFolders.ProfileFolder, subFolderPath), paramsFileName);
			}
			return filePath;
		}
	}

	/// <summary>
	/// Used only for reading. ReadJson replaces the base implementation that would call Create, so
	/// Create is not reached there, and it throws NotSupportedException if called.
	/// </summary>
	class HatchPatternConverter : CustomCreationConverter<HatchPattern>
	{
		public override HatchPattern Create(Type objectType)
		{
			throw new NotSupportedException();
		}

		// Overridden ReadJson() method to add JSON properties to the corresponding Derived class
		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			HatchPattern hatchpattern = null;
			// The whole object is loaded first so that it can be read again as the chosen subtype.
			// Only a property named exactly type (case-sensitive) is examined, but its value is
			// matched ignoring case, so Line and LINE both give HatchPatternLine, and
			// line_for_rectangle gives HatchPatternRectLine.
			JObject jObject = JObject.Load(reader);
			foreach (JProperty jobj in jObject.Properties())
			{
				if (jobj.Name.Equals("type"))
				{
					string hatchingType = (string)jobj.Value;
					if (hatchingType.Equals("line", StringComparison.OrdinalIgnoreCase))
					{
						// The object is turned back into text and deserialized as the concrete
						// type without this converter, so the call does not come back into
						// ReadJson.
						hatchpattern = JsonConvert.DeserializeObject<HatchPatternLine>(jObject.ToString());
						break;
					}
					else if (hatchingType.Equals("offset", StringComparison.OrdinalIgnoreCase))
					{
						hatchpattern = JsonConvert.DeserializeObject<HatchPatternOffset>(jObject.ToString());
						break;
					}
					else if (hatchingType.Equals("offsetInOut", StringComparison.OrdinalIgnoreCase))
					{
						hatchpattern = JsonConvert.DeserializeObject<HatchPatternOffsetInOut>(jObject.ToString());
						break;
					}
					else if (hatchingType.Equals("helix", StringComparison.OrdinalIgnoreCase))
					{
						hatchpattern = JsonConvert.DeserializeObject<HatchPatternHelix>(jObject.ToString());
						break;
					}
					else if (hatchingType.Equals("line_for_rectangle", StringComparison.OrdinalIgnoreCase))
					{
						hatchpattern = JsonConvert.DeserializeObject<HatchPatternRectLine>(jObject.ToString());
						break;
					}

				}
			}
			// A missing type property or an unrecognised value gives null for this entry.
			return hatchpattern;
		}

	}

	/// <summary>
	/// OptIn means only members marked JsonProperty are read or written, and that includes the
	/// private unit-name properties below.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	class HatchProfile
	{
		private IList<HatchPattern> hatchPattrenList;
		private DistanceUnit distanceUnit;
		private AngleUnit angleUnit;

		[JsonProperty(PropertyName = "hatch_pattern")]
		public IList<HatchPattern> HatchPatternList
		{
			get { return hatchPattrenList; }
			set { hatchPattrenList = value; }
		}

		[JsonProperty(PropertyName = "distance_unit_name")]
		private string DistanceUnitName
		{
			get { return distanceUnit.ToString(); }
			// Only Millimeters or Inches, in any letter case, change the unit. Anything else,
			// including an empty value, keeps the current value, which is the constructor's
			// default of Millimeters.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					if (value.Equals("Millimeters", StringComparison.InvariantCultureIgnoreCase))
					{
						this.distanceUnit = DistanceUnit.Millimeters;
					}
					else if (value.Equals("Inches", StringComparison.InvariantCultureIgnoreCase))
					{
						this.distanceUnit = DistanceUnit.Inches;
					}
				}
			}
		}


		[JsonProperty(PropertyName = "angle_unit_name")]
		private string AngleUnitName
		{
			get { return angleUnit.ToString(); }
			// Only Radians or Degrees, in any letter case, change the unit. Any other value keeps
			// the constructor's default of Radians.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					if (value.Equals("Radians", StringComparison.InvariantCultureIgnoreCase))
					{
						this.angleUnit = AngleUnit.Radians;
					}
					else if (value.Equals("Degrees", StringComparison.InvariantCultureIgnoreCase))
					{
						this.angleUnit = AngleUnit.Degrees;
					}
				}
			}
		}

		public DistanceUnit DistanceUnit
		{
			get { return distanceUnit; }
		}

		public AngleUnit AngleUnit
		{
			get { return angleUnit; }
		}

		/// <summary>
		/// These defaults apply when the file leaves out a unit name or gives one that is not
		/// recognised.
		/// </summary>
		public HatchProfile()
		{
			distanceUnit = DistanceUnit.Millimeters;
			angleUnit = AngleUnit.Radians;
		}
	}
}
