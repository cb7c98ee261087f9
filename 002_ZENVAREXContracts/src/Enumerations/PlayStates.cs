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
        Stopped
    }
}
