/*
 * Switches both players between a tall layout and a short one. The tall layout shows the waveform,
 * elapsed and quality time and stream volume, and the short one shows album art instead. The
 * on/off flag lives in the "PlayerWaveForm" setting of AppConfig. Initialize reads that flag once,
 * and each click of the waveform button flips it and writes it back. Both paths then pass the same
 * flag to SetButtonContent and SetGridHeight, so the button icon and the row layout agree.
 * Initialize must run before any click, because it stores the controls those helpers use.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
  public class PlayerAreaPresenter : IInitialize
  {
    /// <summary>
    /// Player area controls taken from the UIControls argument in Initialize; null until then.
    /// </summary>
    private PlayersOptions _PlayersControls;

    private void buttonPlayerWaveFormActive_Click( object sender, RoutedEventArgs e )
    {
      // Inverts the stored flag so each click toggles it (true becomes false and back), and saves
      // the new value before the view is redrawn, so the setting and the view match.
      var waveFormActive = !AppConfig.Instance.GetValueAsBoolean( "PlayerWaveForm" );
      AppConfig.Instance.SetValue( "PlayerWaveForm", waveFormActive );

      SetButtonContent( waveFormActive );
      SetGridHeight( waveFormActive );
    }



    public void Initialize( object args )
    {
      // Stored first, since SetButtonContent and SetGridHeight below both read this field.
      _PlayersControls = ( (UIControls)args ).PlayerAreaControls;

      var waveFormActive = AppConfig.Instance.GetValueAsBoolean( "PlayerWaveForm" );

      SetButtonContent( waveFormActive );

      _PlayersControls.WaveFormActiveButton.Click += new RoutedEventHandler( buttonPlayerWaveFormActive_Click );

      SetGridHeight( waveFormActive );
    }



    /// <summary>
    /// Builds a fresh 35 by 16 image on each call and puts it on the button, taking the
    /// "WaveFormOn" or "WaveFormOff" bitmap from AppConfig's image table according to the flag.
    /// </summary>
    private void SetButtonContent( bool playerWaveFormIsActive )
    {
      var playerWaveFormButtonContent = new Image();

      playerWaveFormButtonContent.Width = 35;
      playerWaveFormButtonContent.Height = 16;

      if( playerWaveFormIsActive )
        playerWaveFormButtonContent.Source = AppConfig.Instance.BitmapImages[ "WaveFormOn" ];
      else
        playerWaveFormButtonContent.Source = AppConfig.Instance.BitmapImages[ "WaveFormOff" ];

      _PlayersControls.WaveFormActiveButton.Content = playerWaveFormButtonContent;
    }



    /// <summary>
    /// Sets the shared row height from a configured value, "PlayerGridRowHeightLarge" when the
    /// waveform is on and "PlayerGridRowHeightSmall" when it is off, and makes the same visibility
    /// changes on the left and right players.
    /// </summary>
    private void SetGridHeight( bool playerWaveFormIsActive )
    {
      GridLength gridLength;

      if( playerWaveFormIsActive )
      {
        gridLength = new GridLength( AppConfig.Instance.GetValueAsDouble( "PlayerGridRowHeightLarge" ) );
        _PlayersControls.GridRowDefinition.Height = gridLength;

        // In the tall row the waveform shows and album art is collapsed, while the time, quality
        // and stream volume parts are shown.
        _PlayersControls.LeftPlayerControls.PositionOptionsInstance.WaveFormControl.Visibility = Visibility.Visible;
        _PlayersControls.RightPlayerControls.PositionOptionsInstance.WaveFormControl.Visibility = Visibility.Visible;

        _PlayersControls.LeftPlayerControls.AlbumArtImageControl.Visibility = Visibility.Collapsed;
        _PlayersControls.LeftPlayerControls.ElapsedTimeStackPanel.Visibility = Visibility.Visible;
        _PlayersControls.LeftPlayerControls.QualityTimeStackPanel.Visibility = Visibility.Visible;
        _PlayersControls.LeftPlayerControls.StreamVolumeOptionsInstance.StreamVolumeSlider.Visibility = Visibility.Visible;
        _PlayersControls.LeftPlayerControls.StreamVolumeOptionsInstance.StreamVolumeLabel.Visibility = Visibility.Visible;

        _PlayersControls.RightPlayerControls.AlbumArtImageControl.Visibility = Visibility.Collapsed;
        _PlayersControls.RightPlayerControls.ElapsedTimeStackPanel.Visibility = Visibility.Visible;
        _PlayersControls.RightPlayerControls.QualityTimeStackPanel.Visibility = Visibility.Visible;
        _PlayersControls.RightPlayerControls.StreamVolumeOptionsInstance.StreamVolumeSlider.Visibility = Visibility.Visible;
        _PlayersControls.RightPlayerControls.StreamVolumeOptionsInstance.StreamVolumeLabel.Visibility = Visibility.Visible;
      }
      else
      {
        gridLength = new GridLength( AppConfig.Instance.GetValueAsDouble( "PlayerGridRowHeightSmall" ) );
        _PlayersControls.GridRowDefinition.Height = gridLength;

        // Hidden, unlike the Collapsed parts below, keeps the waveform control's layout space,
        // while Collapsed elements take no space at all.
        _PlayersControls.LeftPlayerControls.PositionOptionsInstance.WaveFormControl.Visibility = Visibility.Hidden;
        _PlayersControls.RightPlayerControls.PositionOptionsInstance.WaveFormControl.Visibility = Visibility.Hidden;

        _PlayersControls.LeftPlayerControls.AlbumArtImageControl.Visibility = Visibility.Visible;
        _PlayersControls.LeftPlayerControls.ElapsedTimeStackPanel.Visibility = Visibility.Collapsed;
        _PlayersControls.LeftPlayerControls.QualityTimeStackPanel.Visibility = Visibility.Collapsed;
        _PlayersControls.LeftPlayerControls.StreamVolumeOptionsInstance.StreamVolumeSlider.Visibility = Visibility.Collapsed;
        _PlayersControls.LeftPlayerControls.StreamVolumeOptionsInstance.StreamVolumeLabel.Visibility = Visibility.Collapsed;

        _PlayersControls.RightPlayerControls.AlbumArtImageControl.Visibility = Visibility.Visible;
        _PlayersControls.RightPlayerControls.ElapsedTimeStackPanel.Visibility = Visibility.Collapsed;
        _PlayersControls.RightPlayerControls.QualityTimeStackPanel.Visibility = Visibility.Collapsed;
        _PlayersControls.RightPlayerControls.StreamVolumeOptionsInstance.StreamVolumeSlider.Visibility = Visibility.Collapsed;
        _PlayersControls.RightPlayerControls.StreamVolumeOptionsInstance.StreamVolumeLabel.Visibility = Visibility.Collapsed;
      }
    }
  }
}
