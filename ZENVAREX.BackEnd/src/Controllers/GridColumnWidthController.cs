/*
 * Keeps a grid column's width in AppConfig under a parameter name the caller gives. When called,
 * Options applies the stored width and hooks the owning window's Closing event, which writes the
 * current width back. The window is looked up at once, so if none is found, subscribing to Closing
 * throws.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using ZENVAREX.Contracts.DataTypes;

using Wpf.HelperLibrary.Utils;

namespace ZENVAREX.BackEnd.Controllers
{
   public class GridColumnWidthController
   {
      string _ParameterName;
      ColumnDefinition _ColumnDefinition;


      #region public methods
      public void Options(ColumnDefinition columnDefinition, string parameterName)
      {
         _ColumnDefinition = columnDefinition;
         _ParameterName = parameterName;

         // GridLength built from a double is a pixel width, so the stored number is always
         // restored as pixels.
         var width = new GridLength(AppConfig.Instance.GetValueAsDouble(_ParameterName));
         _ColumnDefinition.Width = width;

         var window = VisualTreeHelperEx.GetParentOfT<Window>(_ColumnDefinition);
         window.Closing += MainWindow_Instance_Closing;
      }
      #endregion

      #region private methods

      // event handlers

      private void MainWindow_Instance_Closing(object sender, CancelEventArgs e)
      {
         // Width.Value saves only the number, without its unit type.
         AppConfig.Instance.SetValue(_ParameterName, _ColumnDefinition.Width.Value);
      }
      #endregion
   }
}
