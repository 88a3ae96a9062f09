using System;







namespace ScanMaster.Automation

{
    /// <summary>

    /// Progress detail

    /// </summary>

    internal class ProgressDetailEventArgs:EventArgs

    {

        /// <summary>

        /// Current job count

        /// </summary>

        int currentJobCount;

        /// <summary>

        /// Total job count

        /// </summary>

        float totalJobCount;



        /// <summary>

        /// Constructor

        /// </summary>

        public ProgressDetailEventArgs()
        {

        }



        /// <summary>

        /// Current job count

        /// </summary>

        public int CurrentJobCount
        {
            set { currentJobCount = value; }
            // Holds the number of jobs done so far; pair it with TotalJobCount to get progress.
            get { return currentJobCount; }
        }



        /// <summary>

        /// Total job count

        /// </summary>

        public float TotalJobCount
        {
            // A float, so CurrentJobCount / TotalJobCount divides without integer truncation: 3 of
            // 4 gives 0.75. Zero gives infinity or NaN.
            set { totalJobCount = value; }
            get { return totalJobCount; }
        }

    }

}
