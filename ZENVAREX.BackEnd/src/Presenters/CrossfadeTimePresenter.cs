/*
 * Binds the crossfade slider to the "PlayerCrossFadeTime" setting. Each time the text block
 * becomes visible, the stored value is loaded, clamped to the slider's range and shown. When the
 * user moves the slider, the new value is written back to the config. _InChange keeps the load
 * from being saved back as if the user had made it.
 */
namespace ZENVAREX.BackEnd.Presenters
{
    using System.Windows;
    using System.Windows.Controls;
    using AD4.AppDesigner.Core.Interfaces;
    using Contracts.Controls;
    using Contracts.DataTypes;

    //AD4.AppDesigner.Core
    public class CrossfadeTimePresenter : IInitialize
    {
        /// <summary>
        /// True while Label_IsVisibleChanged sets the slider, so Slider_ValueChanged skips saving;
        /// otherwise a clamped value would overwrite the stored one.
        /// </summary>
        private bool _InChange = false;

        private TextBlock _TextBlock;
        private Slider _Slider;

        public void Initialize(object args)
        {
            UIControls uiControls = (UIControls)args;

            _Slider= uiControls.CrossfadeTimeSlider;
            _TextBlock = uiControls.CrossfadeTimeTextBlock;

            _TextBlock.IsVisibleChanged +=
                new System.Windows.DependencyPropertyChangedEventHandler(
                Label_IsVisibleChanged);

            _Slider.ValueChanged +=
                new System.Windows.RoutedPropertyChangedEventHandler<double>(
                    Slider_ValueChanged);
        }

        private void Slider_ValueChanged(object sender,
            RoutedPropertyChangedEventArgs<double> e)
        {
            if (!_InChange)
            {
                double value = _Slider.Value;
                SetLabelContent(value);
                AppConfig.Instance.SetValue("PlayerCrossFadeTime", value);
            }
        }

        private void Label_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged also fires when the block is hidden; values are loaded only when it
            // becomes visible.
            if (_TextBlock.IsVisible)
            {
                _InChange = true;
                double value = AppConfig.Instance.GetValueAsDouble("PlayerCrossFadeTime");
                // For example, a stored 12 with a slider maximum of 10 shows as 10, while the
                // config keeps 12 because saving is suppressed.
                if (value > _Slider.Maximum) value = _Slider.Maximum;
                else if (value < _Slider.Minimum) value = _Slider.Minimum;
                _Slider.Value = value;
                SetLabelContent(value);
                _InChange = false;
            }
        }

        private void SetLabelContent(double value)
        {
            // "F2" keeps two decimals, so 2.5 is shown as "2.50 sec".
            _TextBlock.Text = string.Format("{0} sec", value.ToString("F2"));
        }
    }
}
