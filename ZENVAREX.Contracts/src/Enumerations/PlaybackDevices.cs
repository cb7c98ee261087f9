/*
 * Chooses between the monitor playback device and the left or right player's device.
 */
namespace ZENVAREX.Contracts.Enumerations
{
    public enum PlaybackDevices
    {
        MonitorPlaybackDevice,
        LeftOrRightPlayerPlaybackDevice
    }
}
