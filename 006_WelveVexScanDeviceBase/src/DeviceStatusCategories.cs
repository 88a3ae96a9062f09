using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies all device status categories.
    /// </summary>
    [Flags]
    [System.Runtime.InteropServices.ComVisible(true)]
    [SmapiCppIncluded]
  public enum DeviceStatusCategories
  {
    /// <summary>
    /// None is 0, so a HasFlag(None) test is always true; test a mask against zero instead.
    /// </summary>
    None = 0,
    /// <summary>
    /// Each member is a single bit, so categories can be OR-combined. A new member needs the next
    /// free bit, 0x8000.
    /// </summary>
    ConnectionStatus = 1,
    ScanningStatus = 2,
    Temperature = 4,
    ShutterStatus = 8,
    Interlocks = 0x10,
    DeviceSpecific = 0x20,
    DigitalInputStatus = 0x40,
    DigitalOutputStatus = 0x80,
    AnalogInputStatus = 0x100,
    AnalogOutputStatus = 0x200,
    LaserPositionStatus = 0x400,
    XY2GalvoStatus = 0x800,
    GSBGalvoStatus = 0x1000,
    MOTF0Position = 0x2000,
    MOTF1Position = 0x4000,
    /// <summary>
    /// The names below group the categories above by what they report: the device's connection
    /// and scanning state, its scan heads, sensors, IO and encoders.
    /// </summary>
    DeviceStatus = ConnectionStatus | ScanningStatus,
    MotionStatus = MOTF0Position | MOTF1Position,
    System = ConnectionStatus | ScanningStatus,
    Controller = ConnectionStatus | ScanningStatus,
    ScannerProperties = XY2GalvoStatus | GSBGalvoStatus,
    CircuitSenses = Temperature | AnalogInputStatus,
    SensesExceptCircuit = ShutterStatus | AnalogInputStatus,
    ScannerDiscreteIO = DigitalInputStatus | DigitalOutputStatus,
    ScannerGeneralStatus = LaserPositionStatus | XY2GalvoStatus | GSBGalvoStatus,
    DistortionDataStatus = DeviceSpecific,
    DeviceFailureSenses = Interlocks,
    PGTM = DeviceSpecific,
  }
}
