using System;

namespace Ixtador.Framework.Security
{
	/// <summary>
	/// One authorization entry handed to the license generator.
	/// </summary>
	public class AuthorizationInfo
	{
		public string AuthorizationCategory { get; set; }

		public string WorkstationInformation { get; set; }

		public bool EnableProbeCoreManager { get; set; }

		public bool EnableBugTracker { get; set; }

		public bool EnableWorkstation { get; set; }

		public bool UsePublicKey { get; set; }

		public string ValidTo { get; set; }
	}
}
