/*
 * Describes a cylinder-shaped surface-marking model with a base point, an axis vector, a radius
 * and a height, serialized by Newtonsoft.Json. It follows the cone model's pattern: lengths sit in
 * fields in a stored unit and pass through LengthUnitConverter with GetUnit() on each access, and
 * the base point is exchanged as a three-float array.
 */
using WelveVex.ScanDevice.Base;
using Newtonsoft.Json;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    public class CylinderModel : Model3D
    {
        /// <summary>
        /// Exposed as BaseRadius and serialized under "base_radius"; the constructor's default of
        /// 12 is in the stored unit.
        /// </summary>
        private float mRadius;
        private float mHeight;

        public CylinderModel()
        {
            BasePoint = new Point3D();
            mRadius = 12;
            mHeight = 25;
            ModelAxisVector = new ModelAxisVector();
        }

        [SmapiCppIgnored]
        public override ModelType ModelType 
        {
            get { return ModelType.Cylinder; }
        }

        [JsonProperty(PropertyName = "base_point")]
        private float[] BasePointArray
        {
            get
            {
                // Stays [0, 0, 0] when BasePoint is null.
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

                // Fewer than three elements leaves the point unchanged; elements past the third
                // are ignored.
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
        /// Set and read back in the current unit through LengthUnitConverter; JSON output
        /// therefore carries converted lengths.
        /// </summary>
        [JsonProperty(PropertyName = "base_radius")]
        [SmapiCppIncluded]
        public float BaseRadius
        {
            set { mRadius = value / LengthUnitConverter.ToTarget(1f, GetUnit()); }
            get { return LengthUnitConverter.ToTarget(mRadius, GetUnit()); }
        }
        [SmapiCppIncluded]
        [JsonProperty(PropertyName = "height")]
        public float Height
        {
            set { mHeight = value / LengthUnitConverter.ToTarget(1f, GetUnit()); }
            get { return LengthUnitConverter.ToTarget(mHeight, GetUnit()); }
        }

    }
}
