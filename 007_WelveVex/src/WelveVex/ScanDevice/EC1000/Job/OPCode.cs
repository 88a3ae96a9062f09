/*
 * Numeric command codes for the scanhead, with None as the zero default; every member has an
 * explicit value.
 */
namespace WelveVex.ScanDevice.EC1000.Job;

/// <summary>
/// Command codes sent to the scanhead
/// </summary>
internal enum OPCode
{
    None = 0,
    LaserPower = 4354,
    LaserOffDelay = 4355,
    Wobble = 4357,
    EnableWobble = 4358,
    LaserPipelineDelay = 4384,
    LaserOnDelay = 8452,
    LaserOn = 12289,
    JumpSpeed = 16641,
    MarkSpeed = 16640,
    LaserPulse = 37142,
    JumpAbs = 45056,
    MarkAbs = 45059,
    WriteDigital = 16396,
    WriteAnalog = 16397,
    RasterLine = 53511,
    /// <summary>
    /// Declaration order is not numeric order, so only the values identify each command; from here
    /// most codes run upward from 53249.
    /// </summary>
    JumpDelay = 53249,
    MarkDelay = 53250,
    PolyDelay = 53251,
    VariablePolyDelayEnabled = 53252,
    RasterSettings = 53253,
    RasterLineFunctionCall = 53254,
    VariableLaserProperty = 53255,
    /// <summary>
    /// The codes jump from 53255 to 53260, so no member uses 53256 to 53259.
    /// </summary>
    RequiredLicenseKey = 53260,
    VelocityCompensation = 53261,
    MarkArc = 53262,
    MarkSpiral = 53263,
    MarkDrillShape = 53264,
    MaxRadialError = 53265,
    BreakAngle = 53266,
    MarkPrecisionCircle = 53267,
    CMD_LONG_DELAY = 53268,
    CMD_WAITFORIO_DELAY = 53269,
    MarkHatch = 53270,
    /// <summary>
    /// CMD_POLYON_SYNC is listed last, yet its code 4197 is lower than every other nonzero code.
    /// </summary>
    CMD_POLYON_SYNC = 4197,
}
