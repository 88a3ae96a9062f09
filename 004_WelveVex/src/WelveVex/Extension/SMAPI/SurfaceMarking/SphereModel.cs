/*
 * Describes a sphere as a 3D model for JSON exchange: its center is read from and written to the
 * inherited origin point as a three-element array, and its radius is stored as given.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Newtonsoft.Json;

#pragma warning disable 1591

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    public class SphereModel : Model3D
    {
        private float _radius;
        public SphereModel()
        {
            OriginPoint = new Point3D();
            DirectionOfCenterAxis = new ModelAxisVector();
            // A new sphere starts at the default origin with radius 1.
            Radius = 1f;
        }

        public override ModelType ModelType
        {
            get { return ModelType.Sphere; }
        }

        [JsonProperty(PropertyName = "center")]
        private float[] CenterPoint
        {
            get
            {
                float[] ret = new float[3];
                // A null origin serialises as three zeros.
                if (null != this.OriginPoint)
                {
                    ret[0] = this.OriginPoint.X;
                    ret[1] = this.OriginPoint.Y;
                    ret[2] = this.OriginPoint.Z;
                }
                return ret;
            }
            set
            {
                float[] array = value;
                
                // Arrays with fewer than three values, or a null origin, leave the origin
                // unchanged.
                if ((array.Length > 2) && (null != this.OriginPoint))
                {
                    this.OriginPoint = new Point3D(array[0], array[1], array[2]);
                }
            }
        }


        [JsonProperty(PropertyName = "radius")]
        public float Radius
        {
            // The stored value is not returned directly; it is passed with CurrentStateMatrix to
            // A.MatrixTransform.TransformLength.
            get { return global::A.MatrixTransform.TransformLength(this._radius, this.CurrentStateMatrix); }
            set { this._radius = value; }
        }
    }
}
