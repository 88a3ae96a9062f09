/*
 * Wraps an ArcEntity as a circular arc. The getters pass the entity's centre, radius, start angle,
 * sweep angle and laser settings through for JSON output, using the names given by JsonProperty.
 * AddShapeFromExtentionDLL converts the same values into a scan-device ArcShape. It scales lengths
 * by 25.4 (inches to millimetres) and turns angles from degrees into radians.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using WinMarkProConverter.Variables;

namespace WinMarkProConverter.Shapes
{
    class ArcWM : IShape
    {
        ArcEntity arcE=null;
        public ArcWM(ArcEntity aE)
        {
            arcE = aE;

        }
        public string Shape
        {
            get { return "IxtadorArc"; }
        }
        [JsonProperty("Point")]
        public List<float> Center
        {
            get { return arcE.Center; }
        }
        public float Radius
        {
            get { return arcE.Radius; }
        }
        [JsonProperty("StartAngle")]
        public float Start_Angle { 
            get { return arcE.Start_Angle; } 
        }

        [JsonProperty("SweepAngle")]
        public float Sweep_Angle
        {
            get { return arcE.Sweep_Angle; }
        }
        public LaserProperties Laser_Properties
        {
            get { return arcE.Laser_Properties; }
        }

        /// <summary>
        /// Center must hold at least three entries (X, Y, Z), or the indexing throws. Example:
        /// centre (1, 2, 0) with radius 0.5 gives centre point (25.4, 50.8, 0) and radius 12.7.
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            float ifChangeValue = (float)25.4;
            float cP_X =(float) Center[0] * ifChangeValue;
            float cP_Y =(float) Center[1] * ifChangeValue;
            float cP_Z =(float) Center[2] * ifChangeValue;
            ArcShape iS = new ArcShape();
            iS.CenterPoint = new WelveVex.ScanDevice.Base.Point3D(cP_X, cP_Y, cP_Z);
            iS.Radius = (float)this.Radius * ifChangeValue ;
            float startAngle = this.Start_Angle ;
            // Converts degrees to radians, so a start angle of 90 becomes about 1.5708; the sweep
            // angle is converted the same way below.
            iS.StartAngle = startAngle * (float)Math.PI / 180;
            float sweepAngle = this.Sweep_Angle ;
            iS.SweepAngle = sweepAngle * (float)Math.PI / 180;
            iShapeBase.Add(iS);
        }
    }
}
