namespace ScanMaster.Data.Laser
{
    /// <summary>
    /// The settings of one laser type, by which the designer knows the lasers it can drive. The
    /// application service hands them out by laser type name; the editors of drill and laser
    /// configurations are loaded with them.
    /// </summary>
    public class LaserSettings
    {
    }
}
