/*
 * Public license result codes: Valid and Evaluation, then failure kinds. Values are implicit, so
 * Valid is 0 and ActivationFailed is 10.
 */
namespace WelveVex.Extension.License
{
    public enum LicenseStatus
    {
        Valid,
        Evaluation,
        LicenseFileMissing,
        Expired,
        HardwareMismatch,
        FileInvalid,
        GenericError,
        DongleError,
        DeviceError,
        ExMaxActivation,
        ActivationFailed,
    }
}
