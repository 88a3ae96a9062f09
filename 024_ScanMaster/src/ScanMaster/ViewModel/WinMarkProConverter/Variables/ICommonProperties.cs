namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    /// <summary>
    /// Laser and motion parameters shared by imported entities.
    /// </summary>
    public interface ICommonProperties
    {
        float Marking_Speed { get; set; }
        float Jump_Speed { get; set; }
        float Power_Percentage { get; set; }
        float Modulation_Frequency { get; set; }
        WobbleProperties Wobble { get; set; }
        /// <summary>
        /// Repeat_Count is declared as a float rather than an integer, so an integer value needs
        /// converting before it is assigned.
        /// </summary>
        float Repeat_Count { get; set; }
        float Mark_Delay { get; set; }
        float Jump_Delay { get; set; }
        float Poly_Delay { get; set; }
        float Laser_On_Delay { get; set; }
        VelocityCompensationProperties Velocity_Compensation { get; set; }
        float Max_Radial_Error { get; set; }
        float Break_Angle { get; set; } 
    }
}
