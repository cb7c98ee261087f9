/*
 * Shows a cover picture in the WPF Image control bound by Options, which must run first. A null
 * input or a bitmap that is not a non-empty InteropBitmap shows the configured "NoImage" bitmap
 * instead. Calls from other threads re-enter In_Input on the control's dispatcher.
 */
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
    public class AlbumArtPresenter 
    {
        #region fields
        private Image _Image;
        #endregion

        #region Options
        public void Options(SinglePlayerOptions options)
        {
            _Image = options.AlbumArtImageControl;
        }
        #endregion  // Options

        #region In_Input
        public void In_Input(BitmapSource bitmapSource)
        {
            if (_Image.CheckAccess())
            {
                if (bitmapSource != null)
                {
                    InteropBitmap interopBitmap = bitmapSource as InteropBitmap;
                    // Only an InteropBitmap with nonzero height is shown. Any other BitmapSource
                    // type, even a loaded one, gets the placeholder.
                    if ((interopBitmap != null) && (interopBitmap.Height != 0))
                        _Image.Source = bitmapSource;
                    else
                        _Image.Source = AppConfig.Instance.BitmapImages["NoImage"];
                }
                else
                    _Image.Source = AppConfig.Instance.BitmapImages["NoImage"];
            }
            else
                _Image.Dispatcher.Invoke(new System.Action<BitmapSource>(In_Input), bitmapSource);
        }
        #endregion
    }
}
