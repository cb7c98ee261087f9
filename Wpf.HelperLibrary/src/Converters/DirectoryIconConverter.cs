using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Interop;


namespace Wpf.HelperLibrary.Converters
{
    /// <summary>
    /// Return icon depending whether the treeview item is a drive
    /// or a directory
    /// </summary>
    [ValueConversion(typeof(string), typeof(BitmapSource))]
    public class DirectoryIconConverter : IValueConverter
    {
        /// <summary>
        /// Shared instance for use from markup.
        /// </summary>
        public static DirectoryIconConverter Instance = new DirectoryIconConverter();

        #region IValueConverter Members

        public object Convert(object value,
            Type targetType, object parameter, CultureInfo culture)
        {
            // Drive roots such as "C:\" contain a backslash, while plain folder names do not.
            if (value.ToString().Contains("\\"))
            {
                return Bitmap2BitmapSource(Properties.Resources.DiskDrive);
            }
            else
            {
                return Bitmap2BitmapSource(Properties.Resources.Folder);
            }
        }

        /// <summary>
        /// Converts one way only.
        /// </summary>
        public object ConvertBack(object value,
            Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(
              "HeaderToImageConverter.ConvertBack: Can't convert back!");
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private System.Windows.Media.Imaging.BitmapSource Bitmap2BitmapSource(System.Drawing.Bitmap bitmap)
        {
            // Int32Rect.Empty takes the whole bitmap, and each call builds a new BitmapSource. The
            // source holds a copy, so the GDI handle is deleted at once.
            IntPtr hBitmap = bitmap.GetHbitmap();
            try
            {
                return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty,
                 System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        #endregion
    }
}
