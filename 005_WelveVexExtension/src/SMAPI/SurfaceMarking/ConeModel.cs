/*
 * Describes a cone-shaped surface-marking model: a base point, an axis vector and three lengths
 * (base radius, top radius, height) that Newtonsoft.Json reads and writes under snake_case names.
 * The lengths are kept in private fields in a stored unit. Each get and set converts them through
 * LengthUnitConverter with GetUnit(), so the unit in force at call time decides what callers and
 * JSON see. The base point travels through JSON as a three-float array via a private property.
 */
using WelveVex.ScanDevice.Base;
using Newtonsoft.Json;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    public class ConeModel : Model3D
    {
        private float mBaseRadius;
        private float mTopRadius;
        private float mHeight;

        public ConeModel()
        {
            BasePoint = new Point3D();
            // These defaults are written to the fields directly, so they are in the stored unit
            // and come back from the getters converted by GetUnit().
            mBaseRadius = 12;
            mTopRadius = 5;
            mHeight = 25;
            ModelAxisVector = new ModelAxisVector();
        }

        [SmapiCppIgnored]
        public override ModelType ModelType 
        {
            get { return ModelType.Cone; } 
        }
        [JsonProperty(PropertyName = "base_point")]
        private float[] BasePointArray
        {
            get
            {
                // A null BasePoint serializes as [0, 0, 0].
                float[] arr = new float[3];

                if (BasePoint != null)
                {
                    arr[0] = BasePoint.X;
                    arr[1] = BasePoint.Y;
                    arr[2] = BasePoint.Z;
                }

                return arr;
            }
            set
            {
                float[] arr = value;

                // Arrays with fewer than three elements are ignored and elements past the third
                // are dropped; the point is replaced only when BasePoint already exists, which the
                // constructor ensures.
                if (arr.Length > 2)
                {
                    if (BasePoint != null)
                    {
                        BasePoint = new Point3D(arr[0], arr[1], arr[2]);
                    }
                }
            }
        }
        
        /// <summary>
        /// Setters take values in the unit from GetUnit() and store them in the stored unit;
        /// getters convert with GetUnit(), so a value read back matches the one set.
        /// </summary>
        [JsonProperty(PropertyName = "base_radius")]
        [SmapiCppIncluded]
        public float BaseRadius
        {
            // For example, if ToTarget(1f, GetUnit()) returns 2, setting 10 stores 5 in the field.
            set { mBaseRadius = value / LengthUnitConverter.ToTarget(1f, GetUnit()); }
            get { return LengthUnitConverter.ToTarget(mBaseRadius, GetUnit()); }
        }
        [JsonProperty(PropertyName = "top_radius")]
        [SmapiCppIncluded]
        public float TopRadius
        {
            set { mTopRadius = value / LengthUnitConverter.ToTarget(1f, GetUnit()); }
            get { return LengthUnitConverter.ToTarget(mTopRadius, GetUnit()); }
        }
        [JsonProperty(PropertyName = "height")]
        [SmapiCppIncluded]
        public float Height
        {
            set { mHeight = value / LengthUnitConverter.ToTarget(1f, GetUnit()); }
            get { return LengthUnitConverter.ToTarget(mHeight, GetUnit()); }
        }
    }
}
