/*
 * Wraps a SongInfo as one waitlist entry. It exposes the song's text fields, duration in seconds
 * and bit rate as read-only properties, plus a settable flag for whether the entry is loaded on a
 * player. The song is fixed by the constructor, and each forwarding property reads it live on
 * every access.
 */
using System;

namespace ZENVAREX.Contracts.DataTypes {
    /// <summary>
    /// Binary serialization of this object also serializes the wrapped SongInfo, so that type must
    /// be serializable as well.
    /// </summary>
    [Serializable]
    public class WaitListInfo {

        #region Song member

        public SongInfo Song { get; private set; }

        #endregion
        #region LoadedOnPlayer member

        public bool LoadedOnPlayer { get; set; }

        #endregion
        #region Summary member

        public string Summary { get { return Song.ToString(); } }

        #endregion
        #region Artist member

        public string Artist { get { return Song.Artist; } }

        #endregion
        #region Title member

        public string Title { get { return Song.Title; } }

        #endregion
        #region Album member

        public string Album { get { return Song.Album; } }

        #endregion
        #region Duration member

        public double Duration { get { return Song.Duration.InSeconds; } }

        #endregion
        #region Bitrate member

        public int Bitrate { get { return Song.BitRate; } }

        #endregion
        /// <summary>
        /// A null songInfo is accepted here, but every forwarding property and ToString would then
        /// throw when read.
        /// </summary>
        public WaitListInfo(SongInfo songInfo) { Song = songInfo; }
        public override string ToString() {
            return Song.ToString();
        }
    }
}
