/*
 * Maps an ImageSourceCategory value from a WPF binding to the full file path of a PNG icon, which
 * the binding then uses as an image source. The path is built from the folder one level above the
 * one holding the running assembly, plus an Image subfolder. Conversion is one-way. A category
 * with no matching case, or any exception raised while building the path, returns an empty string.
 */
using ModelCheck;
using System;
using System.Windows.Data;

namespace Revit2GFCControls.ModelCheckReport.Converters
{
    class CategoryToSourceConverter
        : IValueConverter
    {
        /// <summary>
        /// Example: with the assembly at C:\App\bin\X.dll, assemblyDirectory is C:\App and eRefresh
        /// gives C:\App\Image\Refresh.png.
        /// </summary>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            string resultSource = string.Empty;
            try
            {
                // This is an unboxing cast, so a null or differently typed value throws here and
                // the method returns the still-empty result.
                ImageSourceCategory category = (ImageSourceCategory)value;
                string assemblyFile = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // Parent steps up one level from the assembly's own folder, so the icons are
                // looked up beside that folder and not inside it.
                System.IO.DirectoryInfo assemblyDirectory = new System.IO.DirectoryInfo(
                    System.IO.Path.GetDirectoryName(assemblyFile)).Parent;
                string imagePath = assemblyDirectory.FullName + "\\Image\\";
                switch (category)
                {
                    case ImageSourceCategory.eLocate:
                        resultSource = imagePath + "Locate.png";
                        break;
                    case ImageSourceCategory.eRefresh:
                        resultSource = imagePath + "Refresh.png";
                        break;
                    case ImageSourceCategory.ePostRefresh:
                        resultSource = imagePath + "PostRefresh.png";
                        break;
                    case ImageSourceCategory.eIgnore:
                        resultSource = imagePath + "Ignore.png";
                        break;
                    case ImageSourceCategory.ePostIgnore:
                        resultSource = imagePath + "PostIgnore.png";
                        break;
                    case ImageSourceCategory.eAutoCorrect:
                        resultSource = imagePath + "AutoCorrect.png";
                        break;
                    case ImageSourceCategory.ePostAutoCorrect:
                        resultSource = imagePath + "PostAutoCorrect.png";
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {

            }

            return resultSource;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // An image path cannot be turned back into a category, so two-way bindings are
            // rejected.
            throw new NotSupportedException();
        }
    }
}
