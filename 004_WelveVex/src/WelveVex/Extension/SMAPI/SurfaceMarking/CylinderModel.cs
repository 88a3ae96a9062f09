/*
 * Describes a cylinder for Newtonsoft.Json serialization as a base point, an axis direction, a
 * radius and a height. Radius and height are stored raw and returned through TransformLength with
 * the matrix from XLH.A(this), so a getter gives back the set value only when that matrix keeps
 * x-axis lengths.
 */
using WelveVex.ScanDevice.Base;
using Newtonsoft.Json;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    public class CylinderModel : Model3D
    {
        private float _radiusInMM;
        private float _heightInMM;
        public CylinderModel()
        {
            // BasePoint is created here because the base_point setter skips a null BasePoint.
            BasePoint = new Point3D();
            _radiusInMM = global::A.JNE.dtf(18596);
            _heightInMM = global::A.JNE.dtf(18600);
            DirectionOfCenterAxis = new ModelAxisVector();
        }
        public override ModelType ModelType => ModelType.Cylinder;

        //implement serializer
        [JsonProperty(PropertyName ="base_point")]
        private float[] BasePointJson
        {
            // Json.NET picks up this private property through its JsonProperty attribute and
            // writes the base point as three floats, or as zeros when BasePoint is null.
            get
            {
                var array = new float[3];
                if (BasePoint != null)
                {
                    array[0] = BasePoint.X;
                    array[1] = BasePoint.Y;
                    array[2] = BasePoint.Z;
                }
                return array;
            }
            // Arrays shorter than three leave BasePoint unchanged; longer ones contribute only
            // their first three items to a new Point3D.
            set
            {
                var basePointJson = value;
                if (basePointJson.Length >= 3 && BasePoint != null)
                {
                    BasePoint = new Point3D(basePointJson[0], basePointJson[1], basePointJson[2]);
                }
            }
        }
        /// <summary>
        /// The radius is serialized under the same key name as the cone's base radius, and in its
        /// transformed form.
        /// </summary>
        [JsonProperty(PropertyName = "base_radius")]
        public float BaseRadius
        {
            get => global::A.MatrixTransform.TransformLength(_radiusInMM, global::A.XLH.A(this));
            set => _radiusInMM = value;
        }
        [JsonProperty(PropertyName = "height")]
        public float Height
        {
            get => global::A.MatrixTransform.TransformLength(_heightInMM, global::A.XLH.A(this));
            set => _heightInMM = value;
        }
    }
}
