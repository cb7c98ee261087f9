/*
 * Connects the explorer area's refresh button to Out_RefreshRootFolders and keeps its 32 by 32
 * Refresh image current when the BitmapImages setting changes.
 */
using System;
using System.ComponentModel;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;

namespace ZENVAREX.BackEnd.Presenters
{
    public class DirectoryRefreshButtonPresenter : IInitialize
    {
        private UIControls _UIControls;

        /// <summary>
        /// The root folders have to be refreshed
        /// </summary>
        public event Action Out_RefreshRootFolders;

        public void Initialize(object args)
        {
            // args must be the UIControls instance; the image is set and the click is wired only
            // after it is stored.
            _UIControls = (UIControls)args;

            SetButtonImages();

            // Appconfig event registrieren
            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;

            _UIControls.ExplorerAreaControls.RefreshButton.Click += DirectoryRefresh_Click;
        }

        private void DirectoryRefresh_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Raised with no argument on every click, whatever is selected in the tree.
            Out_RefreshRootFolders();
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BitmapImages") SetButtonImages();
        }

        private void SetButtonImages()
        {
            _UIControls.ExplorerAreaControls.RefreshButton.Content = BitmapImageEx.GetBitmapImage("Refresh", 32, 32);
        }

    }
}
