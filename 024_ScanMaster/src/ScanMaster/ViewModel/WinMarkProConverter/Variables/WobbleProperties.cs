/*
 * Holds wobble settings as two float properties, overlap percentage and thickness. Each is stored
 * exactly as assigned with no range check, and both start at 0.
 */
namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    public class WobbleProperties
    {
        public WobbleProperties() { }

        #region Variable Declaration

        float overlap_Percentage;
        float thickness;

        #endregion Variable Declaration

        public float Overlap_Percentage
        {
            get { return overlap_Percentage; }
            set { overlap_Percentage = value; }
        }

        public float Thickness
        {
            get { return thickness; }
            set { thickness = value; }
        }

    }
}
