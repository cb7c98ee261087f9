/*
 * Connects a fade-now button to Out_FadeNow and lets the model enable or disable it through
 * In_FadeNowIsPossible. Options must be called first, because it stores the controls, sets the 35
 * by 15 FadeNow image, wires the click and subscribes to AppConfig changes that reload the image.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ZENVAREX.Contracts.Interfaces;
using ZENVAREX.Contracts.Util;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
    public class FadeNowPresenter
    {
        #region Members

        private IFadeNowOptions _FadeNowOptions;

        #endregion

        #region Interface
        public event Action Out_FadeNow;

        #endregion

        #region Events

        private void FadeNowButton_Click(object sender, RoutedEventArgs e)
        {
            Out_FadeNow();
        }

        #endregion


        #region Interface from Model

        public void In_FadeNowIsPossible(bool state)
        {
            // Sets the control directly with no dispatcher check, so this has to be called on the
            // UI thread and after Options.
            _FadeNowOptions.FadeNowButton.IsEnabled = state;
        }
        #endregion

        #region Options
        public void Options(IFadeNowOptions options)
        {
            _FadeNowOptions = options;

            SetButtonImages();

            _FadeNowOptions.FadeNowButton.Click += FadeNowButton_Click;

            // Appconfig event registrieren
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BitmapImages") SetButtonImages();
        }

        private void SetButtonImages()
        {
            _FadeNowOptions.FadeNowButton.Content =
                BitmapImageEx.GetBitmapImage("FadeNow", 35, 15);
        }
        #endregion
    }
}
