/*
 * Collects one player's WPF controls: an edit button, a dock panel, an image and two stack panels,
 * plus five nested holders that group further controls by role.
 */
namespace ZENVAREX.Contracts.Controls
{
    using System.Windows.Controls;

    public class SinglePlayerOptions
    {
        public Button EditTrackButton { get; set; }
        public DockPanel PlayerDockPanel { get; set; }
        public Image AlbumArtImageControl { get; set; }
        public StackPanel ElapsedTimeStackPanel { get; set; }
        public StackPanel QualityTimeStackPanel { get; set; }

        /// <summary>
        /// These nested holder types are the same ones MonitorOptions carries, so a method taking
        /// one of them can be handed either object's instance; none is instantiated here.
        /// </summary>
        public SongInfoOptions SongInfoOptionsInstance { get; set; }
        public PlayStateOptions PlayStateOptionsInstance { get; set; }
        public PeakLevelOptions PeakLevelOptionsInstance { get; set; }
        public StreamVolumeOptions StreamVolumeOptionsInstance { get; set; }
        public PositionOptions PositionOptionsInstance { get; set; }
    }
}
