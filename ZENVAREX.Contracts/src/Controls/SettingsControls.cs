/*
 * Bundles five WPF objects, two combo boxes, two images and a toggle button, into one holder. The
 * second using directive is needed only for ToggleButton, which lives in
 * System.Windows.Controls.Primitives. Properties pass their fields through with no checks or
 * change events.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZENVAREX.Contracts.Controls
{
    public class SettingsControls
    {
        #region Private label fields
        /// <summary>
        /// The combo boxes and images come in monitor and player pairs, but nothing here links a
        /// combo box to its image; each field is set on its own.
        /// </summary>
        private ComboBox _monitorDeviceComboBox;

        private Image _monitorDeviceImageControl;

        private ComboBox _playerDeviceComboBox;

        private Image _playerDeviceImageControl;

        private ToggleButton _startSongImmediatelyAtMonitorToggleButton;
        #endregion Private label fields

        #region Public properties

        public ComboBox MonitorDeviceComboBox
        {
            get { return _monitorDeviceComboBox; }
            set
            {
                _monitorDeviceComboBox = value;
            }
        }

        public Image MonitorDeviceImageControl
        {
            get { return _monitorDeviceImageControl; }
            set
            {
                _monitorDeviceImageControl = value;
            }
        }

        public ComboBox PlayerDeviceComboBox
        {
            get { return _playerDeviceComboBox; }
            set
            {
                _playerDeviceComboBox = value;
            }
        }

        public Image PlayerDeviceImageControl
        {
            get { return _playerDeviceImageControl; }
            set
            {
                _playerDeviceImageControl = value;
            }
        }

        /// <summary>
        /// Holds the toggle button itself, so its checked state is read from the control and not
        /// copied here.
        /// </summary>
        public ToggleButton StartSongImmediatelyAtMonitorToggleButton
        {
            get { return _startSongImmediatelyAtMonitorToggleButton; }
            set
            {
                _startSongImmediatelyAtMonitorToggleButton = value;
            }
        }
        #endregion Public properties
    }
}
