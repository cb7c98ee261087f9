/*
 * Pairs the PlayPauseButton and StopButton references; MonitorOptions and SinglePlayerOptions each
 * nest one of these.
 */
namespace ZENVAREX.Contracts.Controls
{
    using System.Windows.Controls;

    public class PlayStateOptions
    {
        public Button PlayPauseButton { get; set; }
        public Button StopButton { get; set; }
    }
}
