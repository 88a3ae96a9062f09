/*
 * Reads a group marker, whose subversion header is all the record holds. The caller reads the
 * group's children afterwards as a nested entity list.
 */
using WinMarkProConverter.Variables;

namespace WinMarkProConverter
{
    class GroupEntity : BaseMarkEntity, ICommand
    {
        #region ICommand implement

        public int ArrayRows { get; set; }
        public int ArrayColumns { get; set; }
        public float ColumnSpacing { get; set; }
        public float RowSpacing { get; set; }
        public float ArrayAngle { get; set; }
        public bool MarkArray { get; set; }
        public bool ShowArray { get; set; }

        public MagicNumber CommandType => MagicNumber.GroupMagicNumber;

        /// <summary>
        /// Beyond validating the group magic number and subversion, nothing is consumed, whatever
        /// the subversion.
        /// </summary>
        public void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp)
        {
            // Read version
            int nSubVersion = ReadSubVersion(ar, MagicNumber.GroupMagicNumber);

            switch (nSubVersion)
            {
                default: break;
                case 1: return; // nothing to read
            }
        }
        #endregion

        #region Unused
        /// <summary>
        /// Group records carry no properties to keep, so every key is ignored.
        /// </summary>
        public void SaveProperties(string Prop, string strValue)
        {
        }
        #endregion



    }
}
