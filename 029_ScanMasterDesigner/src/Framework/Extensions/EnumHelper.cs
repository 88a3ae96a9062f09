using System;
using System.Globalization;

namespace ScanMasterDesigner.Framework.Extensions
{
    /// <summary>
    /// Enum 형식을 다룰때 사용하기 위한 확장 메소드를 제공합니다.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// 지정된 값에 비트 칸을 추가하거나 삭제합니다.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="bit"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static T SetFlag<T>(this T value, T bit, bool flag) where T : struct, IComparable, IFormattable, IConvertible
        {
            if (flag)
            {
                // Values pass through Int32, and the boxed int is unboxed back to T, which
                // succeeds when T's underlying type is int. For example, 0b0101 with bit 0b0010
                // set gives 0b0111.
                return (T)(object)(Convert.ToInt32(value, CultureInfo.InvariantCulture) | Convert.ToInt32(bit, CultureInfo.InvariantCulture));
            }

            // Clearing works the same way: 0b0111 & ~0b0010 gives 0b0101. Clearing a bit that is
            // not set leaves the value unchanged.
            return (T)(object)(Convert.ToInt32(value, CultureInfo.InvariantCulture) & ~Convert.ToInt32(bit, CultureInfo.InvariantCulture));
        }
    }
}
