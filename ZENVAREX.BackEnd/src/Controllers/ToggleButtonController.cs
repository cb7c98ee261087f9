/*
 * Keeps a toggle button's checked state in AppConfig under a given parameter name: Options sets
 * IsChecked from the stored boolean, and each click writes the new state back.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Controllers
{
   public class ToggleButtonController
   {
      private ToggleButton _ToggleButton;
      private string _ParameterName;


      public void Options(ToggleButton toggleButton, string parameterName)
      {
         _ToggleButton = toggleButton;
         _ParameterName = parameterName;

         _ToggleButton.IsChecked = AppConfig.Instance.GetValueAsBoolean(_ParameterName);
         _ToggleButton.Click += handleClickEvent; ;
      }
      private void handleClickEvent(Object sender, RoutedEventArgs e)
      {
         // IsChecked.Value throws if IsChecked is null, which a three-state button can produce.
         AppConfig.Instance.SetValue(_ParameterName, _ToggleButton.IsChecked.Value);
      }
   }
}
