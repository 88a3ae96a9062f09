namespace Ixtador.Framework.Security
{
	/// <summary>
	/// Texts of the licence check and of the licence import dialog, and the names it compares
	/// hardware values with.
	/// </summary>
	internal static class Strings
	{
		public const string IMPORTDENIED = "Access to the licence file was denied; it was not imported.";
		public const string COULDNTWRITE = "The licence file could not be written. ";
		public const string NOREGISTRY = "Check that the program folder may be written to.";
		public const string PROMPTOVERWRITE = "A licence file already exists. Replace it?";
		public const string LICENSE_APPLIED = "The licence file has been applied. Restart the program to use it.";
		public const string RESTARTACAD = "The licence file must be named license.dat. Restart the program after importing it.";
		public const string DIDNTFINDLICFILE = "The licence file was not found.";
		public const string DATAFILES = "Licence files (*.dat)|*.dat";
		public const string LICENSE_EXPIRED_OR_DATE_TAMPERED = "The licence has expired or the system date has been changed.";
		public const string PREFIX = "";
		public const string INTEL = "INTEL";
		public const string MICROSOFT = "MICROSOFT";
		public const string INVALIDUUID = "FFFFFFFF-FFFF-FFFF-FFFF-FFFFFFFFFFFF";
	}
}
