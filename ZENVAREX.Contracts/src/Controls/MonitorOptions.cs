/*
 * Bundles WPF controls for one area: five buttons, a Grid with its RowDefinition, and nested
 * holder objects, so the whole area can be passed around as a single value.
 */
namespace ZENVAREX.Contracts.Controls
{
    using System.Windows.Controls;

    public class MonitorOptions
    {
        public Button AppendToWaitlistButton { get; set; }
        public Button JumpToCueInPointButton { get; set; }
        public Grid MonitorGrid { get; set; }
        public RowDefinition MonitorRowDefinition { get; set; }
        public Button SetCueInPointButton { get; set; }
        public Button SetCueOutPointButton { get; set; }
        public Button SwitchOffMonitorButton { get; set; }

        /// <summary>
        /// None of these nested holders is created here, so each stays null until assigned;
        /// PlayStateOptions and the other four types also appear in SinglePlayerOptions.
        /// </summary>
        public PeakLevelOptions PeakLevelOptionsInstance { get; set; }
        public PlayStateOptions PlayStateOptionsInstance { get; set; }
        public PositionOptions PositionOptionsInstance { get; set; }
        public StreamVolumeOptions StreamVolumeOptionsInstance { get; set; }
        public SongInfoOptions SongInfoAreaControls { get; set; }
    }
}
