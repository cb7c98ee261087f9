/*
 * Binds the latency slider and its ms label to the Latency config value. The stored value is
 * loaded into the slider whenever the label becomes visible, and moves of the slider are written
 * back.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using System.Windows.Controls;
using System.Windows;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;


namespace ZENVAREX.BackEnd.Presenters
{
    public class LatencyPresenter : IInitialize
    {
        private TextBlock _LatencyTextBlock;
        private Slider _LatencySlider;
        /// <summary>
        /// True while the stored value is being loaded, so the ValueChanged handler does not write
        /// that value back to config.
        /// </summary>
        bool _InChange = false;

        private void labelAudioSettingsLatency_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Reacts only to becoming visible; hiding does nothing.
            if (_LatencyTextBlock.IsVisible)
            {
                _InChange = true;

                // Clamped to the slider range: a stored 900 with a Maximum of 500 shows 500 and
                // "500 ms", while config keeps 900 until the slider is moved.
                int latency = AppConfig.Instance.GetValueToInt("Latency");
                if (latency > _LatencySlider.Maximum)
                    latency = (int)_LatencySlider.Maximum;
                else if (latency < _LatencySlider.Minimum)
                    latency = (int)_LatencySlider.Minimum;

                _LatencySlider.Value = latency;
                SetLabelContent(latency);

                _InChange = false;
            }
        }

        private void sliderAudioSettingsLatency_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!_InChange)
            {
                // The double is truncated, so a value of 12.9 stores 12.
                int value = (int)_LatencySlider.Value;
                SetLabelContent(value);

                AppConfig.Instance.SetValue("Latency", value);
            }
        }

        private void SetLabelContent(int value)
        {
            _LatencyTextBlock.Text = string.Format("{0} ms", value.ToString());
        }

        public void Initialize(object args)
        {
            UIControls uiControls = (UIControls)args;
            _LatencySlider = uiControls.LatencyTimeSlider;
            _LatencyTextBlock = uiControls.LatencyTimeTextBlock;

            _LatencyTextBlock.IsVisibleChanged += labelAudioSettingsLatency_IsVisibleChanged;
            _LatencySlider.ValueChanged += sliderAudioSettingsLatency_ValueChanged;
        }
    }
}
