/*
 * Energy profile given as a list of 3D Bezier points. It tags itself "Bezier" and copies the
 * points of another Bezier profile into new points.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace WelveVex.ScanDevice.Base
{
    public class RasterParameterBezierEnergyProfile : RasterParameterEnergyProfile
    {
        #region Property

        [JsonProperty(PropertyName = "bezier_points")]
        public Collection<Point3D> EnergyProfile { get; private set; }

        #endregion Property

        #region Constructor

        public RasterParameterBezierEnergyProfile() : base()
        {
            EnergyProfileType = "Bezier";
            EnergyProfile = new Collection<Point3D>();
        }

        #endregion Constructor
        #region Method

        protected override void CopyEnergyProfile(RasterParameterEnergyProfile source)
        {
            // source must be a Bezier profile, otherwise this cast throws InvalidCastException.
            RasterParameterBezierEnergyProfile bezierEnergyProfile = (RasterParameterBezierEnergyProfile)source;
            foreach (var value in bezierEnergyProfile.EnergyProfile)
            {
                // Each point is rebuilt from X, Y and Z and appended, so any points already in
                // this list are kept.
                Point3D point3D = new Point3D(value.X, value.Y, value.Z);
                this.EnergyProfile.Add(point3D);
            }
        }

        #endregion Method
    }
}
