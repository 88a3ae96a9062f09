using A;
using System;

namespace ScanMaster {
    public static class GlobalHelper {
        public static int JobIteration {
            get {
                return jobIteration;
            }

            set {
                jobIteration = value;
            }
        }

        /// <summary>
        /// Shared by the whole process; the starting value comes from ConstantTable.
        /// </summary>
        private static System.Int32 jobIteration = ConstantTable.Get(92); } }
