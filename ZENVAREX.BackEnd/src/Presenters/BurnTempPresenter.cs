/*
 * Binds the burn-temp folder button to the "BurnTemp" setting. Initialize shows the stored path as
 * the button text and hooks the click, and the click opens a folder picker. A chosen folder is
 * written to the setting and shown on the button. A cancelled dialog returns null and changes
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.Util;
using ZENVAREX.Contracts.Enumerations;
using ZENVAREX.Contracts.Interfaces;
using System.IO;
using Wpf.HelperLibrary.Dialogs;

namespace ZENVAREX.BackEnd.Presenters
{
    public class BurnTempPresenter : IInitialize
    {

        private Button _BurnTempButton;

        public void Initialize(object args)
        {
            _BurnTempButton = ((UIControls)args).BurnTempFolderButton;
            _BurnTempButton.Content = AppConfig.Instance.GetValueAsString("BurnTemp");
            _BurnTempButton.Click += new RoutedEventHandler(buttonBurnTemp_Click);
        }

        private void buttonBurnTemp_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo dirInfo = BrowseFolder.ShowAsDialog();
            if (dirInfo != null)
            {
                // The setting is stored before the button text changes, so the button only shows a
                // path that has been saved.
                AppConfig.Instance.SetValue("BurnTemp", dirInfo.FullName);
                _BurnTempButton.Content = dirInfo.FullName;
            }
        }
    }
}
