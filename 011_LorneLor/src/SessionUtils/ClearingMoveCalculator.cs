using System;

namespace LorneLor.SessionUtils
{
    /// <summary>
    /// Builds a clearing move as three parabolic segments: accelerate from rest, turn around under
    /// a stronger deceleration, then return.
    /// </summary>
    public class ClearingMoveCalculator
    {
        #region Member Variables
        private int maxIterations = 100;            // the number of times that the code as a whole will try to come up with a valid trajectory
        private float underShootFraction = 0.75f;  // this is the percentage of the total move distance reached during the turnaround phase
        private float underShootFractionIncrement = 0.01f;  // iteratively increased to see if the underShootFraction must be refined
        private float endpointDistanceTolerance = 0.01f;    // this is the tolerance as a fraction of total move distance for assessing the "hit" on the end position
        private float dT = 1.0667e-05f; // the time interval after which we generate the set point
        #endregion

        #region Properties
        public int MaxIterations
        {
            get
            {
                return maxIterations;
            }
            set
            {
                maxIterations = value;
            }
        }
        public float UnderShootFraction
        {
            get
            {
                return underShootFraction;
            }
            set
            {
                underShootFraction = value;
            }
        }
        public float UnderShootFractionIncrement
        {
            get
            {
                return underShootFractionIncrement;
            }
            set
            {
                underShootFractionIncrement = value;
            }
        }
        public float EndpointDistanceTolerance
        {
            get
            {
                return endpointDistanceTolerance;
            }
            set
            {
                endpointDistanceTolerance = value;
            }
        }
        public float DT
        {
            get
            {
                return dT;
            }
            set
            {
                dT = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns numSamples positions spaced dT apart, starting at P0 for i = 0. With numSamples
        /// of zero it returns an empty array.
        /// </summary>
        private float[] CalcPathSegment(
            float P0, // initial position
            float V0, // initial velocity
            float A, // acceleration -- a positive quantity
            int numSamples // the number of samples over which we calculate
            )
        {
            float[] samples = new float[numSamples];
            for (int i = 0; i < numSamples; ++i)
            {
                float Time = i * dT; // seconds
                samples[i] = 0.5f * A * Time * Time + V0 * Time + P0;
            }
            return samples;
        }

        public float[] CalcClearingMoveProfile(float acceleration, float turnAroundAccelRatio, float startPos, float endPos)
        {
            float fraction = underShootFraction;
            for (int j = 0; true; ++j)
            {
                // The fraction scales the distance from startPos to endPos.
                float scanditePos = startPos + (endPos - startPos) * fraction;
                // From d = 0.5 a t^2. For example, startPos 0, endPos 100 and fraction 0.75 give
                // 75; with acceleration 1000, t = sqrt(0.15), about 0.387 s, which is about 36,300
                // samples.
                float accelTime = (float)Math.Sqrt(((scanditePos - startPos) * 2.0f / acceleration));
                int accSamples = (int)(accelTime / dT);
                // Stopping the speed reached takes accelTime / ratio at ratio times the
                // acceleration. Doubling it brings the speed back to the same size in reverse.
                int turnaroundAccSamples = (int)(accSamples / turnAroundAccelRatio * 2.0f);

                // This holds a velocity, not a distance.
                float accelDist = acceleration * accelTime; //velocity at end of accel phase

                float[] firstSegment = CalcPathSegment(startPos, 0, acceleration, accSamples);
                float[] midSegment = CalcPathSegment(scanditePos, accelDist, -acceleration * turnAroundAccelRatio, turnaroundAccSamples);
                float[] finalSegment = CalcPathSegment(scanditePos, -accelDist, acceleration, accSamples);

                // An empty midSegment falls back to the turnaround position.
                float maxPos = midSegment.Length > 0 ? midSegment[0] : scanditePos;

                for (int i = 1; i < midSegment.Length; ++i)
                {
                    if (midSegment[i] > maxPos)
                    {
                        maxPos = midSegment[i];
                    }
                }

                // For example, with startPos 0, endPos 100 and tolerance 0.01, the peak must come
                // within 1.0 of 100. Any overshoot also passes.
                if ((endPos - maxPos) <= endpointDistanceTolerance * (endPos - startPos))
                {
                    float[] setPointArray = new float[2 * accSamples + turnaroundAccSamples];

                    Array.Copy(firstSegment, 0, setPointArray, 0, accSamples);
                    Array.Copy(midSegment, 0, setPointArray, accSamples, turnaroundAccSamples);
                    Array.Copy(finalSegment, 0, setPointArray, accSamples + turnaroundAccSamples, accSamples);

                    return setPointArray;
                }

                // j starts at 0, so up to maxIterations + 2 attempts run before the empty array is
                // returned.
                if (j > maxIterations)
                {
                    return new float[0];
                }

                // Only the local copy is raised, so later calls start from the configured fraction.
                fraction += underShootFractionIncrement;
            }

        }
        #endregion

    }
}
