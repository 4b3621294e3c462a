/*
 * Two WPF multi-value converters decide whether the ignore and un-ignore buttons are enabled, from
 * two ImageSourceCategory states bound in order. Both default to enabled and swallow any error
 * from missing or wrongly typed values, and neither converts back.
 */
namespace Revit2GFCControls.ModelCheckReport.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using global::ModelCheck;
    
    /// <summary>
    /// 除忽略按钮的可用性转换器
    /// </summary>
    internal class UnIgnoreButtonUsableConverter : IMultiValueConverter
    {
        /// <summary>
        /// IMultiValueConverter
        /// </summary>
        /// <param name="values">值</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">区域值</param>
        /// <returns>布尔值</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isUsable = true;
            try
            {
                // values must hold at least two ImageSourceCategory values; fewer, or a value of
                // another type such as an unset binding, throws, is swallowed and leaves the
                // button enabled.
                ImageSourceCategory imageSourceCategories1 = (ImageSourceCategory)values[0];
                ImageSourceCategory imageSourceCategories2 = (ImageSourceCategory)values[1];
                // Disabled when the first state is ePostIgnore or the second is eIgnore.
                if (imageSourceCategories1 == ImageSourceCategory.ePostIgnore ||
                    imageSourceCategories2 == ImageSourceCategory.eIgnore)
                {
                    isUsable = false;
                }
            }
            catch (Exception)
            {
            }

            return isUsable;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Binding must be one-way; writing back throws.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 忽略按钮的可用性转换器
    /// </summary>
    internal class IgnoreButtonUsableConverter : IMultiValueConverter
    {
        /// <summary>
        /// IMultiValueConverter
        /// </summary>
        /// <param name="values">值</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">区域值</param>
        /// <returns>布尔值</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isUsable = true;
            try
            {
                ImageSourceCategory imageSourceCategories1 = (ImageSourceCategory)values[0];
                // Only the first state decides, but the second is still cast: if it is not an
                // ImageSourceCategory the cast throws before the check, so the result is true even
                // when the first state is ePostIgnore.
                _ = (ImageSourceCategory)values[1];
                if (imageSourceCategories1 == ImageSourceCategory.ePostIgnore)
                {
                    isUsable = false;
                }
            }
            catch (Exception)
            {
            }

            return isUsable;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
