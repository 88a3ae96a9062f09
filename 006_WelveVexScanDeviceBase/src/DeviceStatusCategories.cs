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
    /// free bit, 0x20000.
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
    DeviceStatus = 0x8000,
    MotionStatus = 0x10000,
    System = 0x20000,
    Controller = 0x40000,
    ScannerProperties = 0x80000,
    CircuitSenses = 0x100000,
    SensesExceptCircuit = 0x200000,
    ScannerDiscreteIO = 0x400000,
    ScannerGeneralStatus = 0x800000,
    DistortionDataStatus = 0x1000000,
    DeviceFailureSenses = 0x2000000,
    PGTM = 0x4000000,
  }
}
