/*
 * Converts between power settings and the logical bit values of this configuration, and chooses
 * the next numbered laser file name. CalcLogicalPower and CalcDevicePower are inverse linear
 * mappings over the shared WattsFlag, MaxWatts, MinBits and MaxBits values. Both map in reverse
 * when MinBits is above MaxBits.
 */
using System;
using System.IO;

namespace LorneLor.CommonLib.Protocol
{
    public partial class LaserConfigData
    {
        /// <summary>
        /// Dependant on the units being watts or percent
        /// Calculates the logical or workstation value of the power
        /// </summary>
        /// <param name="pfDevicePower"></param>
        public float CalcLogicalPower(float pfDevicePower)
        {
            // Maps the input onto MinBits..MaxBits, as a fraction of MaxWatts in watts mode or as
            // a percent otherwise. With MaxWatts 50, MinBits 0 and MaxBits 255, an input of 25
            // gives a scale of 0.5 and a result of 127.5. With MinBits 255 and MaxBits 0, 50
            // percent gives 255 - 0.5 * 255 = 127.5.
            float fLogicalPower;
            if (WattsFlag) //Watts
            {
                // This is float division, so a MaxWatts of zero gives an infinite scale instead of
                // throwing.
                float fScale = (float)(pfDevicePower / MaxWatts);
                if (MaxBits > MinBits)
                    fLogicalPower = (float)((fScale * (MaxBits - MinBits)) + MinBits);
                else
                    fLogicalPower = (MinBits - (fScale * (MinBits - MaxBits)));
            }
            else
            {
                if (MaxBits > MinBits)
                    fLogicalPower = (float)((pfDevicePower * 0.01 * (MaxBits - MinBits)) + MinBits);
                else
                    fLogicalPower = (float)(MinBits - (pfDevicePower * 0.01 * (MinBits - MaxBits)));
            }

            // The clamp is to 0..255 whatever MinBits and MaxBits are, so an input above full
            // power can still land beyond MaxBits.
            fLogicalPower = Math.Min(fLogicalPower, 255.0f);
            fLogicalPower = Math.Max(fLogicalPower, 0.0f);
            return (fLogicalPower);
        }

        /// <summary>
        /// Calculates the device power from the in parameter
        /// </summary>
        /// <param name="pfDevicePower"></param>
        public float CalcDevicePower(float pfDevicePower)
        {
            // Treats the input as a bit value and maps it back to watts or percent. A value
            // outside the bit range is first replaced by MinBits, which gives zero power. With
            // MinBits 0, MaxBits 255 and MaxWatts 50, 127.5 gives 25 W, and 300 gives 0 W.
            float fPower;
            if (WattsFlag)
            {
                if (MaxBits > MinBits)
                {
                    if ((pfDevicePower > MaxBits) || (pfDevicePower < MinBits))
                        pfDevicePower = MinBits;
                    fPower = ((pfDevicePower - MinBits) / (MaxBits - MinBits)) * MaxWatts;
                }
                else
                {
                    if ((pfDevicePower < MaxBits) || (pfDevicePower > MinBits))
                        pfDevicePower = MinBits;
                    fPower = ((MinBits - pfDevicePower) / (MinBits - MaxBits)) * MaxWatts;
                }
            }
            else
            {
                if (MaxBits > MinBits)
                {
                    if ((pfDevicePower > MaxBits) || (pfDevicePower < MinBits))
                        pfDevicePower = MinBits;
                    fPower = ((pfDevicePower - MinBits) * 100) / (MaxBits - MinBits);
                }
                else
                {
                    if ((pfDevicePower < MaxBits) || (pfDevicePower > MinBits))
                        pfDevicePower = MinBits;
                    fPower = ((MinBits - pfDevicePower) * 100) / (MinBits - MaxBits);
                }
            }

            //Clamp to 100
            if (!WattsFlag)
                fPower = Math.Min(fPower, 100.0f);

            // Only percent results are capped at 100; watts results are only floored at zero.
            fPower = Math.Max(fPower, 0.0f);
            return (fPower);
        }

        /// <summary>
        /// Returns the next laser file in the directory specified.
        /// </summary>
        /// <param name="pstrPath">path to the laser configuration files</param>
        /// <returns>Next filename.</returns>
        public static string NextLaserFile(string pstrPath)
        {
            // Takes the number after "laser" in each matching name and returns the highest plus
            // one, padded to two digits. For example, laser03.cfg and laser10.cfg give
            // laser11.cfg. The result is a bare file name, not a path.
            string[] filenames = Directory.GetFiles(pstrPath, "laser*.cfg");

            //First Laser
            if (filenames.Length == 0)
                return ("laser00.cfg");

            //Iterate through files looking for last laser
            int iLastLaser = 0;
            foreach (string filename in filenames)
            {
                // A suffix that is not an integer makes Convert.ToInt32 throw, and that file is
                // skipped. A folder holding only such files therefore yields laser01.cfg.
                try
                {
                    iLastLaser =
                        Math.Max(Convert.ToInt32(
                                     Path.GetFileNameWithoutExtension(filename).Substring("laser".Length)),
                                 iLastLaser);
                }
                catch (Exception)
                {
                }
            }
            iLastLaser++;
            return (string.Format(iLastLaser < 10 ? "laser0{0}.cfg" : "laser{0}.cfg",
                                  iLastLaser));
        }
    }
}
