/*
 * Keeps a combo box of playback devices in step with a device name stored in AppConfig. Options
 * must be called first: it stores the controls and two config parameter names, hooks the combo
 * box, sets the image and follows image changes. Showing the combo box raises
 * Out_FindPlaybackDevices. The device list is expected back through In_PlaybackDevices, which
 * fills the box and preselects the stored device. A user selection whose name differs from the
 * stored one raises Out_SelectedPlaybackDevice. _FillInProgress keeps the fill itself from raising
 * that event.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZENVAREX.BackEnd.Presenters
{
    public class PlaybackDevicePresenter
    {
        public event Action Out_FindPlaybackDevices;
        public event Action<string, string, string> Out_SelectedPlaybackDevice;

        /// <summary>
        /// True only while In_PlaybackDevices sets the selection, so SelectionChanged can tell a
        /// fill from a user choice.
        /// </summary>
        private bool _FillInProgress = false;

        private ComboBox _ComboBox;
        private Image _Image;
        private string _OutputDeviceImageName;
        private string _AppConfigParameterNameOfDeviceName;
        private string _AppConfigParameterNameOfDeviceNr;

        public void Options(Image image, ComboBox comboBox, string outputDeviceImageName, string appConfigParameterNameOfDeviceName, string appConfigParameterNameOfDeviceNr)
        {
            _Image = image;
            _ComboBox = comboBox;
            _OutputDeviceImageName = outputDeviceImageName;
            _AppConfigParameterNameOfDeviceName = appConfigParameterNameOfDeviceName;
            _AppConfigParameterNameOfDeviceNr = appConfigParameterNameOfDeviceNr;

            _ComboBox.IsVisibleChanged += ComboBox_IsVisibleChanged;
            _ComboBox.SelectionChanged += ComboBox_SelectionChanged;

            SetImages();

            AppConfig.Instance.PropertyChanged += AppConfig_PropertyChanged;
        }

        private void ComboBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged fires on both show and hide. Only showing asks for a fresh device
            // list.
            if (_ComboBox.IsVisible)
            {
                Out_FindPlaybackDevices();
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections made during a fill, or a cleared selection, are ignored.
            if (!_FillInProgress && _ComboBox.SelectedItem != null)
            {
                string deviceName = _ComboBox.SelectedItem.ToString();

                // Picking the device that is already stored raises nothing.
                if (deviceName != AppConfig.Instance.GetValueAsString(_AppConfigParameterNameOfDeviceName))
                {
                    // Arguments are the device name, then the number parameter name, then the name
                    // parameter name.
                    Out_SelectedPlaybackDevice(deviceName, _AppConfigParameterNameOfDeviceNr, _AppConfigParameterNameOfDeviceName);
                }
            }
        }

        public void In_PlaybackDevices(Dictionary<int, string> playbackDevices)
        {
            _ComboBox.ItemsSource = playbackDevices.Values;

            // Key 0 doubles as "not found". With {0:"A",1:"B"} and "B" stored, "B" is selected;
            // with "A" stored, deviceNr stays 0 and nothing is selected.
            int deviceNr = 0;

            _FillInProgress = true;

            // If several devices share the stored name, the last one enumerated wins.
            foreach (var playbackDevice in playbackDevices)
            {
                if (playbackDevice.Value == AppConfig.Instance.GetValueAsString(_AppConfigParameterNameOfDeviceName))
                    deviceNr = playbackDevice.Key;
            }

            if (deviceNr != 0)
                _ComboBox.SelectedItem = playbackDevices[deviceNr];

            _FillInProgress = false;
        }

        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BitmapImages")
                SetImages();
        }

        private void SetImages()
        {
            // Looks up the image by the name given to Options.
            _Image.Source = AppConfig.Instance.BitmapImages[_OutputDeviceImageName];
        }
    }
}
