/*
 * Holds a speed as an integer pair, bits per step and a time step in microseconds, plus the
 * relative error against the requested speed in percent. CalculateOptimizedIntegerValuesForSpeed
 * builds one by brute-force search: it walks time steps upward from 10 µs and, within each, bit
 * counts downward from 200, stopping at the first time step that yields a ratio within 20 % of the
 * target.
 */
using System;
namespace WelveVex.ScanDevice.LightningII
{
    public class SpeedKeyValue
    {
        float bitsPerStep;
        float timeStepInMicrosecond;
        float speedErrorPct;

        public float BitsPerStep
        {
            get { return bitsPerStep; }
            set { bitsPerStep = value; }
        }
        public float TimeStepInMicrosecond
        {
            get { return timeStepInMicrosecond; }
            set { timeStepInMicrosecond = value; }
        }
        public float SpeedErrorPct
        {
            get { return speedErrorPct; }
            set { speedErrorPct = value; }
        }

        /// <summary>
        /// Defaults are 10 bits per 1 µs step with the error at 100 %.
        /// </summary>
        public SpeedKeyValue()
        {
            bitsPerStep = 10.0f;
            timeStepInMicrosecond = 1.0f;
            speedErrorPct = 100.0f;
        }

        /// <summary>
        /// This routines tries to find the optimal integer numbers that allow apporximated integer jump speed ...
        /// </summary>
        public static SpeedKeyValue CalculateOptimizedIntegerValuesForSpeed(float targetSpeedInBitsPerMicrosecond)
        {
            SpeedKeyValue res = new SpeedKeyValue();
            UInt16 intTimeStepUs = 10;
            UInt16 intBitsPerStep = 1;
            UInt16 intTemp = 1;
            float minSpeedError = 100.0f;
            float tempSpeedError = 0.0f;

            bool tolerated = false;
            bool firstRun = true;

            // The first time step holding any pair within ±20 % ends the search, so a shorter time
            // step wins over a lower error at a longer one.
            for (intTimeStepUs = 10; intTimeStepUs < 500; intTimeStepUs++)
            {
                // Bit counts run from 200 down to 2; since a replacement needs a strictly smaller
                // absolute error, ties keep the larger count.
                for (intTemp = 200; intTemp > 1; intTemp--)
                {
                    // Relative error, positive above the target. Example: target 2.5 bits/µs at 10
                    // µs: 200 gives (20 - 2.5) / 2.5 = 7, outside the band, so bitsPerStep stays
                    // 1; 25 then gives 0 and is kept, yielding 25 bits per 10 µs at 0 %.
                    tempSpeedError = ((intTemp / (float)intTimeStepUs ) - targetSpeedInBitsPerMicrosecond) / targetSpeedInBitsPerMicrosecond;

                    if (firstRun == true)
                    {
                        firstRun = false;
                        minSpeedError = tempSpeedError;
                        // 200 bits per 10 µs (20 bits/µs) is the best so far when it lies below the
                        // target or within 20 % above it.
                        if (minSpeedError <= 0.2f)
                        {
                            intBitsPerStep = intTemp;
                        }
                        // If even 200 bits per 10 µs falls below the target, the search stops at
                        // once and returns 200 bits per 10 µs with that negative error.
                        if (minSpeedError < 0.0f)
                        {
                            tolerated = true;
                            break;
                        }
                    }
                    if (Math.Abs(tempSpeedError) <= 0.2f)
                    {
                        tolerated = true;
                        if (Math.Abs(tempSpeedError) < Math.Abs(minSpeedError))
                        {
                            minSpeedError = tempSpeedError;
                            intBitsPerStep = intTemp;
                        }

                    }
                }

                if (tolerated == true)
                    break;

            }

            // If no pair was tolerated, the outer loop ran out and this time step is 500, with the
            // error left from the first 200-per-10 pair.
            res.TimeStepInMicrosecond = intTimeStepUs;
            res.BitsPerStep = intBitsPerStep;
            // Scales the fraction to percent, for example -0.04 becomes -4.
            res.SpeedErrorPct = minSpeedError * 100.0f;
            minSpeedError = res.SpeedErrorPct;
            return res;
        }

    }

}
