/*
 * Persists the width of the history date column: Initialize restores it from the config value
 * HistoryDateInfosListBoxWidth, and the hosting window's Closing event writes the current width
 * back.
 */
using System.ComponentModel;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using System.Windows;
using ZENVAREX.Contracts.DataTypes;
using Wpf.HelperLibrary.Utils;


namespace ZENVAREX.BackEnd.Presenters
{
    public class HistoryTabPresenter : IInitialize
    {
        private UIControls _UIControls;

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;

            // A GridLength built from a double is a pixel width; only the number is saved on
            // closing, so the unit is not stored.
            GridLength savedWidth = new GridLength(AppConfig.Instance.GetValueAsDouble("HistoryDateInfosListBoxWidth"));
            _UIControls.HistoryAreaControls.GridColumnDefinition.Width = savedWidth;

            Window mw = _UIControls.HistoryAreaControls.GridColumnDefinition.GetParentOfT<Window>();
            mw.Closing += MainWindow_Instance_Closing;
        }

        private void MainWindow_Instance_Closing(object sender, CancelEventArgs e)
        {
            AppConfig.Instance.SetValue("HistoryDateInfosListBoxWidth", _UIControls.HistoryAreaControls.GridColumnDefinition.Width.Value);
        }
    }
}
