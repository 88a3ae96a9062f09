/*
 * Holds velocity compensation settings as three independent read-write properties: a mode string,
 * a float limit and an integer aggressiveness. Nothing is validated or defaulted, so after
 * construction they are null, 0 and 0.
 */
namespace ScanMaster.ViewModel.WinMarkProConverter.Variables
{
    public class VelocityCompensationProperties
    {
        public VelocityCompensationProperties() { }

        #region Variable Declaration

        string mode;
        float limit;
        int aggressiveness;

        #endregion Variable Declaration

        public string Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public float Limit
        {
            get { return limit; }
            set { limit = value; }
        }

        public int Aggressiveness
        {
            get { return aggressiveness; }
            set { aggressiveness = value; }
        }

    }
}
