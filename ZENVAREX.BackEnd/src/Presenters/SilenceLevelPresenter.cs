/*
 * Ties the silence level slider to the "SilenceLevel" config value and shows it as text in
 * decibels. Each time the text block becomes visible, the stored value is reloaded, clamped to the
 * slider's range and pushed into the slider; each user move updates the text and writes the value
 * back to the config.
 */
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
    public class SilenceLevelPresenter : IInitialize
    {
        private UIControls _UIControls;
        /// <summary>
        /// True while the stored value is loaded into the slider, so that Slider_ValueChanged does
        /// not write it straight back.
        /// </summary>
        private bool _InChange = false;

        // ########################################### IInitialize ###########################################

        public void Initialize(object args)
        {
            _UIControls = (UIControls)args;
            _UIControls.SilenceLevelTextBlock.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(Label_IsVisibleChanged);
            _UIControls.SilenceLevelSlider.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
        }

        private void Label_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (_UIControls.SilenceLevelTextBlock.IsVisible)
            {
                _InChange = true;
                double value = AppConfig.Instance.GetValueAsDouble("SilenceLevel");

                // For example, with a range of -60 to 0, a stored 5 is shown as 0; the clamped
                // value is not saved.
                if (value > _UIControls.SilenceLevelSlider.Maximum)
                    value = _UIControls.SilenceLevelSlider.Maximum;

                else if (value < _UIControls.SilenceLevelSlider.Minimum)
                    value = _UIControls.SilenceLevelSlider.Minimum;

                _UIControls.SilenceLevelSlider.Value = value;
                // The label is set here because the suppressed change handler will not do it.
                SetLabelContent(value);

                _InChange = false;
            }
        }

        private void Slider_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (!_InChange)
            {
                double value = _UIControls.SilenceLevelSlider.Value;
                SetLabelContent(value);
                AppConfig.Instance.SetValue("SilenceLevel", value);
            }
        }

        private void SetLabelContent(double value)
        {
            // For example, -42.5 shows "-42.50 db".
            _UIControls.SilenceLevelTextBlock.Text = string.Format("{0} db", value.ToString("F2"));
        }
    }
}
