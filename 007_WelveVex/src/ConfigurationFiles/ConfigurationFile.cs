/*
 * Holds one registered configuration file as a mutable pair of a ConfigurationCategory and a file
 * name, with no validation, so null or repeated names are stored as given.
 */
using WelveVex.ScanDevice.EC1000;

namespace ConfigurationFiles
{
	internal class ConfigurationFile
	{
		private ConfigurationCategory category;

		private string fileName;

		public ConfigurationFile(ConfigurationCategory category, string fileName)
		{
			Category = category;
			FileName = fileName;
		}

		public ConfigurationCategory Category
		{
			get
			{
				return category;
			}
			set
			{
				category = value;
			}
		}

		public string FileName
		{
			get
			{
				return fileName;
			}
			set
			{
				fileName = value;
			}
		}
	}
}
