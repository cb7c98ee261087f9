/*
 * Holds two SinglePlayerOptions, left and right, plus a row definition and a button; neither
 * player holder is created here.
 */
namespace ZENVAREX.Contracts.Controls
{
    using System.Windows.Controls;

    public class PlayersOptions
    {
        public SinglePlayerOptions LeftPlayerControls { get; set; }
        public SinglePlayerOptions RightPlayerControls { get; set; }
        public RowDefinition GridRowDefinition { get; set; }
        public Button WaveFormActiveButton { get; set; }
    }
}
