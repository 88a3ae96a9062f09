using System.Runtime.CompilerServices;

namespace WelveVex.Extension.SMAPI.License
{
	/// <summary>
	/// Licence states. Valid is 0, so a default-initialized status reads as Valid; callers should
	/// set the status explicitly rather than rely on the default.
	/// </summary>
	public enum LicenseStatus
	{
		/// <summary>
		/// Whether the license status is valid.
		/// </summary>
		Valid,
		/// <summary>
		/// Members without documentation still take implicit sequential values, so new states
		/// belong at the end to keep existing numbers stable.
		/// </summary>
		Evaluation,
		LicenseFileMissing,
		Expired,
		HardwareMismatch,
		FileInvalid,
		GenericError,
		DongleError,
		DeviceError,
		/// <summary>
		/// The number of activation exceeded the global maximum number.
		/// </summary>
		ExMaxActivation,
		/// <summary>
		/// The activation failed.
		/// </summary>
		ActivationFailed,
		/// <summary>
		/// No check has been made yet.
		/// </summary>
		Unknown
	}
}
