/*
 * A one-way value converter that shows a UI element only when the bound PixelModulation value
 * appears in a PixelModulation array passed as the converter parameter, and collapses the element
 * otherwise.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.Windows;
using System.Windows.Data;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// PixelModulation类型转换为Visibility（如果不是目标类型，则隐藏界面）
    /// </summary>
    public class PixelModulationTypeToVisibilityConverter : IValueConverter
    {
        #region 方法
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="value">需要转换的值（PixelModulation）</param>
        /// <param name="targetType">转换之后的值（Visibility）</param>
        /// <param name="parameter">类型列表</param>
        /// <param name="culture">culture</param>
        /// <returns>转换之后的值</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value yields Collapsed without looking at the parameter.
            if (value != null)
            {
                var currentType = (PixelModulation)value;
                var targets = parameter as PixelModulation[];
                // A linear search where the first match returns Visible. For example, value B with
                // parameter {A, B} gives Visible, while {A} gives Collapsed.
                foreach (var type in targets)
                {
                    if (currentType == type)
                    {
                        return Visibility.Visible;
                    }
                }
            }
            // Collapsed rather than Hidden, so the element takes no layout space.
            return Visibility.Collapsed;
        }
        /// <summary>
        /// 逆向转换
        /// </summary>
        /// <param name="value">Object</param>
        /// <param name="targetType">Type</param>
        /// <param name="parameter">Object</param>
        /// <param name="culture">CultureInfo</param>
        /// <returns>Object</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Visibility is never converted back into a modulation type.
            return null;
        }
        #endregion
    }
}
