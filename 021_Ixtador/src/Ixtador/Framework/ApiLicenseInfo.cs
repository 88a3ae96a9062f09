/*
 * Keeps a list of byte arrays that XML serialization writes under the root element ApiLicenseInfo.
 */
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Ixtador.Framework
{
	[XmlRoot("ApiLicenseInfo")]
	public class ApiLicenseInfo
	{
		private Collection<byte[]> entries;

		public ApiLicenseInfo () 
		{
			entries = new Collection<byte[]>();
		}

		public Collection<byte[]> Entries
		{
			get { return entries; }
			set { entries = value; }
		}
	}
}
