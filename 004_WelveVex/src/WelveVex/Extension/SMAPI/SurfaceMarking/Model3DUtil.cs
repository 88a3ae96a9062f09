/*
 * Computes axis-aligned bounding boxes for the surface-marking solids and derives reference points
 * from them. The public GetBoundingBox dispatches on ModelType to a per-shape overload. The cone,
 * cylinder and revolve overloads sample points around the solid at 13 angles and pass them to a
 * shared min/max scanner, while the sphere box is built straight from the radius. The resulting
 * box is offset by the model's transformed base point. FindReferencePoint then picks a corner,
 * edge midpoint or centre of that box at a chosen height, and FindReferenceIxtadorPoint converts
 * it into the point type that Model3D's MoveTo, Rotate and Scale pivot on.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using System.Linq;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    /// <summary>
    /// Utility Class for 3D Model to find boundingbox and reference points.
    /// </summary>
    public static class Model3DUtil
    {
        /// <summary>
        /// Samples 13 points on the base circle at height 0 and 13 on the top circle at Height,
        /// filling slots 0–12 and 13–25 of a 26-entry array; each point is passed to
        /// Point3DUtil.Move together with the axis components read from the model.
        /// </summary>
        private  static BoundingCube GetBoundingBox(ConeModel model) {
            BoundingCube boundingCube = null;

            int step = 13;
            // 13 samples per turn gives about 0.483 radians between points; the box is built from
            // these samples only, so in X and Y it can be slightly smaller than the true circle,
            // e.g. no sample lands exactly at cos = −1.
            double angleIncrement = System.Math.PI * 2/step;
            double theta = 0;
            IxtadorPoint[] pointsOnMantle = new IxtadorPoint[step * 2];
            int baseCenterIndex = 0;
            float x = 0;
            float y = 0;
            float z = 0;

            // The axis components come back already mapped through CurrentStateMatrix, so
            // rotations and scaling applied to the model change the values used for every sample
            // below.
            model.GetAxisComponents(ref x, ref y, ref z);

            double baseRadius = model.BaseRadius;
            double height = model.Height;

            while (theta < 2 * System.Math.PI)
            {
                double scaledX = baseRadius * System.Math.Cos(theta);
                double scaledY = baseRadius * System.Math.Sin(theta);
                IxtadorPoint point = IxtadorPointUtil.New((float)scaledX, (float)scaledY, 0);
                Point3DUtil.Move(x, y, z, point);
                pointsOnMantle[baseCenterIndex++] = point;

                theta += angleIncrement;
            }

            // The same radius variable is reused for the top circle, and theta must be reset to 0
            // so the second loop starts a fresh turn instead of ending at once.
            baseRadius = model.TopRadius;
            theta = 0;
            while (theta < 2 * System.Math.PI)
            {
                double scaledX = baseRadius * System.Math.Cos(theta);
                double scaledY = baseRadius * System.Math.Sin(theta);
                IxtadorPoint point = IxtadorPointUtil.New((float)scaledX, (float)scaledY, (float)height);
                Point3DUtil.Move(x, y, z, point);
                pointsOnMantle[baseCenterIndex++] = point;

                theta += angleIncrement;
            }

            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            double minZ = 0;
            double maxZ = 0;
            // The count handed to the scanner is the number of slots it reads, so it has to match
            // how many entries the two loops filled.
            GetBoundingBox(pointsOnMantle, step*2, ref minX, ref maxX, ref minY, ref maxY, ref minZ, ref maxZ); 

            // The location is the minimum corner and the lengths are the extents, e.g. a min X of
            // −4.9 and a max X of 5 give an XLength of 9.9.
            boundingCube = BoundingCubeUtil.New(Point3DUtil.New((float)minX, (float)minY, (float)minZ), maxX - minX, maxY - minY, maxZ - minZ);
            return boundingCube;
        }

        /// <summary>
        /// Same sampling as the cone, but one radius serves both circles and each angle writes a
        /// base point then a top point, so the array alternates bottom and top entries.
        /// </summary>
        private static BoundingCube GetBoundingBox(CylinderModel model)
        {
            BoundingCube boundingCube = null;
            int step = 13;
            double angleIncrement = System.Math.PI * 2 / step;
            double theta = 0;
            IxtadorPoint[] pointsOnMantle = new IxtadorPoint[step * 2];
            int baseCenterIndex = 0;
            float x = 0;
            float y = 0;
            float z = 0;
            
            model.GetAxisComponents(ref x, ref y, ref z);

            double baseRadius = model.BaseRadius;
            while (theta < 2 * System.Math.PI)
            {
                double scaledX = baseRadius * System.Math.Cos(theta);
                double scaledY = baseRadius * System.Math.Sin(theta);
                IxtadorPoint point = IxtadorPointUtil.New((float)scaledX, (float)scaledY, 0);
                Point3DUtil.Move(x, y, z, point);
                pointsOnMantle[baseCenterIndex++] = point;

                scaledX = model.BaseRadius * System.Math.Cos(theta);
                scaledY = model.BaseRadius * System.Math.Sin(theta);
                point = IxtadorPointUtil.New((float)scaledX, (float)scaledY, model.Height);
                Point3DUtil.Move(x, y, z, point);
                pointsOnMantle[baseCenterIndex++] = point;

                theta += angleIncrement;
            }

            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            double minZ = 0;
            double maxZ = 0;
            GetBoundingBox(pointsOnMantle, step*2, ref minX, ref maxX, ref minY, ref maxY, ref minZ, ref maxZ);

            boundingCube = BoundingCubeUtil.New(Point3DUtil.New((float)minX, (float)minY, (float)minZ), maxX - minX, maxY - minY, maxZ - minZ);
            return boundingCube;
        }

        /// <summary>
        /// Treats each profile point of the wire as a radius (its X) at a height (its Y) and sweeps
        /// it through 13 angles around Z; a 4-point profile yields 52 samples. An empty profile
        /// leaves the array empty, while the scanner needs at least one point.
        /// </summary>
        private static BoundingCube GetBoundingBox(RevolveModel model) {
            BoundingCube boundingCube = null;
            float x = 0;
            float y = 0;
            float z = 0;
            model.GetAxisComponents(ref x, ref y, ref z);

            IxtadorPolyline polyline = model.WireInput;
            List<IxtadorPoint> points = polyline.Points;
            int step = 13;
            double angleIncrement = System.Math.PI * 2 / step;
            // Sizes the array to exactly 13 entries per profile point; the same value is the count
            // given to the scanner.
            int total = points.Count() * step;
            IxtadorPoint[] pointsOnMantle = new IxtadorPoint[total];
            int counter = 0;
            foreach (IxtadorPoint item in points) {
                double scaledX = item.X;
                // Theta restarts at 0 for every profile point so each one gets its own full turn
                // of samples.
                double theta = 0;
                while (theta < 2 * System.Math.PI)
                {
                    scaledX = item.X * System.Math.Cos(theta);
                    double scaledY = item.X * System.Math.Sin(theta);
                    double scaledZ = item.Y;
                    IxtadorPoint point = IxtadorPointUtil.New((float)scaledX, (float)scaledY, (float)scaledZ);
                    Point3DUtil.Move(x, y, z, point);
                    pointsOnMantle[counter++] = point;
                    theta += angleIncrement;
                }
            }

            double minX = 0;
            double maxX = 0;
            double minY = 0;
            double maxY = 0;
            double minZ = 0;
            double maxZ = 0;
            GetBoundingBox(pointsOnMantle, total, ref minX, ref maxX, ref minY, ref maxY, ref minZ, ref maxZ);

            boundingCube = BoundingCubeUtil.New(Point3DUtil.New((float)minX, (float)minY, (float)minZ), maxX - minX, maxY - minY, maxZ - minZ);
            return boundingCube;
        }

        /// <summary>
        /// The sphere box is centred on the origin with edge 2·Radius, e.g. Radius 5 gives location
        /// (−5, −5, −5) and edges of 10; the axis is not read here, only the base point offset
        /// added by the caller.
        /// </summary>
        private static BoundingCube GetBoundingBox(SphereModel model) {
            BoundingCube boundingCube = null;
            float w = model.Radius;
            Point3D point = Point3DUtil.New(-w, -w, -w);
            boundingCube = BoundingCubeUtil.New(point, 2 * w, 2 * w, 2 * w);
            return boundingCube;
        }

        /// <summary>
        /// Seeds minimum and maximum from point 0, then scans from index 1 up to
        /// counter; at least one point is required.
        /// </summary>
        private static void GetBoundingBox(IxtadorPoint[] points, int counter, ref double XMin, ref double XMax, ref double YMin, ref double YMax, ref double ZMin, ref double ZMax) {
            XMin = points[0].X;
            XMax = points[0].X;

            YMin = points[0].Y;
            YMax = points[0].Y;

            ZMin = points[0].Z;
            ZMax = points[0].Z;

            // Both bounds start at point 0, so a value below the current minimum can never also
            // exceed the maximum, and the else branch loses nothing.
            for (int index = 1; index < counter; index++) {
                double X = points[index].X;
                double Y = points[index].Y;
                double Z = points[index].Z;
                if (XMin > X)
                    XMin = X;
                else if (XMax < X)
                    XMax = X;

                if (YMin > Y)
                    YMin = Y;
                else if (YMax < Y)
                    YMax = Y;

                if (ZMin > Z)
                    ZMin = Z;
                else if (ZMax < Z)
                    ZMax = Z;
            }
        }
        
        /// <summary>
        /// Finds the reference point.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="referenceStyle">The reference style.</param>
        /// <returns></returns>
        public static Point3D FindReferencePoint(Model3D model, Reference3DPositionStyle referenceStyle) {
            return null;
        }

        /// <summary>
        /// Finds the reference point.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="referenceStyle">The reference style.</param>
        /// <param name="referenceLevel">The reference level.</param>
        /// <returns></returns>
        public static Point3D FindReferencePoint(Model3D model, ReferencePositionType referenceStyle, ReferenceLevelType referenceLevel) {
            Point3D p = null;
            // This box already includes the base point offset added by the public GetBoundingBox.
            BoundingCube boundingCube = GetBoundingBox(model);
            if (boundingCube != null)
            {
                p = boundingCube.Location;
                // The level chooses Z: Bottom keeps the box minimum, Middle adds half of ZLength,
                // Top adds all of it.
                switch (referenceLevel)
                {
                    case ReferenceLevelType.Top:
                        p.Z = p.Z + (float)boundingCube.ZLength;
                        break;
                    case ReferenceLevelType.Middle:
                        p.Z = p.Z + (float)(boundingCube.ZLength / 2.0);
                        break;
                    case ReferenceLevelType.Bottom:
                        // do nothing on purpose
                        break;
                }
                // The style chooses X and Y: Left keeps minimum X, Middle adds half of XLength,
                // Right adds all of it; Upper keeps minimum Y, Center adds half of YLength, Lower
                // adds all of it. For a box at (0, 0, 0) sized 10 × 20 × 6, CenterRight at Middle
                // level gives (10, 10, 3).
                switch (referenceStyle)
                {
                    case ReferencePositionType.UpperLeft:
                        break;
                    case ReferencePositionType.UpperMiddle:
                        p.X = p.X + (float)(boundingCube.XLength / 2.0);
                        break;
                    case ReferencePositionType.UpperRight:
                        p.X = p.X + (float)boundingCube.XLength;
                        break;
                    case ReferencePositionType.CenterLeft:
                        p.Y = p.Y + (float)(boundingCube.YLength / 2.0);
                        break;
                    case ReferencePositionType.CenterMiddle:
                        p.X = p.X + (float)(boundingCube.XLength / 2.0);
                        p.Y = p.Y + (float)(boundingCube.YLength / 2.0);
                        break;
                    case ReferencePositionType.CenterRight:
                        p.X = p.X + (float)boundingCube.XLength;
                        p.Y = p.Y + (float)(boundingCube.YLength / 2.0);
                        break;
                    case ReferencePositionType.LowerLeft:
                        p.Y = p.Y + (float)boundingCube.YLength;
                        break;
                    case ReferencePositionType.LowerMiddle:
                        p.X = p.X + (float)(boundingCube.XLength / 2.0);
                        p.Y = p.Y + (float)boundingCube.YLength;
                        break;
                    case ReferencePositionType.LowerRight:
                        p.X = p.X + (float)boundingCube.XLength;
                        p.Y = p.Y + (float)boundingCube.YLength;
                        break;
                    default:
                        break;
                }
            }
            return p;
        }
        
        /// <summary>
        /// Wraps FindReferencePoint for Model3D's MoveTo, Rotate and Scale, passing null through
        /// unchanged so those callers skip their operation when no reference point comes back.
        /// </summary>
        internal static IxtadorPoint FindReferenceIxtadorPoint(Model3D model, ReferencePositionType referenceStyle, ReferenceLevelType referenceLevel)
        {
            IxtadorPoint p = null;
            Point3D p3 = FindReferencePoint(model, referenceStyle, referenceLevel);
            if (p3 != null)
                p = IxtadorPointUtil.New(p3.X, p3.Y, p3.Z);
            return p;  
        }
        
        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
         public static BoundingCube GetBoundingBox(Model3D model) {
            BoundingCube boundingCube = null;
            // The case picks which private overload builds the box; the sphere overload ignores
            // the axis, while the others offset every sample by it.
            switch(model.ModelType){
                case ModelType.Cylinder:
                    boundingCube = GetBoundingBox(model as CylinderModel);
                    break;
                case ModelType.Sphere:
                    boundingCube = GetBoundingBox(model as SphereModel);
                    break;
                case ModelType.Cone:
                    boundingCube = GetBoundingBox(model as ConeModel);
                    break;
                case ModelType.Revolve:
                    boundingCube = GetBoundingBox(model as RevolveModel);
                    break;
            }
            // The per-shape boxes are built without the base point, so each location component is
            // shifted here by BasePoint, which is the stored centre point mapped through
            // CurrentStateMatrix.
            Point3D p = boundingCube.Location;
            p.X = p.X + model.BasePoint.X;
            p = boundingCube.Location;
            p.Y = p.Y + model.BasePoint.Y;
            p = boundingCube.Location;
            p.Z = p.Z + model.BasePoint.Z;
            return boundingCube;
        }

        /// <summary>
        /// Moves the specified dx.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="dx">The dx.</param>
        /// <param name="dy">The dy.</param>
        /// <param name="dz">The dz.</param>
        public static void Move(this Point3D point, float dx, float dy, float dz)
        {
            // Shifts the point's coordinates by the given offsets; nothing is returned.
            point.X = point.X + dx;
            point.Y = point.Y + dy;
            point.Z = point.Z + dz;
        }
    }
}
