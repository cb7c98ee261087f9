/*
 * Builds a WPF Image control with the given width and height that shows the bitmap stored under
 * the name in AppConfig's shared BitmapImages collection.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Windows.Controls;

namespace ZENVAREX.Contracts.Util
{
    public static class BitmapImageEx
    {
         public static Image GetBitmapImage(string name, Double width, Double height)
        {
            return new Image()
            {
                Width = width,
                Height = height,
                Source = AppConfig.Instance.BitmapImages[name]
            };
        }
    }
}
