/*
 * Projects flat 2D marking layers onto the 3D surface of a cone, sphere, cylinder or revolved
 * profile, then converts them to scan layers. Wrap picks the matching Wrap method by model type.
 * Each of these finds the layers' bounding-box centre, asks WrapGeometry for a mapping and, when
 * the mapping is non-null, sends every shape through that model's MapLayers, MapPolyline, MapPoint
 * and MapImage overloads. Those overloads rewrite point coordinates in place. Images are sampled
 * on a grid, and the mapped vertices are stored on an ImageGrid. Interpolate separately densifies
 * polylines by inserting points at a fixed spacing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using WelveVex.Extension.SMAPI.SurfaceMarking;

namespace WelveVex.Extension.SMAPI3D
{
    /// <summary>
    /// Apart from the ixtadorShapeUtil field the class holds no state; every method works by
    /// changing the shapes it is given, so the wrapped coordinates end up in the same shape objects
    /// that were passed in.
    /// </summary>
    static class SurfaceWrapping
    {
        #region 方法
        /// <summary>
        /// Returns null when model is null and does not touch graphic in that case. Otherwise
        /// graphic must be non-null because graphic.a_ is read. A ModelType outside the four cases
        /// leaves the layers unwrapped, but they are still converted and returned. An exception
        /// thrown by a Wrap method for a null mapping propagates out, and by then some of the
        /// layers may already have been transformed.
        /// </summary>
        public static IList<WelveVex.ScanDevice.ScanLayer> Wrap(Model3D model, WelveVex.Extension.SMAPI.Model2D graphic, SurfaceWrappingStyle style)
        {
            IList<WelveVex.ScanDevice.ScanLayer> scanLayers = null;
            if (model != null)
            {
                IList<IxtadorLayer> layers = graphic.a_;
                // The casts rely on ModelType agreeing with the runtime class of model; a mismatch
                // throws InvalidCastException.
                switch (model.ModelType)
                {
                    case ModelType.Cone:
                        WrapCone((ConeModel)model, layers, style);
                        break;
                    case ModelType.Sphere:
                        WrapSphere((SphereModel)model, layers, style);
                        break;
                    case ModelType.Cylinder:
                        WrapCylinder((CylinderModel)model, layers, style);
                        break;
                    case ModelType.Revolve:
                        WrapRevolve((RevolveModel)model, layers, style);
                        break;
                }
                // Conversion runs on the same list the Wrap method just changed, so it sees the
                // wrapped coordinates rather than the flat ones.
                scanLayers = ShapeConverter.ToScanLayers(layers);
            }
            return scanLayers;
        }

        /// <summary>
        /// Walks every layer and shape and densifies only the shapes that fall in the polyline case
        /// of the switch; every other shape type is left as it is. step is in the same units as the
        /// shape coordinates.
        /// </summary>
        public static void Interpolate(IList<IxtadorLayer> layers, double step)
        {
            foreach (IxtadorLayer layer in layers)
            {
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    IxtadorShapeType shapeType = shape.ShapeType;
                    // The shape type is offset by a table value, so the case labels are relative
                    // to that value; the MapLayers dispatchers use the same pattern.
                    switch ((int)shapeType - ConstantTable.Int32(4576))
                    {
                        case 1:
                            Interpolate(shape as IxtadorPolyline, step);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts points so that no straight segment is longer than step, measuring in X and Y
        /// only. The points go into polyline.Points in place, so the loop bound is re-read on every
        /// pass and grows with each insertion. step must be positive: with step 0 the inner while
        /// loop never lowers distance.
        /// </summary>
        public static void Interpolate(IxtadorPolyline polyline, double step)
        {
            for (int i = ConstantTable.Int32(4580); i < polyline.Points.Count - ConstantTable.Int32(4612); i += ConstantTable.Int32(4608))
            {
                IxtadorPoint start = polyline.Points[i];
                IxtadorPoint end = polyline.Points[i + ConstantTable.Int32(4584)];
                // Comparing the squared length with step squared avoids a square root for segments
                // that are already short enough.
                double distance = (start.X - end.X) * (start.X - end.X) + (start.Y - end.Y) * (start.Y - end.Y);
                if (distance > step * step)
                {
                    distance = Math.Sqrt(distance);
                    // Unit direction from start to end. distance cannot be zero here, because its
                    // square exceeded step squared.
                    double directionX = (end.X - start.X) / distance;
                    double directionY = (end.Y - start.Y) / distance;
                    double currentX = start.X;
                    double currentY = start.Y;
                    // Example: a segment of length 2.5 with step 1 inserts points at 1 and 2 from
                    // start, leaving distance 0.5 for the remainder check below.
                    while (distance > step)
                    {
                        double nextX = step * directionX + currentX;
                        double nextY = step * directionY + currentY;
                        // Each insertion shifts the segment's end and all later points one slot
                        // further down the list; the index change on the next line accounts for
                        // that shift.
                        polyline.Points.Insert(i + ConstantTable.Int32(4588), new IxtadorPoint((float)nextX, (float)nextY));
                        i += ConstantTable.Int32(4592);
                        distance -= step;
                        currentX = nextX;
                        currentY = nextY;
                    }
                    // The remainder point is placed distance beyond the last inserted point. In
                    // the 2.5 and 1 example that is 2.5 from start, which is the segment's end. It
                    // is added only when the remainder is above a table threshold.
                    if (distance > ConstantTable.Double(4596))
                    {
                        double lastX = distance * directionX + currentX;
                        double lastY = distance * directionY + currentY;
                        polyline.Points.Insert(i + ConstantTable.Int32(4604), new IxtadorPoint((float)lastX, (float)lastY));
                    }
                }
            }
            // For a closed polyline, the closing segment from the last point back to the first is
            // densified as well, by appending points to the end of the list. No remainder point is
            // added here, so the final gap back to the first point is at most step.
            if (polyline.IsClosed)
            {
                IxtadorPoint last = polyline.Points[polyline.Points.Count - ConstantTable.Int32(4616)];
                IxtadorPoint first = polyline.Points[ConstantTable.Int32(4620)];
                double distance = (last.X - first.X) * (last.X - first.X) + (last.Y - first.Y) * (last.Y - first.Y);
                if (distance > step * step)
                {
                    distance = Math.Sqrt(distance);
                    double directionX = (first.X - last.X) / distance;
                    double directionY = (first.Y - last.Y) / distance;
                    double currentX = last.X;
                    double currentY = last.Y;
                    while (distance > step)
                    {
                        double nextX = step * directionX + currentX;
                        double nextY = step * directionY + currentY;
                        // Appending at Count places the new points between the old last point and
                        // the wrap-around to the first point. Example: a closing gap of 3.2 with
                        // step 1 appends points at 1, 2 and 3 from the last point, leaving a gap
                        // of 0.2.
                        polyline.Points.Insert(polyline.Points.Count, new IxtadorPoint((float)nextX, (float)nextY));
                        distance -= step;
                        currentX = nextX;
                        currentY = nextY;
                    }
                }
            }
        }


        /// <summary>
        /// Centres the layers on their bounding box, so the design centre lands at zero latitude
        /// and zero longitude. It then requests a sphere mapping for that centre and maps every
        /// shape. If the mapping is null it throws NullReferenceException, after the layers have
        /// already been translated.
        /// </summary>
        public static void WrapSphere(SphereModel model, IList<IxtadorLayer> layers, SurfaceWrappingStyle style)
        {
            IxtadorLayer firstLayer = layers[ConstantTable.Int32(4624)];
            // min and max start from table values and are handed to LayerBounds.Compute; the
            // centre below reads them back as the bounds of all layers.
            IxtadorPoint min = new IxtadorPoint(ConstantTable.Single(4628), ConstantTable.Single(4632));
            IxtadorPoint max = new IxtadorPoint(ConstantTable.Single(4636), ConstantTable.Single(4640));
            LayerBounds.Compute(layers, min, max);
            // The same centre is subtracted from the layers and also passed to CreateMapping, so
            // CreateMapping receives the position from before the translation.
            float centerX = (min.X + max.X) / ConstantTable.Single(4644);
            float centerY = (min.Y + max.Y) / ConstantTable.Single(4648);
            WrapGeometry.TranslateLayers(-centerX, -centerY, layers);
            SphereMapping mapping = WrapGeometry.CreateMapping(new IxtadorPoint(centerX, centerY), model);
            if (mapping != null)
            {
                MapLayers(layers, model, mapping, style);
                return;
            }
            // A null mapping is reported as a NullReferenceException with a message from
            // StringTable, and Wrap does not catch it.
            throw new NullReferenceException(StringTable.Get(241));
        }

        /// <summary>
        /// First turns the flat design into a sector of the unrolled cone, then rolls that sector
        /// onto the surface. Unlike the other Wrap methods it does not translate before
        /// CreateMapping, because BendLayers does its own centring later. Rotation, bending, the
        /// transform and the apex translation all happen only after the null check, so a null
        /// mapping throws before any of them is applied.
        /// </summary>
        public static void WrapCone(ConeModel model, IList<IxtadorLayer> layers, SurfaceWrappingStyle style)
        {
            IxtadorPoint min = new IxtadorPoint(ConstantTable.Single(4652), ConstantTable.Single(4656));
            IxtadorPoint max = new IxtadorPoint(ConstantTable.Single(4660), ConstantTable.Single(4664));
            LayerBounds.Compute(layers, min, max);
            float centerX = (min.X + max.X) / ConstantTable.Single(4668);
            float centerY = (min.Y + max.Y) / ConstantTable.Single(4672);
            ConeMapping mapping = WrapGeometry.CreateMapping(new IxtadorPoint(centerX, centerY), model);
            if (mapping != null)
            {
                float rotationX = ConstantTable.Single(4676);
                float rotationY = ConstantTable.Single(4680);
                float rotationZ = ConstantTable.Single(4684);
                // GetRotation fills the three angles through ref. Only X and Y feed the in-plane
                // rotation here; the full set is applied to each point in MapPoint.
                model.GetRotation(ref rotationX, ref rotationY, ref rotationZ);
                // Rotates the flat layers by a table angle minus the direction of the model's
                // (rotationX, rotationY) pair, so the design's orientation in the plane follows
                // the model rotation before bending.
                WrapGeometry.RotateLayers((float)(ConstantTable.Double(4688) - Math.Atan2(rotationY, rotationX)), layers);
                // The apex is built before bending and used afterwards as the final translation.
                // MapPoint then measures each point's distance and polar angle from the coordinate
                // origin.
                IxtadorPoint apex = new IxtadorPoint((float)mapping.SlantLength, ConstantTable.Single(4696));
                // Order matters here. Bending expects layers that are already rotated, and the
                // transform and apex translation after it expect bent coordinates. The cone
                // MapImage repeats this same sequence for each image sample.
                BendLayers(mapping.SlantLength, layers);
                WrapGeometry.TransformLayers(ConstantTable.Single(4700), layers);
                WrapGeometry.TranslateLayers(apex.X, apex.Y, layers);
                // Half-angle and apex height are computed once and passed down, so every point of
                // every shape uses the same cone geometry.
                double halfAngle = WrapGeometry.GetHalfAngle(model);
                double apexHeight = WrapGeometry.GetApexHeight(model);
                MapLayers(layers, mapping, halfAngle, apexHeight, model, style);
                return;
            }
            throw new NullReferenceException(StringTable.Get(192));
        }


        /// <summary>
        /// Centres the layers, creates the cylinder mapping from the centre, and then rotates the
        /// layers by the in-plane part of the model rotation. The null check comes after the
        /// translation and rotation, so a null mapping throws with the layers already moved.
        /// </summary>
        public static void WrapCylinder(CylinderModel model, IList<IxtadorLayer> layers, SurfaceWrappingStyle style)
        {
            IxtadorPoint min = new IxtadorPoint(ConstantTable.Single(4704), ConstantTable.Single(4708));
            IxtadorPoint max = new IxtadorPoint(ConstantTable.Single(4712), ConstantTable.Single(4716));
            LayerBounds.Compute(layers, min, max);
            float centerX = (min.X + max.X) / ConstantTable.Single(4720);
            float centerY = (min.Y + max.Y) / ConstantTable.Single(4724);
            IxtadorPoint center = new IxtadorPoint(centerX, centerY);
            WrapGeometry.TranslateLayers(-centerX, -centerY, layers);
            // CreateMapping is called before the layers are rotated, using the centre captured
            // before the translation.
            CylinderMapping mapping = WrapGeometry.CreateMapping(center, model);
            float rotationX = ConstantTable.Single(4728);
            float rotationY = ConstantTable.Single(4732);
            float rotationZ = ConstantTable.Single(4736);
            model.GetRotation(ref rotationX, ref rotationY, ref rotationZ);
            // Uses the same in-plane angle formula as WrapCone: a table angle minus the direction
            // of (rotationX, rotationY).
            WrapGeometry.RotateLayers((float)(ConstantTable.Double(4740) - Math.Atan2(rotationY, rotationX)), layers);
            if (mapping != null)
            {
                MapLayers(layers, model, mapping, style);
                return;
            }
            throw new NullReferenceException(StringTable.Get(294));
        }

        /// <summary>
        /// Follows the same sequence as the cylinder, and also copies the model's Profile onto the
        /// mapping, because the revolve MapPoint reads radii from mapping.Profile rather than from
        /// the model.
        /// </summary>
        public static void WrapRevolve(RevolveModel model, IList<IxtadorLayer> layers, SurfaceWrappingStyle style)
        {
            IxtadorPoint min = new IxtadorPoint(ConstantTable.Single(4748), ConstantTable.Single(4752));
            IxtadorPoint max = new IxtadorPoint(ConstantTable.Single(4756), ConstantTable.Single(4760));
            LayerBounds.Compute(layers, min, max);
            float centerX = (min.X + max.X) / ConstantTable.Single(4764);
            float centerY = (min.Y + max.Y) / ConstantTable.Single(4768);
            WrapGeometry.TranslateLayers(-centerX, -centerY, layers);
            RevolveMapping mapping = WrapGeometry.CreateMapping(new IxtadorPoint(centerX, centerY), model);
            float rotationX = ConstantTable.Single(4772);
            float rotationY = ConstantTable.Single(4776);
            float rotationZ = ConstantTable.Single(4780);
            model.GetRotation(ref rotationX, ref rotationY, ref rotationZ);
            WrapGeometry.RotateLayers((float)(ConstantTable.Double(4784) - Math.Atan2(rotationY, rotationX)), layers);
            if (mapping != null)
            {
                // Must be set before MapLayers runs, because MapPoint passes mapping.Profile to
                // TryGetRadius for every point.
                mapping.Profile = model.Profile;
                MapLayers(layers, model, mapping, style);
                return;
            }
            throw new NullReferenceException(StringTable.Get(351));
        }

        /// <summary>
        /// Dispatches cone shapes: the polyline case goes to MapPolyline and the image case to
        /// MapImage. Any other shape type in the layer keeps its flat coordinates.
        /// </summary>
        private static void MapLayers(IList<IxtadorLayer> layers, ConeMapping mapping, double halfAngle, double apexHeight, ConeModel model, SurfaceWrappingStyle style)
        {
            foreach (IxtadorLayer layer in layers)
            {
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    IxtadorShapeType shapeType = shape.ShapeType;
                    // Once the table offset is subtracted, cases 1 and 4 are the same relative
                    // values the cylinder and sphere dispatchers use for polylines and images.
                    switch ((int)shapeType - ConstantTable.Int32(4792))
                    {
                        case 1:
                            MapPolyline(shape as IxtadorPolyline, mapping, halfAngle, apexHeight, model, style);
                            break;
                        case 4:
                            MapImage(model, shape as IxtadorImage, mapping, style);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Re-centres all layers on their combined bounding box, then bends every shape whose type
        /// equals a table value into an arc of radius slantLength. Only that shape type is bent
        /// here; images are bent sample by sample in the cone MapImage instead.
        /// </summary>
        private static void BendLayers(double slantLength, IList<IxtadorLayer> layers)
        {
            IxtadorPoint min = new IxtadorPoint(ConstantTable.Single(4796), ConstantTable.Single(4800));
            IxtadorPoint max = new IxtadorPoint(ConstantTable.Single(4804), ConstantTable.Single(4808));
            LayerBounds.Compute(layers, min, max);
            // Negated midpoint, so translating by it moves the bounding-box centre to the origin.
            // BendPoint then treats X as arc length measured from that centre.
            float offsetX = -(max.X + min.X) / ConstantTable.Single(4812);
            float offsetY = -(max.Y + min.Y) / ConstantTable.Single(4816);
            WrapGeometry.TranslateLayers(offsetX, offsetY, layers);
            foreach (IxtadorLayer layer in layers)
            {
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    if ((int)shape.ShapeType == ConstantTable.Int32(4820))
                    {
                        BendPolyline(slantLength, shape as IxtadorPolyline);
                    }
                }
            }
        }


        /// <summary>
        /// Bends points in place, starting at a table index and stepping by a table stride; the
        /// Points list is not resized.
        /// </summary>
        private static void BendPolyline(double slantLength, IxtadorPolyline polyline)
        {
            int i = ConstantTable.Int32(4824);
            while (i < polyline.Points.Count)
            {
                IxtadorPoint point = polyline.Points[i];
                BendPoint(slantLength, point);
                i += ConstantTable.Int32(4828);
            }
        }

        /// <summary>
        /// Rolls a flat point onto a circle centred at (0, slantLength). X is taken as arc length
        /// along the circle of radius slantLength, and Y as inward distance from it. Example:
        /// slantLength 100 and point (50, 0) give radius 100 and angle 0.5 rad, so the result is
        /// (47.94, 12.24). A point whose Y equals slantLength collapses onto the centre.
        /// slantLength must be non-zero because it divides X.
        /// </summary>
        private static void BendPoint(double slantLength, IxtadorPoint point)
        {
            double arcLength = point.X;
            double radius = slantLength - point.Y;
            double angle = arcLength / slantLength;
            point.X = (float)(radius * Math.Sin(angle));
            point.Y = (float)(slantLength - radius * Math.Cos(angle));
        }

        /// <summary>
        /// Maps points in place, starting at a table index and stepping by a table stride.
        /// </summary>
        private static void MapPolyline(IxtadorPolyline polyline, ConeMapping mapping, double halfAngle, double apexHeight, ConeModel model, SurfaceWrappingStyle style)
        {
            int i = ConstantTable.Int32(4832);
            while (i < polyline.Points.Count)
            {
                MapPoint(polyline.Points[i], mapping, halfAngle, apexHeight, model, style);
                i += ConstantTable.Int32(4836);
            }
        }


        /// <summary>
        /// Rolls a point from the unrolled sector onto the cone. The point's distance from the
        /// origin is its slant distance from the apex. The ring radius at that distance is distance
        /// times sin(halfAngle), and the polar angle is in effect divided by sin(halfAngle), so the
        /// sector opens into a full turn. Example: halfAngle 30°, distance 20 and polar angle 0.5
        /// rad give ring radius 10 and angle 1 rad, so X is 5.40, Y is 8.41 and Z is apexHeight
        /// minus 17.32.
        /// </summary>
        private static void MapPoint(IxtadorPoint point, ConeMapping mapping, double halfAngle, double apexHeight, ConeModel model, SurfaceWrappingStyle style)
        {
            double distance = Math.Sqrt(point.X * point.X + point.Y * point.Y);
            double polarAngle = Math.Atan2(point.Y, point.X);
            double ringRadius = distance * Math.Sin(halfAngle);
            double angle = distance * polarAngle / ringRadius;
            point.X = (float)(ringRadius * Math.Cos(angle));
            point.Y = (float)(ringRadius * Math.Sin(angle));
            point.Z = (float)(-distance * Math.Cos(halfAngle) + apexHeight);
            // The mapping rotation comes first, then the model rotation, then the translation by
            // the model origin; in a different order the point would be rotated about a different
            // centre.
            WrapGeometry.ApplyRotation(mapping.Rotation, point);
            float rotationX = ConstantTable.Single(4840);
            float rotationY = ConstantTable.Single(4844);
            float rotationZ = ConstantTable.Single(4848);
            model.GetRotation(ref rotationX, ref rotationY, ref rotationZ);
            WrapGeometry.RotatePoint(rotationX, rotationY, rotationZ, point);
            point.X += model.Origin.X;
            point.Y += model.Origin.Y;
            point.Z += model.Origin.Z;
        }


        /// <summary>
        /// BendLayers does not bend images, so this samples the image on a grid and sends each
        /// sample through the same chain as a polyline point. That chain is the in-plane rotation,
        /// centring, bending, a table rotation, the apex translation and MapPoint. The mapped X, Y
        /// and Z of each sample go into a new vertex array stored on the grid. Nothing happens when
        /// CreateImageGrid returns null.
        /// </summary>
        private static void MapImage(ConeModel model, IxtadorImage image, ConeMapping mapping, SurfaceWrappingStyle style)
        {
            ImageGrid grid = ShapeConverter.CreateImageGrid(image);
            if (grid != null)
            {
                Point3D[] corners = grid.Corners;
                // Three grid corners define the image frame: origin to corner gives the width and
                // the edge direction, and corner to farCorner gives the height.
                Point3D origin = corners[ConstantTable.Int32(4852)];
                Point3D corner = corners[ConstantTable.Int32(4856)];
                Point3D farCorner = corners[ConstantTable.Int32(4860)];
                float originX = origin.X;
                float originY = origin.Y;
                float angle = (float)Math.Atan2(corner.Y - origin.Y, corner.X - origin.X);
                float width = (float)Math.Sqrt((origin.X - corner.X) * (origin.X - corner.X) + (origin.Y - corner.Y) * (origin.Y - corner.Y));
                float height = (float)Math.Sqrt((farCorner.X - corner.X) * (farCorner.X - corner.X) + (farCorner.Y - corner.Y) * (farCorner.Y - corner.Y));
                WrapGeometry.PrepareImage(image);
                float u = ConstantTable.Single(4864);
                float v = ConstantTable.Single(4868);
                Bitmap bitmap = WrapGeometry.GetBitmap(image);
                double halfAngle = WrapGeometry.GetHalfAngle(model);
                double apexHeight = WrapGeometry.GetApexHeight(model);
                float rotationX = ConstantTable.Single(4880);
                float rotationY = ConstantTable.Single(4884);
                float rotationZ = ConstantTable.Single(4888);
                model.GetRotation(ref rotationX, ref rotationY, ref rotationZ);
                // Same in-plane angle that WrapCone applies to the layers, recomputed here because
                // each sample starts from unrotated image coordinates.
                double rotation = ConstantTable.Double(4892) - Math.Atan2(rotationY, rotationX);
                IxtadorPoint apex = new IxtadorPoint((float)mapping.SlantLength, ConstantTable.Single(4900));
                // Centring uses the midpoint of the image location and its opposite corner after
                // both are rotated. The image's own box is used here, not the combined bounds that
                // BendLayers used for polylines.
                float farX = image.Location.X + width;
                float farY = image.Location.Y + height;
                IxtadorPoint first = new IxtadorPoint(image.Location.X, image.Location.Y);
                IxtadorPoint second = new IxtadorPoint(farX, farY);
                first.Rotate((float)rotation);
                second.Rotate((float)rotation);
                float offsetX = -(first.X + second.X) / ConstantTable.Single(4904);
                float offsetY = -(first.Y + second.Y) / ConstantTable.Single(4908);
                // step is the grid spacing in bitmap pixels. rows and columns count the sample
                // positions visited below, plus one more in each direction when the bitmap size
                // leaves a partial cell; the edge samples fill that cell.
                int step = grid.Step + ConstantTable.Int32(4912);
                int rows = (bitmap.Height - ConstantTable.Int32(4916)) / step + ConstantTable.Int32(4920);
                int columns = (bitmap.Width - ConstantTable.Int32(4924)) / step + ConstantTable.Int32(4928);
                if ((bitmap.Width - ConstantTable.Int32(4932)) % step != 0)
                {
                    columns += ConstantTable.Int32(4936);
                }
                if ((bitmap.Height - ConstantTable.Int32(4940)) % step != 0)
                {
                    rows += ConstantTable.Int32(4944);
                }
                double x = ConstantTable.Double(4948);
                double y = ConstantTable.Double(4956);
                IxtadorPoint gridPoint = null;
                float cellWidth = width / bitmap.Width;
                float cellHeight = height / bitmap.Height;
                float stepX = cellWidth * step;
                float stepY = cellHeight * step;
                // The array size must match the writes below: each sample writes three floats (X,
                // Y, Z), rows times columns samples are written, and they are written row by row.
                float[] vertices = new float[columns * rows * ConstantTable.Int32(4964)];
                grid.Vertices = vertices;
                int index = ConstantTable.Int32(4968);
                int row = ConstantTable.Int32(4972);
                while (row < bitmap.Height)
                {
                    int column = ConstantTable.Int32(4976);
                    while (column < bitmap.Width)
                    {
                        // Image-local (u, v) is rotated by the edge angle and moved to the grid
                        // origin. height minus v flips the vertical axis, so the first row, at v
                        // zero, lies a full height away from the origin edge.
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        gridPoint.Rotate((float)rotation);
                        gridPoint.Offset(offsetX, offsetY);
                        // The sample is bent with the same slant length as the polylines, so image
                        // and vector shapes follow the same sector.
                        BendPoint(mapping.SlantLength, gridPoint);
                        gridPoint.Rotate(ConstantTable.Single(4980));
                        gridPoint.Offset(apex.X, apex.Y);
                        MapPoint(gridPoint, mapping, halfAngle, apexHeight, model, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(4984);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(4988);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(4992);
                        // u and column advance together, u by stepX in image units and column by
                        // step in pixels, so each sample sits at the matching pixel position.
                        u += stepX;
                        column += step;
                    }
                    // When the width leaves a partial cell, one more sample is taken at u equal to
                    // the full width, so the right edge of the image is covered exactly.
                    if ((bitmap.Width - ConstantTable.Int32(4996)) % step != 0)
                    {
                        u = cellWidth * bitmap.Width;
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        gridPoint.Rotate((float)rotation);
                        gridPoint.Offset(offsetX, offsetY);
                        BendPoint(mapping.SlantLength, gridPoint);
                        gridPoint.Rotate(ConstantTable.Single(5000));
                        gridPoint.Offset(apex.X, apex.Y);
                        MapPoint(gridPoint, mapping, halfAngle, apexHeight, model, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5004);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5008);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5012);
                    }
                    // Moves to the next row and resets u to a table value before that row is
                    // sampled.
                    v += stepY;
                    u = ConstantTable.Single(5016);
                    row += step;
                }
                // Final edge row at v equal to the full height, taken only when the height leaves
                // a partial cell. It repeats the row body, including the extra sample at the right
                // edge.
                if ((bitmap.Height - ConstantTable.Int32(5020)) % step != 0)
                {
                    v = cellHeight * bitmap.Height;
                    int column = ConstantTable.Int32(5024);
                    while (column < bitmap.Width)
                    {
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        gridPoint.Rotate((float)rotation);
                        gridPoint.Offset(offsetX, offsetY);
                        BendPoint(mapping.SlantLength, gridPoint);
                        gridPoint.Rotate(ConstantTable.Single(5028));
                        gridPoint.Offset(apex.X, apex.Y);
                        MapPoint(gridPoint, mapping, halfAngle, apexHeight, model, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5032);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5036);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5040);
                        u += stepX;
                        column += step;
                    }
                    if ((bitmap.Width - ConstantTable.Int32(5044)) % step != 0)
                    {
                        u = cellWidth * bitmap.Width;
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        gridPoint.Rotate((float)rotation);
                        gridPoint.Offset(offsetX, offsetY);
                        BendPoint(mapping.SlantLength, gridPoint);
                        gridPoint.Rotate(ConstantTable.Single(5048));
                        gridPoint.Offset(apex.X, apex.Y);
                        MapPoint(gridPoint, mapping, halfAngle, apexHeight, model, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5052);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5056);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5060);
                    }
                    v += stepY;
                    u = ConstantTable.Single(5064);
                }
            }
        }

        /// <summary>
        /// Dispatches cylinder shapes with the same relative cases as the cone: polylines and
        /// images are mapped, and other shape types keep their flat coordinates.
        /// </summary>
        private static void MapLayers(IList<IxtadorLayer> layers, CylinderModel model, CylinderMapping mapping, SurfaceWrappingStyle style)
        {
            foreach (IxtadorLayer layer in layers)
            {
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    IxtadorShapeType shapeType = shape.ShapeType;
                    switch ((int)shapeType - ConstantTable.Int32(5068))
                    {
                        case 1:
                            MapPolyline(model, shape as IxtadorPolyline, mapping, style);
                            break;
                        case 4:
                            MapImage(model, shape as IxtadorImage, mapping, style);
                            break;
                    }
                }
            }
        }

        private static void MapPolyline(CylinderModel model, IxtadorPolyline polyline, CylinderMapping mapping, SurfaceWrappingStyle style)
        {
            foreach (IxtadorPoint point in polyline.Points)
            {
                MapPoint(point, model, mapping, style);
            }
        }

        /// <summary>
        /// Wraps X around the cylinder as arc length and keeps Y as the axial coordinate. Example:
        /// radius 10 and point (15.708, 4) give angle π/2, so before rotation X is 0, Y is 10 and Z
        /// is 4. The mapping rotation, the offset, the model rotation and the model origin follow
        /// in that order. Radius must be non-zero because it divides X.
        /// </summary>
        private static void MapPoint(IxtadorPoint point, CylinderModel model, CylinderMapping mapping, SurfaceWrappingStyle style)
        {
            double radius = model.Radius;
            double arcLength = point.X;
            double axial = point.Y;
            double angle = arcLength / radius;
            point.X = (float)(radius * Math.Cos(angle));
            point.Y = (float)(radius * Math.Sin(angle));
            point.Z = (float)axial;
            float rotationX = ConstantTable.Single(5072);
            float rotationY = ConstantTable.Single(5076);
            float rotationZ = ConstantTable.Single(5080);
            // The model angles are read here but applied only after the mapping rotation and the
            // offset.
            model.GetRotation(ref rotationX, ref rotationY, ref rotationZ);
            WrapGeometry.ApplyRotation(mapping.Rotation, point);
            // The offset is applied between the two rotations, with mapping.Offset on Z and table
            // values on X and Y.
            point.Offset(ConstantTable.Single(5084), ConstantTable.Single(5088), (float)mapping.Offset);
            WrapGeometry.RotatePoint(rotationX, rotationY, rotationZ, point);
            point.X += model.Origin.X;
            point.Y += model.Origin.Y;
            point.Z += model.Origin.Z;
        }

        /// <summary>
        /// Samples the image on a grid the same way as the cone version. Each flat sample goes
        /// straight to the cylinder MapPoint, with no bending or centring, and the mapped vertices
        /// are stored on the grid. PrepareImage and GetBitmap run before the null check, so they
        /// run even when no grid is created.
        /// </summary>
        private static void MapImage(CylinderModel model, IxtadorImage image, CylinderMapping mapping, SurfaceWrappingStyle style)
        {
            WrapGeometry.PrepareImage(image);
            Bitmap bitmap = WrapGeometry.GetBitmap(image);
            ImageGrid grid = ShapeConverter.CreateImageGrid(image);
            if (grid != null)
            {
                Point3D[] corners = grid.Corners;
                Point3D origin = corners[ConstantTable.Int32(5092)];
                Point3D corner = corners[ConstantTable.Int32(5096)];
                Point3D farCorner = corners[ConstantTable.Int32(5100)];
                float width = (float)Math.Sqrt((origin.X - corner.X) * (origin.X - corner.X) + (origin.Y - corner.Y) * (origin.Y - corner.Y));
                float height = (float)Math.Sqrt((farCorner.X - corner.X) * (farCorner.X - corner.X) + (farCorner.Y - corner.Y) * (farCorner.Y - corner.Y));
                int step = grid.Step + ConstantTable.Int32(5104);
                int rows = (bitmap.Height - ConstantTable.Int32(5108)) / step + ConstantTable.Int32(5112);
                int columns = (bitmap.Width - ConstantTable.Int32(5116)) / step + ConstantTable.Int32(5120);
                if ((bitmap.Width - ConstantTable.Int32(5124)) % step != 0)
                {
                    columns += ConstantTable.Int32(5128);
                }
                if ((bitmap.Height - ConstantTable.Int32(5132)) % step != 0)
                {
                    rows += ConstantTable.Int32(5136);
                }
                double x = ConstantTable.Double(5140);
                double y = ConstantTable.Double(5148);
                IxtadorPoint gridPoint = null;
                float u = ConstantTable.Single(5156);
                float v = ConstantTable.Single(5160);
                float originX = origin.X;
                float originY = origin.Y;
                float cellWidth = width / bitmap.Width;
                float cellHeight = height / bitmap.Height;
                float stepX = cellWidth * step;
                float stepY = cellHeight * step;
                float angle = (float)Math.Atan2(corner.Y - origin.Y, corner.X - origin.X);
                // The vertex array holds three floats for each of rows times columns samples,
                // filled row by row in the same order as the loops below.
                float[] vertices = new float[columns * rows * ConstantTable.Int32(5164)];
                grid.Vertices = vertices;
                int index = ConstantTable.Int32(5168);
                int row = ConstantTable.Int32(5172);
                while (row < bitmap.Height)
                {
                    int column = ConstantTable.Int32(5176);
                    while (column < bitmap.Width)
                    {
                        // Rotates image-local (u, v) by the edge angle around the grid origin;
                        // height minus v places v zero at the edge a full height from the origin.
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5180);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5184);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5188);
                        u += stepX;
                        column += step;
                    }
                    // Extra sample at the exact right edge when the width leaves a partial cell;
                    // it is written directly after the row's regular samples.
                    if ((bitmap.Width - ConstantTable.Int32(5192)) % step != 0)
                    {
                        u = cellWidth * bitmap.Width;
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5196);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5200);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5204);
                    }
                    v += stepY;
                    u = ConstantTable.Single(5208);
                    row += step;
                }
                // Extra row at the exact bottom edge when the height leaves a partial cell,
                // including its own right-edge sample.
                if ((bitmap.Height - ConstantTable.Int32(5212)) % step != 0)
                {
                    v = cellHeight * bitmap.Height;
                    int column = ConstantTable.Int32(5216);
                    while (column < bitmap.Width)
                    {
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5220);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5224);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5228);
                        u += stepX;
                        column += step;
                    }
                    if ((bitmap.Width - ConstantTable.Int32(5232)) % step != 0)
                    {
                        u = cellWidth * bitmap.Width;
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5236);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5240);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5244);
                    }
                    v += stepY;
                    u = ConstantTable.Single(5248);
                }
            }
        }
        /// <summary>
        /// The sphere dispatcher covers four shape cases: dots, polylines, lines and images. Shapes
        /// in any other case are left flat.
        /// </summary>
        private static void MapLayers(IList<IxtadorLayer> layers, SphereModel model, SphereMapping mapping, SurfaceWrappingStyle style)
        {
            foreach (IxtadorLayer layer in layers)
            {
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    IxtadorShapeType shapeType = shape.ShapeType;
                    switch ((int)shapeType - ConstantTable.Int32(5252))
                    {
                        case 0:
                            MapDot(shape as IxtadorDot, model, mapping, style);
                            break;
                        case 1:
                            MapPolyline(shape as IxtadorPolyline, model, mapping, style);
                            break;
                        case 3:
                            MapLine(shape as IxtadorLine, model, mapping, style);
                            break;
                        case 4:
                            MapImage(model, shape as IxtadorImage, mapping, style);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// A dot has no point object, so its X and Y are copied into a temporary point. The point
        /// is mapped and all three coordinates are written back to the dot.
        /// </summary>
        private static void MapDot(IxtadorDot dot, SphereModel model, SphereMapping mapping, SurfaceWrappingStyle style)
        {
            IxtadorPoint point = new IxtadorPoint(dot.X, dot.Y);
            MapPoint(point, model, mapping, style);
            dot.X = point.X;
            dot.Y = point.Y;
            dot.Z = point.Z;
        }

        private static void MapPolyline(IxtadorPolyline polyline, SphereModel model, SphereMapping mapping, SurfaceWrappingStyle style)
        {
            int i = ConstantTable.Int32(5256);
            while (i < polyline.Points.Count)
            {
                MapPoint(polyline.Points[i], model, mapping, style);
                i += ConstantTable.Int32(5260);
            }
        }

        /// <summary>
        /// Only the two endpoints are mapped; the segment between them stays straight in 3D and
        /// does not follow the sphere.
        /// </summary>
        private static void MapLine(IxtadorLine line, SphereModel model, SphereMapping mapping, SurfaceWrappingStyle style)
        {
            MapPoint(line.StartPoint, model, mapping, style);
            MapPoint(line.EndPoint, model, mapping, style);
        }

        /// <summary>
        /// Treats planar X and Y as arc lengths on a sphere of radius model.Radius, giving
        /// longitude X/r and latitude Y/r, then converts to Cartesian coordinates. Example: radius
        /// 10 and point (15.708, 0) give longitude π/2 and latitude 0, so the point becomes (0, 10,
        /// 0). The table tilt, the orientation, the roll tilt and the origin shift that follow are
        /// applied in that order.
        /// </summary>
        private static void MapPoint(IxtadorPoint point, SphereModel model, SphereMapping mapping, SurfaceWrappingStyle style)
        {
            double radius = model.Radius;
            double latitude = point.Y / radius;
            double longitude = point.X / radius;
            double x = radius * Math.Cos(latitude) * Math.Cos(longitude);
            double y = radius * Math.Cos(latitude) * Math.Sin(longitude);
            double z = radius * Math.Sin(latitude);
            point.X = (float)x;
            point.Y = (float)y;
            point.Z = (float)z;
            WrapGeometry.TiltPoint(ConstantTable.Double(5264), point);
            WrapGeometry.OrientPoint(mapping.Orientation, point);
            WrapGeometry.TiltPoint(mapping.RollAngle, point);
            point.X += model.Origin.X;
            point.Y += model.Origin.Y;
            point.Z += model.Origin.Z;
        }

        /// <summary>
        /// Samples the image on a grid and sends each flat sample through the sphere MapPoint,
        /// storing the mapped vertices on the grid. This is the same sampling scheme as the
        /// cylinder version; PrepareImage and GetBitmap run before the grid null check.
        /// </summary>
        private static void MapImage(SphereModel model, IxtadorImage image, SphereMapping mapping, SurfaceWrappingStyle style)
        {
            WrapGeometry.PrepareImage(image);
            Bitmap bitmap = WrapGeometry.GetBitmap(image);
            ImageGrid grid = ShapeConverter.CreateImageGrid(image);
            if (grid != null)
            {
                Point3D[] corners = grid.Corners;
                Point3D origin = corners[ConstantTable.Int32(5272)];
                Point3D corner = corners[ConstantTable.Int32(5276)];
                Point3D farCorner = corners[ConstantTable.Int32(5280)];
                float width = (float)Math.Sqrt((origin.X - corner.X) * (origin.X - corner.X) + (origin.Y - corner.Y) * (origin.Y - corner.Y));
                float height = (float)Math.Sqrt((farCorner.X - corner.X) * (farCorner.X - corner.X) + (farCorner.Y - corner.Y) * (farCorner.Y - corner.Y));
                int step = grid.Step + ConstantTable.Int32(5284);
                // Sample counts along each axis, with one more added below when the bitmap size is
                // not a whole number of steps.
                int rows = (bitmap.Height - ConstantTable.Int32(5288)) / step + ConstantTable.Int32(5292);
                int columns = (bitmap.Width - ConstantTable.Int32(5296)) / step + ConstantTable.Int32(5300);
                if ((bitmap.Width - ConstantTable.Int32(5304)) % step != 0)
                {
                    columns += ConstantTable.Int32(5308);
                }
                if ((bitmap.Height - ConstantTable.Int32(5312)) % step != 0)
                {
                    rows += ConstantTable.Int32(5316);
                }
                double x = ConstantTable.Double(5320);
                double y = ConstantTable.Double(5328);
                IxtadorPoint gridPoint = null;
                float u = ConstantTable.Single(5336);
                float v = ConstantTable.Single(5340);
                float originX = origin.X;
                float originY = origin.Y;
                float cellWidth = width / bitmap.Width;
                float cellHeight = height / bitmap.Height;
                float stepX = cellWidth * step;
                float stepY = cellHeight * step;
                // Direction of the origin-to-corner edge, used to rotate every (u, v) sample into
                // the image's placement in the plane.
                float angle = (float)Math.Atan2(corner.Y - origin.Y, corner.X - origin.X);
                float[] vertices = new float[columns * rows * ConstantTable.Int32(5344)];
                grid.Vertices = vertices;
                int index = ConstantTable.Int32(5348);
                int row = ConstantTable.Int32(5352);
                while (row < bitmap.Height)
                {
                    int column = ConstantTable.Int32(5356);
                    while (column < bitmap.Width)
                    {
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5360);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5364);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5368);
                        u += stepX;
                        column += step;
                    }
                    if ((bitmap.Width - ConstantTable.Int32(5372)) % step != 0)
                    {
                        u = cellWidth * bitmap.Width;
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5376);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5380);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5384);
                    }
                    v += stepY;
                    u = ConstantTable.Single(5388);
                    row += step;
                }
                if ((bitmap.Height - ConstantTable.Int32(5392)) % step != 0)
                {
                    v = cellHeight * bitmap.Height;
                    int column = ConstantTable.Int32(5396);
                    while (column < bitmap.Width)
                    {
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5400);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5404);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5408);
                        u += stepX;
                        column += step;
                    }
                    if ((bitmap.Width - ConstantTable.Int32(5412)) % step != 0)
                    {
                        u = cellWidth * bitmap.Width;
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5416);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5420);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5424);
                    }
                    v += stepY;
                    u = ConstantTable.Single(5428);
                }
            }
        }
        #endregion
        #region ------------------------------------Other---------------------------------
        /// <summary>
        /// Compares the raw shape type with two table values instead of using a switch; only
        /// polylines and images are mapped.
        /// </summary>
        private static void MapLayers(IList<IxtadorLayer> layers, RevolveModel model, RevolveMapping mapping, SurfaceWrappingStyle style)
        {
            foreach (IxtadorLayer layer in layers)
            {
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    IxtadorShapeType shapeType = shape.ShapeType;
                    if ((int)shapeType == ConstantTable.Int32(5432))
                    {
                        MapPolyline(shape as IxtadorPolyline, model, mapping, style);
                    }
                    else if ((int)shapeType == ConstantTable.Int32(5436))
                    {
                        MapImage(model, shape as IxtadorImage, mapping, style);
                    }
                }
            }
        }

        private static void MapPolyline(IxtadorPolyline polyline, RevolveModel model, RevolveMapping mapping, SurfaceWrappingStyle style)
        {
            foreach (IxtadorPoint point in polyline.Points)
            {
                MapPoint(point, model, mapping, style);
            }
        }
        /// <summary>
        /// Wraps a flat point around the revolved profile. Planar Y plus mapping.HeightOffset is
        /// the height looked up in mapping.Profile, and the radius found there turns X into an
        /// angle. When TryGetRadius returns false, the point is left unchanged in flat coordinates.
        /// </summary>
        private static Point3D MapPoint(IxtadorPoint point, RevolveModel model, RevolveMapping mapping, SurfaceWrappingStyle style)
        {
            IxtadorPoint origin = new IxtadorPoint(model.Origin.X, model.Origin.Y, model.Origin.Z);
            float rotationX = ConstantTable.Single(5440);
            float rotationY = ConstantTable.Single(5444);
            float rotationZ = ConstantTable.Single(5448);
            model.GetRotation(ref rotationX, ref rotationY, ref rotationZ);
            // The model origin is rotated by the model angles before use. The point itself gets
            // the model rotation only at the end, after the origin has been added.
            WrapGeometry.RotateOrigin(rotationX, rotationY, rotationZ, origin);
            Point3D result = null;
            double radius = ConstantTable.Double(5452);
            if (WrapGeometry.TryGetRadius(point.Y + mapping.HeightOffset, ref radius, mapping.Profile))
            {
                double angle = ConstantTable.Double(5460);
                // The default style divides by the local radius, so X stays an arc length at every
                // height. The other style divides by ReferenceRadius, so the same X gives the same
                // angle at every height. Example: X 10 gives 2 rad with local radius 5, and 1 rad
                // with ReferenceRadius 10. Any other style leaves the angle at its table starting
                // value.
                if (style == default(SurfaceWrappingStyle))
                {
                    angle = point.X / radius;
                }
                else if ((int)style == ConstantTable.Int32(5468))
                {
                    angle = point.X / mapping.ReferenceRadius;
                }
                point.X = (float)(radius * Math.Cos(angle));
                // Z is written before Y is overwritten because Z needs the original planar Y.
                point.Z = point.Y + (float)mapping.HeightOffset;
                point.Y = (float)(radius * Math.Sin(angle));
                WrapGeometry.ApplyRotation(mapping.Rotation, point);
                point.X += origin.X;
                point.Y += origin.Y;
                point.Z += origin.Z;
                WrapGeometry.RotatePoint(rotationX, rotationY, rotationZ, point);
            }
            return result;
        }

        /// <summary>
        /// Samples the image on a grid and sends each flat sample through the revolve MapPoint,
        /// storing the vertices on the grid. A sample whose height has no radius in the profile is
        /// stored with its flat X and Y and a Z of whatever the point was created with.
        /// </summary>
        private static void MapImage(RevolveModel model, IxtadorImage image, RevolveMapping mapping, SurfaceWrappingStyle style)
        {
            WrapGeometry.PrepareImage(image);
            Bitmap bitmap = WrapGeometry.GetBitmap(image);
            ImageGrid grid = ShapeConverter.CreateImageGrid(image);
            if (grid != null)
            {
                Point3D[] corners = grid.Corners;
                Point3D origin = corners[ConstantTable.Int32(5472)];
                Point3D corner = corners[ConstantTable.Int32(5476)];
                Point3D farCorner = corners[ConstantTable.Int32(5480)];
                float width = (float)Math.Sqrt((origin.X - corner.X) * (origin.X - corner.X) + (origin.Y - corner.Y) * (origin.Y - corner.Y));
                float height = (float)Math.Sqrt((farCorner.X - corner.X) * (farCorner.X - corner.X) + (farCorner.Y - corner.Y) * (farCorner.Y - corner.Y));
                int step = grid.Step + ConstantTable.Int32(5484);
                int rows = (bitmap.Height - ConstantTable.Int32(5488)) / step + ConstantTable.Int32(5492);
                int columns = (bitmap.Width - ConstantTable.Int32(5496)) / step + ConstantTable.Int32(5500);
                if ((bitmap.Width - ConstantTable.Int32(5504)) % step != 0)
                {
                    columns += ConstantTable.Int32(5508);
                }
                if ((bitmap.Height - ConstantTable.Int32(5512)) % step != 0)
                {
                    rows += ConstantTable.Int32(5516);
                }
                double x = ConstantTable.Double(5520);
                double y = ConstantTable.Double(5528);
                IxtadorPoint gridPoint = null;
                float u = ConstantTable.Single(5536);
                float v = ConstantTable.Single(5540);
                float originX = origin.X;
                float originY = origin.Y;
                float cellWidth = width / bitmap.Width;
                float cellHeight = height / bitmap.Height;
                float stepX = cellWidth * step;
                float stepY = cellHeight * step;
                // Direction of the origin-to-corner edge. Every sample is rotated by it before the
                // profile lookup, so the image's in-plane rotation affects the height that each
                // sample reads from the profile.
                float angle = (float)Math.Atan2(corner.Y - origin.Y, corner.X - origin.X);
                float[] vertices = new float[columns * rows * ConstantTable.Int32(5544)];
                grid.Vertices = vertices;
                int index = ConstantTable.Int32(5548);
                int row = ConstantTable.Int32(5552);
                while (row < bitmap.Height)
                {
                    int column = ConstantTable.Int32(5556);
                    while (column < bitmap.Width)
                    {
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5560);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5564);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5568);
                        u += stepX;
                        column += step;
                    }
                    if ((bitmap.Width - ConstantTable.Int32(5572)) % step != 0)
                    {
                        u = cellWidth * bitmap.Width;
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5576);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5580);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5584);
                    }
                    v += stepY;
                    u = ConstantTable.Single(5588);
                    row += step;
                }
                if ((bitmap.Height - ConstantTable.Int32(5592)) % step != 0)
                {
                    v = cellHeight * bitmap.Height;
                    int column = ConstantTable.Int32(5596);
                    while (column < bitmap.Width)
                    {
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5600);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5604);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5608);
                        u += stepX;
                        column += step;
                    }
                    if ((bitmap.Width - ConstantTable.Int32(5612)) % step != 0)
                    {
                        u = cellWidth * bitmap.Width;
                        x = u * Math.Cos(angle) - (height - v) * Math.Sin(angle) + originX;
                        y = u * Math.Sin(angle) + (height - v) * Math.Cos(angle) + originY;
                        gridPoint = new IxtadorPoint((float)x, (float)y);
                        MapPoint(gridPoint, model, mapping, style);
                        vertices[index] = gridPoint.X;
                        index += ConstantTable.Int32(5616);
                        vertices[index] = gridPoint.Y;
                        index += ConstantTable.Int32(5620);
                        vertices[index] = gridPoint.Z;
                        index += ConstantTable.Int32(5624);
                    }
                    v += stepY;
                    u = ConstantTable.Single(5628);
                }
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// Static value shared across the whole class; the setter is private, so only this class
        /// can assign it.
        /// </summary>
        public static object IxtadorShapeUtil
        {
            get
            {
                return ixtadorShapeUtil;
            }
            private set
            {
                ixtadorShapeUtil = value;
            }
        }
        #endregion

        #region 字段
        /// <summary>
        /// Backing field for IxtadorShapeUtil. It is static, so a value stored here is seen by
        /// every caller.
        /// </summary>
        private static object ixtadorShapeUtil;
        #endregion
    }
}
