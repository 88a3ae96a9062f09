/*
 * Turns an ArcEntity into a closed ellipse. The getters expose centre, axis lengths, axis angle,
 * direction and laser settings for JSON output. AddShapeFromExtentionDLL builds one
 * EllipticalArcShape with lengths scaled by 25.4 and angles in radians. It then adds the shapes
 * that ScanShapeUtil.ExplodeShape splits that ellipse into, not the ellipse itself.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using WinMarkProConverter.Variables;
using WelveVex.Extension.SMAPI.Util;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WinMarkProConverter.Shapes
{
    class EllipseWM : IShape
    {
        ArcEntity arcE = null;
        public EllipseWM() { }
        public EllipseWM(ArcEntity aE)
        {
            arcE = aE;
        }
        public string Shape
        {
            get { return "IxtadorEllipse"; }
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
        [JsonProperty("Clockwise")]
        public bool Is_Clockwise
        {
            get { return arcE.Is_Clockwise; }
        }

        public LaserProperties Laser_Properties
        {
            get { return arcE.Laser_Properties; }
        }
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
                float ifChangeValue = (float)25.4;
                float C_X = (float)this.Center[0] * ifChangeValue;
                float C_Y = (float)this.Center[1] * ifChangeValue;
                float C_Z = (float)this.Center[2] * ifChangeValue;
                float major_Length = (float)this.Major_Length * ifChangeValue ;
                float major_Axis_Angle = arcE.Major_Axis_Angle * (float)Math.PI / 180;
                // The minor axis is passed as a ratio of unscaled lengths, so the 25.4 factor
                // cancels: minor 0.5 over major 2 gives 0.25. A zero major length gives infinity
                // or NaN from float division, not an exception.
                float ratio_Minor_Major = (float)((float)this.Minor_Length / this.Major_Length);
                float start_Angle = (float)(arcE.Start_Angle * Math.PI / 180);
                float sweep_Angle = (float)(arcE.Sweep_Angle * Math.PI / 180);
                // Overwrites the sweep computed above with a full turn (2π), so the outline is
                // always closed whatever the entity's sweep. The start angle still sets where the
                // outline begins.
                sweep_Angle =(float) (2 * Math.PI);

                EllipticalArcShape iS0 = new EllipticalArcShape();

                iS0.CenterPoint.X = C_X;
                iS0.CenterPoint.Y = C_Y;
                iS0.CenterPoint.Z = C_Z;
                iS0.MajorLength = major_Length;
                iS0.MajorAxisAngle = major_Axis_Angle;
                iS0.RatioMinorMajor = ratio_Minor_Major;
                iS0.StartAngle = start_Angle;
                iS0.SweepAngle = sweep_Angle;
                // Called with 0.010, ExplodeShape returns a collection of shapes. Each one is
                // appended to the caller's collection in the order returned.
                ICollection<ScanShape> iSecond = ScanShapeUtil.ExplodeShape(iS0, 0.010f);

                foreach (ScanShape iSInner in iSecond)
                {
                    iShapeBase.Add(iSInner);
                }
        }
    }
}
