/*
 * Turns a TrackInfo into a HistoryItem and raises it on Out_Output. Path, artist, album and title
 * come from the track's song info, with fallbacks taken from the path when a tag is empty. The
 * remaining fields are looked up in T_CATALOGITEM by exact path; if no row matches, they get
 * zeros, an empty genre and today's date. Duration, cue points and gain come from the track in
 * both cases. Out_Output is raised without a null check, so a handler must be attached before
 * In_Input is called.
 */
using System;
using System.Data;

using ZENVAREX.Contracts.DataTypes;

using ZENVAREX.BackEnd.Helpers;

namespace ZENVAREX.BackEnd.Converters
{
    public class TrackInfoToHistoryItemConverter
    {
        #region Public Events

        public event Action<HistoryItem> Out_Output;

        #endregion Public Events

        #region Public Methods

        public void In_Input(TrackInfo trackInfo)
        {
            var lResult = new HistoryItem();

            lResult.ID = 0;
            // DateTime.Today holds today's date with the time at midnight, not the current time.
            lResult.NewDat = DateTime.Today;
            lResult.PathFileName = trackInfo.BassInfoInstance.SongInfoInstance.PathFileName;

            // This is the whole directory path, not only the folder name: "C:\Music\Band\song.mp3"
            // gives "C:\Music\Band", and that string becomes the artist and album when their tags
            // are empty.
            var lParentFolder = System.IO.Path.GetDirectoryName(lResult.PathFileName);

            if (string.IsNullOrEmpty(trackInfo.BassInfoInstance.SongInfoInstance.Artist))
                lResult.Artist = lParentFolder;
            else
                lResult.Artist = trackInfo.BassInfoInstance.SongInfoInstance.Artist;

            if (string.IsNullOrEmpty(trackInfo.BassInfoInstance.SongInfoInstance.Album))
                lResult.Album = lParentFolder;
            else lResult.Album = trackInfo.BassInfoInstance.SongInfoInstance.Album;

            // With an empty title, "C:\Music\Band\song.mp3" gives the title "song".
            if (string.IsNullOrEmpty(trackInfo.BassInfoInstance.SongInfoInstance.Title))
                lResult.Title = System.IO.Path.GetFileNameWithoutExtension(lResult.PathFileName);
            else lResult.Title = trackInfo.BassInfoInstance.SongInfoInstance.Title;


            using IDbCommand lCmdSelectFromDB = ZENVAREX.BackEnd.Helpers.Database.Instance.GetCommand();

            lCmdSelectFromDB.CommandText = "SELECT " +
            "ID, " +
            "GENRE, " +
            "TRACK, " +
            "YEAR, " +
            "BEATSPERMINUTE, " +
            "BITRATE, " +
            "SAMPLERATE, " +
            "CUEINBYTES, " +
            "CUEOUTBYTES, " +
            "GAINFACTOR, " +
            "MODDAT, " +
            "ALBUMART " +
            "FROM T_CATALOGITEM " +
            "WHERE (PATHFILENAME = :pathFileName)";

            // The path is bound as a parameter rather than pasted into the SQL, so quotes or other
            // special characters in a file name need no escaping.
            IDbDataParameter lValuePathFileName = lCmdSelectFromDB.CreateParameter();
            lValuePathFileName.DbType = DbType.String;
            lValuePathFileName.Direction = ParameterDirection.Input;
            lValuePathFileName.ParameterName = ":pathFileName";
            lValuePathFileName.Value = lResult.PathFileName;
            lCmdSelectFromDB.Parameters.Add(lValuePathFileName);

            using IDataReader lReader = lCmdSelectFromDB.ExecuteReader();

            // Only the first matching row is read; any further rows with the same path are
            // ignored.
            if (lReader.Read())
            {
                // Only GENRE and ALBUMART are checked for DBNull; TRACK, YEAR, BEATSPERMINUTE,
                // SAMPLERATE, BITRATE and MODDAT must hold values, because Convert.ToInt32 and
                // Convert.ToDateTime throw on DBNull.
                if (lReader["GENRE"] is System.DBNull) lResult.Genre = string.Empty;
                else lResult.Genre = lReader["GENRE"].ToString();

                lResult.Track = Convert.ToInt32(lReader["TRACK"]);
                lResult.Year = Convert.ToInt32(lReader["YEAR"]);
                lResult.BeatsPerMinute = Convert.ToInt32(lReader["BEATSPERMINUTE"]);
                lResult.SampleRate = Convert.ToInt32(lReader["SAMPLERATE"]);
                lResult.BitRate = Convert.ToInt32(lReader["BITRATE"]);
                lResult.Duration = trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds;
                lResult.ModDat = Convert.ToDateTime(lReader["MODDAT"]);

                if (lReader["ALBUMART"] is DBNull) lResult.AlbumArtBytes = null;
                else lResult.AlbumArtBytes = (byte[])lReader["ALBUMART"];

                // Cue points and gain are copied from the track, not from the CUEINBYTES,
                // CUEOUTBYTES and GAINFACTOR columns of the row.
                lResult.CueInInBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InBytes;
                lResult.CueOutInBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InBytes;
                lResult.GainFactor = trackInfo.BassInfoInstance.SongInfoInstance.GainFactor;
            }
            else
            {
                // With no catalog row, the numeric fields are zero and ModDat is today, while
                // duration, cues and gain still come from the track.
                lResult.Genre = string.Empty;
                lResult.Track = 0;
                lResult.Year = 0;
                lResult.BeatsPerMinute = 0;
                lResult.SampleRate = 0;
                lResult.BitRate = 0;
                lResult.Duration = trackInfo.BassInfoInstance.SongInfoInstance.Duration.InSeconds;
                lResult.ModDat = DateTime.Today;
                lResult.AlbumArtBytes = null;
                lResult.CueInInBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueIn.InBytes;
                lResult.CueOutInBytes = trackInfo.BassInfoInstance.SongInfoInstance.CueOut.InBytes;
                lResult.GainFactor = trackInfo.BassInfoInstance.SongInfoInstance.GainFactor;
            }
            // The reader is closed before the event is raised, so handlers run after the query has
            // finished.
            lReader.Close();

            this.Out_Output(lResult);
        }

        #endregion Public Methods
    }
}
