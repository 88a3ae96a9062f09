/*
 * Records one image line of a control file: the index and file name that ParseMemImage in
 * WinMarkProTeldenoReader parsed from it. Entries sit in TeldenoFileData.FileMapDataList in file
 * order. The constructor assigns through the properties, which store values unchanged and pass any
 * exception to QPK in namespace A before rethrowing.
 */
using A;
using System;

namespace ScanMaster.ViewModel.WinMarkProConverter
{
    public class TeldenoFileMapData
    {
        private int     index;
        /// <summary>
        /// Holds the name exactly as listed, which may be relative or start with .\, not a resolved
        /// path. The reader only creates entries whose index is above 0.
        /// </summary>
        private string  mkhFilePath;

        public TeldenoFileMapData(int index, string mkhFilePath)
        {
            Index       = index;
            MkhFilePath = mkhFilePath;
        }

        public int Index
        {
            get
            {
                try
                {
                    return this.index;
                }
                catch (Exception En_e) { global::A.QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    this.index = value;
                }
                catch (Exception En_e) { global::A.QPK.D (En_e, this, value);  throw; }
            }
        }

        public string MkhFilePath
        {
            get
            {
                try
                {
                    return this.mkhFilePath;
                }
                catch (Exception En_e) { global::A.QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    this.mkhFilePath = value;
                }
                catch (Exception En_e) { global::A.QPK.D (En_e, this, value);  throw; }
            }
        }
    }
}
