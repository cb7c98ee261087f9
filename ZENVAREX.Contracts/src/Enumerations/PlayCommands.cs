/*
 * Lists the three playback commands: play, pause and stop.
 */
namespace ZENVAREX.Contracts.Enumerations
{
    public enum PlayCommands
    {
        Play,
        Pause,
        Stop
    }
}
