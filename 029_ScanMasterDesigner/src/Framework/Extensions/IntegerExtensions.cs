using System.Globalization;

namespace ScanMasterDesigner.Framework.Extensions
{
    /// <summary>
    /// <see cref="System.Int32"/> 형식에 대해서 연산을 수행할 수 있는 확장 메소드들을 제공합니다.
    /// </summary>
    public static class IntegerExtensions
    {
        /// <summary>
        /// 바이트 데이터를 텍스트 형식의 문자열으로 변환합니다.
        /// </summary>
        /// <param name="bytes">대상 데이터</param>
        /// <returns>변환된 텍스트 형식의 데이터</returns>
        public static string BytesToString(this int bytes)
        {
            var calc = 0.0f;
            var result = string.Empty;

            // Integer division picks the unit using decimal steps of 1000, not 1024. For example,
            // 2,500,000 / 1,000,000 = 2 selects MB.
            if (bytes / 1000000000 != 0)
            {
                // The quotient is truncated before it is stored, so 2,500,000,000 bytes shows as
                // "2 GB".
                calc = bytes / 1000000000;
                result = string.Format(CultureInfo.CurrentCulture, "{0} GB", calc);
            }
            else if (bytes / 1000000 != 0)
            {
                calc = bytes / 1000000;
                result = string.Format(CultureInfo.CurrentCulture, "{0} MB", calc);
            }
            else
            {
                // Values under 1000 give "0 KB", and the result is truncated, so 1,999 gives "1
                // KB".
                calc = bytes / 1000;
                result = string.Format(CultureInfo.CurrentCulture, "{0} KB", calc);
            }

            return result;
        }
    }
}
