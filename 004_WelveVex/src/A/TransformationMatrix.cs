/*
 * Reads and writes object properties by name through reflection, and maps points, lengths and
 * vectors through an affine TransformMatrix. ClassInstancer wraps or receives an object, finds the
 * named property on its runtime type and can search base types, and throws when the target is null
 * or the property is missing. MatrixTransform computes each output coordinate as a weighted sum of
 * x, y and z plus a constant from the matrix elements. It derives transformed lengths and
 * direction vectors by transforming two points and measuring or subtracting the results.
 */
using System;
using System.Reflection;
using WelveVex.Extension.SMAPI.SurfaceMarking;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace A
{
    /// <summary>
    /// Wraps one object so its properties can be read and written by name; the instance overloads
    /// forward to the static ones with preset binding flags.
    /// </summary>
    internal class ClassInstancer
    {
        private object _instance;

        public ClassInstancer(object instance)
        {
            // Validate throws for null, so _instance is never null after construction.
            Validate(instance);
            _instance = instance;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private static void Validate(object instance)
        {
            if (instance == null)
            {
                throw ELH.A(INE.A(9632), FLH.A());
            }
        }

        public object GetProperty(string propertyName)
        {
            return GetProperty((GLE)JNE.A(18316), _instance, propertyName);
        }

        public static object GetProperty(object target, string propertyName)
        {
            return GetProperty((GLE)JNE.A(18320), target, propertyName, JNE.A(18324) != 0);
        }

        public static object GetProperty(GLE bindingFlags, object target, string propertyName)
        {
            return GetProperty(bindingFlags, target, propertyName, JNE.A(18328) != 0);
        }

        /// <summary>
        /// Looks the property up on the target's runtime type, throws through EnsureFound when it
        /// is missing, then reads it with no index arguments.
        /// </summary>
        public static object GetProperty(GLE bindingFlags, object target, string propertyName, bool searchBaseTypes)
        {
            Validate(target);
            PropertyInfo property = FindProperty(bindingFlags, target.GetType(), propertyName, searchBaseTypes);
            EnsureFound(target, property, propertyName, (HLE)JNE.A(18332));
            return property.GetValue(target, null);
        }

        /// <summary>
        /// The caller's flags are combined with a constant flag. When nothing is found and
        /// searchBaseTypes is set, the IsSubclassOf(typeof(object)) result decides whether to
        /// repeat the search on BaseType.
        /// </summary>
        private static PropertyInfo FindProperty(GLE bindingFlags, Type type, string propertyName, bool searchBaseTypes)
        {
            PropertyInfo property = type.GetProperty(propertyName, (BindingFlags)(JNE.A(18336) | (int)bindingFlags));
            bool searchBase;
            if (searchBaseTypes && property == null)
            {
                searchBase = (type.IsSubclassOf(typeof(object)) ? 1 : 0) == JNE.A(18340);
            }
            else
            {
                searchBase = JNE.A(18344) != 0;
            }
            if (searchBase)
            {
                return FindProperty(bindingFlags, type.BaseType, propertyName, searchBaseTypes);
            }
            return property;
        }

        /// <summary>
        /// The exception message names the property, the access kind passed in and the target.
        /// </summary>
        private static void EnsureFound(object target, object property, string propertyName, HLE access)
        {
            if (property == null)
            {
                string message = IWG.A(OZG.A(), KLH.A(), propertyName, access.ToString(), ODG.A(target));
                throw JLH.A(message);
            }
        }

        public void SetProperty(string propertyName, object value)
        {
            SetProperty((GLE)JNE.A(18348), _instance, propertyName, value);
        }

        public static void SetProperty(GLE bindingFlags, object target, string propertyName, object value)
        {
            SetProperty(bindingFlags, target, propertyName, value, JNE.A(18352) != 0);
        }

        /// <summary>
        /// Uses the same lookup as GetProperty; SetValue throws ArgumentException when value cannot
        /// be assigned to the property's type.
        /// </summary>
        public static void SetProperty(GLE bindingFlags, object target, string propertyName, object value, bool searchBaseTypes)
        {
            Validate(target);
            PropertyInfo property = FindProperty(bindingFlags, target.GetType(), propertyName, searchBaseTypes);
            EnsureFound(target, property, propertyName, (HLE)JNE.A(18356));
            property.SetValue(target, value, null);
        }
    }

    internal class MatrixTransform
    {
        /// <summary>
        /// Applies the matrix to the point in place as an affine transform, with three rows of
        /// rotation/scale plus translation taken from Elements.
        /// </summary>
        public static void Transform(Point3D point, TransformMatrix matrix)
        {
            // The coordinates are copied first because point.X is overwritten before Y and Z are
            // computed; reading point.X afterwards would give the new value.
            double x = point.X;
            double y = point.Y;
            double z = point.Z;
            double[] m = matrix.Elements;
            // Each result is computed in double and narrowed to float on assignment.
            point.X = (float)(m[JNE.A(18360)] * x + m[JNE.A(18364)] * y + m[JNE.A(18368)] * z + m[JNE.A(18372)]);
            point.Y = (float)(m[JNE.A(18376)] * x + m[JNE.A(18380)] * y + m[JNE.A(18384)] * z + m[JNE.A(18388)]);
            point.Z = (float)(m[JNE.A(18392)] * x + m[JNE.A(18396)] * y + m[JNE.A(18400)] * z + m[JNE.A(18404)]);
        }

        /// <summary>
        /// Same mapping as Transform but written into a new Point3D, leaving point unchanged.
        /// </summary>
        public static Point3D GetTransformed(Point3D point, TransformMatrix matrix)
        {
            Point3D result = new Point3D();
            double x = point.X;
            double y = point.Y;
            double z = point.Z;
            double[] m = matrix.Elements;
            result.X = (float)(m[JNE.A(18408)] * x + m[JNE.A(18412)] * y + m[JNE.A(18416)] * z + m[JNE.A(18420)]);
            result.Y = (float)(m[JNE.A(18424)] * x + m[JNE.A(18428)] * y + m[JNE.A(18432)] * z + m[JNE.A(18436)]);
            result.Z = (float)(m[JNE.A(18440)] * x + m[JNE.A(18444)] * y + m[JNE.A(18448)] * z + m[JNE.A(18452)]);
            return result;
        }

        /// <summary>
        /// Transforms the origin and the point (length, 0, 0) and returns their distance, so
        /// translation cancels and only the x-axis column matters. For a matrix that doubles x and
        /// shifts by (5, 0, 0), length 3 maps the ends to (5, 0, 0) and (11, 0, 0), giving 6. Under
        /// non-uniform scale this reflects x scaling only, and a negative length still yields a
        /// non-negative result.
        /// </summary>
        public static float TransformLength(float length, TransformMatrix matrix)
        {
            Point3D origin = new Point3D();
            Point3D end = new Point3D();
            end.X = length;
            Transform(origin, matrix);
            Transform(end, matrix);
            double x1 = origin.X;
            double y1 = origin.Y;
            double z1 = origin.Z;
            double x2 = end.X;
            double y2 = end.Y;
            double z2 = end.Z;
            return (float)Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1) + (z2 - z1) * (z2 - z1));
        }

        /// <summary>
        /// Subtracting the transformed origin from the transformed tip removes the translation,
        /// leaving only the linear part applied to the vector.
        /// </summary>
        public static ModelAxisVector TransformVector(ModelAxisVector vector, TransformMatrix matrix)
        {
            ModelAxisVector result = new ModelAxisVector();
            Point3D origin = new Point3D();
            Point3D tip = new Point3D();
            tip.X = vector.Ui;
            tip.Y = vector.Uj;
            tip.Z = vector.Uk;
            Transform(origin, matrix);
            Transform(tip, matrix);
            result.Ui = tip.X - origin.X;
            result.Uj = tip.Y - origin.Y;
            result.Uk = tip.Z - origin.Z;
            return result;
        }

        /// <summary>
        /// Builds a fresh polyline holding the transformed points in the same order; only the
        /// points are taken from the input.
        /// </summary>
        public static IxtadorPolyline TransformPolyline(IxtadorPolyline polyline, TransformMatrix matrix)
        {
            IxtadorPolyline result = new IxtadorPolyline();
            foreach (IxtadorPoint point in polyline.Points)
            {
                IxtadorPoint transformed = TransformPoint(point, matrix);
                result.Points.Add(transformed);
            }
            return result;
        }

        /// <summary>
        /// Same mapping as GetTransformed, applied to an IxtadorPoint and returning a new one.
        /// </summary>
        internal static IxtadorPoint TransformPoint(IxtadorPoint point, TransformMatrix matrix)
        {
            IxtadorPoint result = new IxtadorPoint();
            double x = point.X;
            double y = point.Y;
            double z = point.Z;
            double[] m = matrix.Elements;
            result.X = (float)(m[JNE.A(18456)] * x + m[JNE.A(18460)] * y + m[JNE.A(18464)] * z + m[JNE.A(18468)]);
            result.Y = (float)(m[JNE.A(18472)] * x + m[JNE.A(18476)] * y + m[JNE.A(18480)] * z + m[JNE.A(18484)]);
            result.Z = (float)(m[JNE.A(18488)] * x + m[JNE.A(18492)] * y + m[JNE.A(18496)] * z + m[JNE.A(18500)]);
            return result;
        }
    }
}
