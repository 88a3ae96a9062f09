/*
 * Holds shared marking parameters and the list of linear barcode types. ICommonProperties declares
 * read/write laser process settings: speeds, power, modulation frequency, wobble, repeat count,
 * several delays, velocity compensation, radial error and break angle. LinearBarcodeWMType lists
 * the linear symbologies with implicit numbering.
 */
namespace WinMarkProConverter.Variables
{
    public interface ICommonProperties
    {
        float Marking_Speed
        {
            get;
            set;
        }
        float Jump_Speed
        {
            get;
            set;
        }
        float Power_Percentage
        {
            get;
            set;
        }
        float Modulation_Frequency
        {
            get;
            set;
        }
        WobbleProperties Wobble
        {
            get;
            set;
        }
        /// <summary>
        /// A float, not an integer, so fractional values are representable.
        /// </summary>
        float Repeat_Count
        {
            get;
            set;
        }
        float Mark_Delay
        {
            get;
            set;
        }
        float Jump_Delay
        {
            get;
            set;
        }
        float Poly_Delay
        {
            get;
            set;
        }
        float Laser_On_Delay
        {
            get;
            set;
        }
        VelocityCompensationProperties Velocity_Compensation
        {
            get;
            set;
        }
        float Max_Radial_Error
        {
            get;
            set;
        }
        float Break_Angle
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The values are implicit and follow declaration order: UPCA is 0, Code128 is 7,
    /// PortableDataFile417 is 15 and RSS14StacekdComposite is 22. Inserting or reordering members
    /// shifts every later number.
    /// </summary>
    public enum LinearBarcodeWMType
    {
        UPCA,
        UPCE,
        EAN13,
        EAN8,
        Code39,
        ExtendedCode39,
        Code2Of5Interleaved,
        Code128,
        Codabar,
        PostNet_5_9_11,
        MSI,
        Code93,
        Code93FullASCII,
        UCC128,
        HIBC39,
        PortableDataFile417,
        UPCE_6_0,
        UPCE_6_1,
        Code128A,
        Code128B,
        Code128C,
        MicroPDF,
        RSS14StacekdComposite	
    }
}
