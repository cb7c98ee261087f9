/*
 * Shows catalog progress messages in the catalog info text block and keeps the catalog buttons'
 * images in step with the configuration. In_CatalogInfoMsg may be called from any thread and moves
 * itself onto the text block's thread. A message makes the block visible with colours that depend
 * on the skin, and a null message collapses it. Initialize must run before any message arrives,
 * since it captures the controls, sets the button images and subscribes to configuration changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;
using System.Windows.Media;
using System.ComponentModel;

namespace ZENVAREX.BackEnd.Presenters
{
    public class CatalogInfoPresenter : IInitialize
    {
        private TextBlock _CatalogInfoTextBlock;
        private Button _CatalogInfoNewButton;
        private Button _CatalogSortByPreviousButton;
        private Button _CatalogSortByNextButton;
        public void In_CatalogInfoMsg(CatalogInfoMsg msg)
        {
            // Off the UI thread, the method calls itself again through Dispatcher.Invoke, so the
            // branch below only touches the control on its own thread. Invoke waits until that
            // call has finished.
            if (_CatalogInfoTextBlock.CheckAccess())
            {
                if (msg != null)
                {
                    // Only the Day and Night skins change the colours; any other value keeps the
                    // current ones.
                    string skin = AppConfig.Instance.GetValueAsString("Skin");
                    if (skin == "Day")
                    {
                        _CatalogInfoTextBlock.Background = Brushes.Gray;
                        _CatalogInfoTextBlock.Foreground = Brushes.Black;
                    }
                    else if (skin == "Night")
                    {
                        _CatalogInfoTextBlock.Background = Brushes.Black;
                        _CatalogInfoTextBlock.Foreground = Brushes.White;
                    }

                    // Worked cases: Current 0 with Total 0 shows only the message. Current 3 with
                    // Total 0 gives "Msg: (3)". Current 3 with Total 10 gives "Msg: (3/10)", and
                    // Current 0 with Total 10 also takes this last form, "Msg: (0/10)".
                    if ((msg.Current == 0) && (msg.Total == 0)) _CatalogInfoTextBlock.Text = msg.Message; else
                        if ((msg.Current != 0) && (msg.Total == 0)) _CatalogInfoTextBlock.Text = string.Format("{0}: ({1})", msg.Message, msg.Current); else
                            _CatalogInfoTextBlock.Text = string.Format("{0}: ({1}/{2})", msg.Message, msg.Current, msg.Total);
                    if (_CatalogInfoTextBlock.Visibility != Visibility.Visible)_CatalogInfoTextBlock.Visibility = Visibility.Visible;
                }
                else
                {
                    if (_CatalogInfoTextBlock.Visibility != Visibility.Collapsed)_CatalogInfoTextBlock.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                _CatalogInfoTextBlock.Dispatcher.Invoke(new Action<CatalogInfoMsg>(In_CatalogInfoMsg), msg);
            }
        }

        public void Initialize(object args)
        {
            UIControls uiControls = (UIControls)args;
            _CatalogInfoTextBlock = uiControls.CatalogAreaControls.CatalogInfoTextBlock;
            _CatalogInfoNewButton = uiControls.CatalogAreaControls.CatalogInfoNewButton;
            _CatalogSortByNextButton = uiControls.CatalogAreaControls.CatalogSortByNextButton;
            _CatalogSortByPreviousButton = uiControls.CatalogAreaControls.CatalogSortByPreviousButton;

            SetButtonImages();

            // A change to the BitmapImages setting runs SetButtonImages again, so the buttons
            // follow a switch of image set while the program runs.
            AppConfig.Instance.PropertyChanged += new PropertyChangedEventHandler(AppConfig_PropertyChanged);
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BitmapImages") SetButtonImages();
        }

        private void SetButtonImages()
        {
            _CatalogInfoNewButton.Content = BitmapImageEx.GetBitmapImage("New", 30, 30);
            _CatalogSortByPreviousButton.Content = BitmapImageEx.GetBitmapImage("Left", 20, 23);
            _CatalogSortByNextButton.Content = BitmapImageEx.GetBitmapImage("Right", 20, 23);
        }
    }
}
