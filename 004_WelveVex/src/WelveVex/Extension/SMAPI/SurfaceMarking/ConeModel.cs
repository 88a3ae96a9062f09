/*
 * Describes a cone for Newtonsoft.Json serialization as a base point, an axis direction, two radii
 * and a height. The dimensions are stored as given in private fields and reported through
 * MatrixTransform.TransformLength with the matrix from XLH.A(this). Setters store the raw number
 * but getters return the transformed one, so reading back a set value returns it unchanged only
 * when that matrix keeps lengths along the x axis.
 */
using WelveVex.ScanDevice.Base;
using Newtonsoft.Json;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    public class ConeModel : Model3D
    {
        private float _baseRadiusInMM;
        private float _topRadiusInMM;
        private float _heightInMM;
        public ConeModel()
        {
            // BasePoint is created here because the base_point setter skips a null BasePoint.
            BasePoint = new Point3D();
            _baseRadiusInMM = global::A.JNE.dtf(18544);
            _topRadiusInMM = global::A.JNE.dtf(18548);
            _heightInMM = global::A.JNE.dtf(18552);
            DirectionOfCenterAxis = new ModelAxisVector();
        }
        public override ModelType ModelType => ModelType.Cone;

        //implement serializer
        [JsonProperty(PropertyName = "base_point")]
        private float[] BasePointJson
        {
            // Json.NET picks up this private property through its JsonProperty attribute and
            // writes the base point as a three-item array, or as zeros when BasePoint is null.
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
            // Uses the first three items of an array of at least three and ignores the rest,
            // replacing BasePoint with a new Point3D; shorter arrays leave it unchanged.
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
        /// Serialization reads through the getter, so the JSON holds transformed lengths.
        /// </summary>
        [JsonProperty(PropertyName = "base_radius")]
        public float BaseRadius
        {
            get => global::A.MatrixTransform.TransformLength(_baseRadiusInMM, global::A.XLH.A(this));
            set => _baseRadiusInMM = value;
        }
        [JsonProperty(PropertyName = "top_radius")]
        public float TopRadius
        {
            get => global::A.MatrixTransform.TransformLength(_topRadiusInMM, global::A.XLH.A(this));
            set => _topRadiusInMM = value;
        }
        [JsonProperty(PropertyName = "height")]
        public float Height
        {
            get => global::A.MatrixTransform.TransformLength(_heightInMM, global::A.XLH.A(this));
            set => _heightInMM = value;
        }
    }
}
