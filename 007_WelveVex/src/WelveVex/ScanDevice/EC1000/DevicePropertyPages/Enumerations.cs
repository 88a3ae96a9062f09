/*
 * Small integer enumerations for device property page settings, covering acknowledge events and
 * types, circle, point, spiral and vector modes, an L2 port choice and a spiral direction.
 */
namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages;

internal enum AcknowledgeEvent
{
    WAIT_A = 0,
    WAIT_B = 1,
    LAST_DATA = 2,
    /// <summary>
    /// SOFTWARE is 4, so the value 3 is unused and the values are not contiguous.
    /// </summary>
    SOFTWARE = 4,
}

internal enum AcknowledgeType
{
    NO_ACK = 0,
    FIRST_ELEMENT_ONLY = 1,
    IRST_PULSE_EACH_TABLE = 2,
    ALL_PULSES = 3,
}

internal enum CircleMode
{
    STRUCTURED = 0,
    NOT_SUPPORTED = 1,
}

internal enum L2Port
{
    L2PortA = 0,
    L2PortB = 1,
    L2PortC = 2,
    L2PortUndefined = 3,
}

internal enum PointMode
{
    STRUCTURED = 0,
    UNSTRUCTURED = 1,
}

internal enum SpiralDirection
{
    COUNTER_CLOCKWISE = 1,
    /// <summary>
    /// The two directions are +1 and -1, so the underlying value carries the sign of the turn.
    /// </summary>
    CLOCKWISE = -1,
}

internal enum SpiralMode
{
    STRUCTURED = 0,
    NOT_SUPPORTED = 1,
}

internal enum VectorMode
{
    STRUCTURED = 0,
    NOT_SUPPORTED = 1,
}
