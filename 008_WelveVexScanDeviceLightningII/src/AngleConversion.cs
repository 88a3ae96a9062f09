using System;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.LightningII
{
    /// <summary>
    /// Extension helpers for angle and ratio conversion; every overload returns double, so float
    /// input is widened before the multiply.
    /// </summary>
    public static class AngleConversion
    {
        #region ToDegree

        /// <summary>
        /// .数据类型转换. 弧度 转换 角度.
        /// </summary>
        /// <param name="radian"> 弧度到角度的转换入口. </param>
        public static double ToDegree(this double radian)
        {
            // The factor 180/π is grouped first, so 1.0 gives about 57.2958 degrees.
            return radian * (180 / Math.PI);
        }

        /// <summary>
        /// .数据类型转换. 弧度 转换 角度.
        /// </summary>
        /// <param name="radian"> 转换为角度的弧度. </param>
        public static double ToDegree(this float radian)
        {
            // The float is widened to double, so the result keeps the float's rounding, not a
            // fresh double value.
            return radian * (180 / Math.PI);
        }

        #endregion

        #region ToRadian

        /// <summary>
        /// .数据类型转换. 角度 转换 弧度.
        /// </summary>
        /// <param name="degree"> 角度到弧度的转换入口. </param>
        public static double ToRadian(this double degree)
        {
            // Multiplying by π/180 maps 180 degrees to π, about 3.14159.
            return degree * (Math.PI / 180);
        }

        /// <summary>
        /// .数据类型转换. 角度 转换 弧度.
        /// </summary>
        /// <param name="degree"> 转换为弧度的角度. </param>
        public static double ToRadian(this float degree)
        {
            return degree * (Math.PI / 180);
        }

        #endregion

        #region ToPercent

        /// <summary>
        /// .数据类型转换. 小数 转换 百分比.
        /// </summary>
        /// <param name="dec"> 转换为百分比的小数. </param>
        public static double ToPercent(this double dec)
        {
            // A fraction of 0.25 gives 25; values outside zero to one pass through unclamped.
            return dec * 100;
        }

        /// <summary>
        /// .数据类型转换. 百分比 到 小数.
        /// </summary>
        /// <param name="percent"> 转换为小数的百分比值. </param>
        public static double ToDecimal(this double percent)
        {
            // Inverse of ToPercent: 25 gives 0.25.
            return percent / 100;
        }

        /// <summary>
        /// .数据类型转换. 小数 转换 百分比.
        /// </summary>
        /// <param name="dec"> 小数到百分比值的转换入口. </param>
        public static double ToPercent(this float dec)
        {
            return dec * 100;
        }

        /// <summary>
        /// .数据类型转换. 百分比 到 小数.
        /// </summary>
        /// <param name="percent"> 百分比到小数的转换入口. </param>
        public static double ToDecimal(this float percent)
        {
            // Dividing by the int 100 still yields double because the float is widened first.
            return percent / 100;
        }

        #endregion
    };
}
