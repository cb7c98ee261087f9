namespace ZENVAREX.Contracts.Enumerations
{
    /// <summary>
    /// NoSong is the default value, so an unset state means nothing is loaded.
    /// </summary>
    public enum PlayStates
    {
        NoSong,
        Loaded,
        Playing,
        Paused,
        Stopped,
        /// <summary>
        /// Played to the end of the file by itself.
        /// </summary>
        Ended,
        /// <summary>
        /// Playback stalled.
        /// </summary>
        Stalled
    }
}
