/*
 * Ambient light stores nothing beyond the name and color that all lights share, so its binary form
 * and its copy consist only of the LightBase parts.
 */
using System.Windows.Media.Media3D;
using System.IO;
using ThreeDCore;

namespace ScanMaster.Data.Image3D.Lighting
{
    public sealed class AmbientLight : LightBase
    {
        public AmbientLight()
        {
        }

        public override LightType LightType => LightType.Ambient;

        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize(writer);
        }

        public override void Deserialize(BinaryReader reader)
        {
            CommonDeserialize(reader);
        }

        protected override void Copy(LightBase source)
        {
            base.Copy(source);
        }

        /// <summary>
        /// Copy is protected, so cloning goes through a new instance of this type, which copies
        /// from the current one.
        /// </summary>
        public override LightBase Clone()
        {
            AmbientLight newLight = new AmbientLight();
            newLight.Copy(this);
            return newLight;
        }   
    }

}
