/*
 * Holds the angle, height, width and direction for placing text along a path. Values come only
 * from the four-argument constructor and are read through get-only properties, so an instance does
 * not change after construction. Each getter returns its field inside a try block whose catch
 * passes the exception and this instance to QPK.A and then rethrows it.
 */
using System;
using Ixtador.Framework.Util;

namespace A
{
    /// <summary>
    /// 文字的角度、尺寸和方向数据
    /// </summary>
    class PathTextPlacement
    {
        private float angle;
        private float height;
        private float width;
        /// <summary>
        /// With the parameterless constructor, this keeps the enum's default value and the float
        /// fields stay at 0.
        /// </summary>
        private PathTextDirection textDirection;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PathTextPlacement() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="angle">角度</param>
        /// <param name="height">高度</param>
        /// <param name="width">宽度</param>
        /// <param name="textDirection">文字方向</param>
        public PathTextPlacement(float angle, float height, float width, PathTextDirection textDirection)
        {
            // Values are stored as given, with no range check or unit conversion.
            this.angle = angle;
            this.height = height;
            this.width = width;
            this.textDirection = textDirection;
        }
        /// <summary>
        /// 获取角度
        /// </summary>
        public float Angle
        {
            get
            {
                try
                {
                    return angle;
                }
                catch (Exception exception)
                {
                    QPK.A(exception, this);
                    // A bare throw rethrows the same exception with its original stack trace, so
                    // callers still see the failure after QPK.A runs.
                    throw;
                }
            }
        }
        /// <summary>
        /// 获取高度
        /// </summary>
        public float Height
        {
            get
            {
                try
                {
                    return height;
                }
                catch (Exception exception)
                {
                    QPK.A(exception, this);
                    // Same pattern as Angle: pass to QPK.A, then rethrow.
                    throw;
                }
            }
        }
        /// <summary>
        /// 获取宽度
        /// </summary>
        public float Width
        {
            get
            {
                try
                {
                    return width;
                }
                catch (Exception exception)
                {
                    QPK.A(exception, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// 获取文字方向
        /// </summary>
        public PathTextDirection TextDirection
        {
            get
            {
                try
                {
                    return textDirection;
                }
                catch (Exception exception)
                {
                    QPK.A(exception, this);
                    // Same pattern as the other getters.
                    throw;
                }
            }
        }
    }
}
