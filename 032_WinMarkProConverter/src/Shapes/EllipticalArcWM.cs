/*
 * Turns an ArcEntity into an open elliptical arc. The getters expose centre, axis lengths, axis
 * angle, start and sweep for JSON output. AddShapeFromExtentionDLL builds an EllipticalArcShape,
 * scaling lengths by 25.4 and converting angles to radians. It keeps the entity's own sweep, then
 * adds the pieces that ScanShapeUtil.ExplodeShape splits the arc into.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice;
using WelveVex.Extension.SMAPI.Util;
using WelveVex.ScanDevice.Base;

namespace WinMarkProConverter.Shapes
{
    class EllipticalArcWM : IShape
    {
        ArcEntity arcE=null;
        public EllipticalArcWM(ArcEntity aE)
        {
            arcE = aE;
        }
        public string Shape
        {
            get { return "IxtadorEllipticalArc"; }
        }
        [JsonProperty("Point")]
        public List<float> Center
        {
            get { return arcE.Center; }
        }
        [JsonProperty("MajorLength")]
        public float Major_Length
        {
            get { return arcE.Major_Length; }
        }
        [JsonProperty("MinorLength")]
        public float Minor_Length
        {
            get { return arcE.Minor_Length; }
        }
        [JsonProperty("AxisAngle")]
        public float Major_Axis_Angle
        {
            get { return arcE.Major_Axis_Angle; }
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
        /// Example: centre (1, 0, 0), major 2, minor 1, axis angle 0, start 0 and sweep 180 give
        /// centre (25.4, 0, 0), major length 50.8, ratio 0.5, start 0 and sweep about 3.1416.
        /// Center must hold three values.
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            float ifChangeValue = (float)25.4;
            float C_X = (float)this.Center[0] * ifChangeValue;
            float C_Y = (float)this.Center[1] * ifChangeValue;
            float C_Z = (float)this.Center[2] * ifChangeValue;
            float major_Length = (float)this.Major_Length * ifChangeValue ;
            float major_Axis_Angle = arcE.Major_Axis_Angle * (float)Math.PI / 180;
            // Both lengths are unscaled here, so the ratio does not depend on the 25.4 factor. A
            // zero major length yields infinity or NaN.
            float ratio_Minor_Major = (float)((float)this.Minor_Length / this.Major_Length);
            float startAngle = (float)(arcE.Start_Angle * Math.PI / 180);
            float sweepAngle = (float)(arcE.Sweep_Angle * Math.PI / 180);
            EllipticalArcShape iS0 = new EllipticalArcShape();

            iS0.CenterPoint.X =(float) C_X;
            iS0.CenterPoint.Y = (float)C_Y;
            iS0.CenterPoint.Z = (float)C_Z;
            iS0.MajorLength = (float)major_Length;
            iS0.MajorAxisAngle =(float) major_Axis_Angle;
            iS0.RatioMinorMajor = (float)ratio_Minor_Major;
            iS0.StartAngle = (float)startAngle;
            iS0.SweepAngle = (float)sweepAngle;
            // Only the shapes returned for the value 0.010 reach the caller's collection; the
            // EllipticalArcShape built above is not added itself.
            ICollection<ScanShape> iSecond = ScanShapeUtil.ExplodeShape(iS0, 0.010f);

            foreach (ScanShape iSInner in iSecond)
            {
                iShapeBase.Add(iSInner);
            }
  
        }
    }
}
