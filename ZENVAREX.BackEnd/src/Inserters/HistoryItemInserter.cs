/*
 * Writes one HistoryItem as a new T_HISTORYITEM row and stores the row ID the database assigns
 * back into the item's ID. The INSERT and a SELECT of last_insert_rowid() share one command text
 * inside a transaction, so ExecuteScalar yields the new ID. Each column gets its own typed input
 * parameter named after a placeholder in the VALUES list. No event is raised; callers see the
 * result only through the changed HistoryItem.
 */
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System.Data;

namespace ZENVAREX.BackEnd.Inserters
{
    /// <summary>
    /// Hinzufügen eines HistoryItem zur Historyliste.
    /// </summary>
    public class HistoryItemInserter
    {
        /// <summary>
        /// historyItem must not be null, since every parameter reads one of its properties. Its
        /// current ID is ignored, because ID is not in the column list.
        /// </summary>
        public void In_Input(HistoryItem historyItem)
        {
            // The using declaration disposes the transaction at method end. If any step throws
            // before Commit, the insert is not committed and ID keeps its old value.
            using var historyInsertTransaction = Database.Instance.BeginTransaction();
            var historyInsertCommand = Database.Instance.GetCommand();
            historyInsertCommand.CommandText = "INSERT INTO T_HISTORYITEM (NEWDAT, PATHFILENAME, ARTIST, ALBUM, TITLE, GENRE, TRACK, YEAR, BEATSPERMINUTE, SAMPLERATE, BITRATE, DURATION, MODDAT, ALBUMART, CUEINBYTES, CUEOUTBYTES, GAINFACTOR) ";
            // SELECT last_insert_rowid() returns the ID just generated on this connection, so it
            // must run right after the INSERT in the same command.
            historyInsertCommand.CommandText += "VALUES (:newDat, :pathFileName, :artist, :album, :title, :genre, :track, :year, :beatsPerMinute, :sampleRate, :bitRate, :duration, :modDat, :albumArt, :cueInBytes, :cueOutBytes, :gainFactor); SELECT last_insert_rowid() as ID;";

            // NEWDAT is bound as DbType.Date, the same type HistoryItemLoader uses when it selects
            // rows by this column.
            var newDatParameter = historyInsertCommand.CreateParameter();
            newDatParameter.DbType = DbType.Date;
            newDatParameter.Direction = ParameterDirection.Input;
            newDatParameter.ParameterName = ":newDat";
            newDatParameter.Value = historyItem.NewDat;
            historyInsertCommand.Parameters.Add(newDatParameter);

            // Each parameter name repeats its placeholder in CommandText, leading colon included.
            // Renaming a placeholder means renaming its parameter too.
            var pathFileNameParameter = historyInsertCommand.CreateParameter();
            pathFileNameParameter.DbType = DbType.String;
            pathFileNameParameter.Direction = ParameterDirection.Input;
            pathFileNameParameter.ParameterName = ":pathFileName";
            pathFileNameParameter.Value = historyItem.PathFileName;
            historyInsertCommand.Parameters.Add(pathFileNameParameter);

            // Artist, Album, Title and Genre are passed as they are; HistoryItemLoader turns NULL
            // in these columns back into empty strings.
            var artistParameter = historyInsertCommand.CreateParameter();
            artistParameter.DbType = DbType.String;
            artistParameter.Direction = ParameterDirection.Input;
            artistParameter.ParameterName = ":artist";
            artistParameter.Value = historyItem.Artist;
            historyInsertCommand.Parameters.Add(artistParameter);

            var albumParameter = historyInsertCommand.CreateParameter();
            albumParameter.DbType = DbType.String;
            albumParameter.Direction = ParameterDirection.Input;
            albumParameter.ParameterName = ":album";
            albumParameter.Value = historyItem.Album;
            historyInsertCommand.Parameters.Add(albumParameter);

            var titleParameter = historyInsertCommand.CreateParameter();
            titleParameter.DbType = DbType.String;
            titleParameter.Direction = ParameterDirection.Input;
            titleParameter.ParameterName = ":title";
            titleParameter.Value = historyItem.Title;
            historyInsertCommand.Parameters.Add(titleParameter);

            var genreParameter = historyInsertCommand.CreateParameter();
            genreParameter.DbType = DbType.String;
            genreParameter.Direction = ParameterDirection.Input;
            genreParameter.ParameterName = ":genre";
            genreParameter.Value = historyItem.Genre;
            historyInsertCommand.Parameters.Add(genreParameter);

            // Track, Year, BeatsPerMinute, SampleRate and BitRate are bound as 32-bit integers and
            // read back with Convert.ToInt32.
            var trackParameter = historyInsertCommand.CreateParameter();
            trackParameter.DbType = DbType.Int32;
            trackParameter.Direction = ParameterDirection.Input;
            trackParameter.ParameterName = ":track";
            trackParameter.Value = historyItem.Track;
            historyInsertCommand.Parameters.Add(trackParameter);

            var yearParameter = historyInsertCommand.CreateParameter();
            yearParameter.DbType = DbType.Int32;
            yearParameter.Direction = ParameterDirection.Input;
            yearParameter.ParameterName = ":year";
            yearParameter.Value = historyItem.Year;
            historyInsertCommand.Parameters.Add(yearParameter);

            var beatsPerMinuteParameter = historyInsertCommand.CreateParameter();
            beatsPerMinuteParameter.DbType = DbType.Int32;
            beatsPerMinuteParameter.Direction = ParameterDirection.Input;
            beatsPerMinuteParameter.ParameterName = ":beatsPerMinute";
            beatsPerMinuteParameter.Value = historyItem.BeatsPerMinute;
            historyInsertCommand.Parameters.Add(beatsPerMinuteParameter);

            var sampleRateParameter = historyInsertCommand.CreateParameter();
            sampleRateParameter.DbType = DbType.Int32;
            sampleRateParameter.Direction = ParameterDirection.Input;
            sampleRateParameter.ParameterName = ":sampleRate";
            sampleRateParameter.Value = historyItem.SampleRate;
            historyInsertCommand.Parameters.Add(sampleRateParameter);

            var bitRateParameter = historyInsertCommand.CreateParameter();
            bitRateParameter.DbType = DbType.Int32;
            bitRateParameter.Direction = ParameterDirection.Input;
            bitRateParameter.ParameterName = ":bitRate";
            bitRateParameter.Value = historyItem.BitRate;
            historyInsertCommand.Parameters.Add(bitRateParameter);

            var durationParameter = historyInsertCommand.CreateParameter();
            durationParameter.DbType = DbType.Double;
            durationParameter.Direction = ParameterDirection.Input;
            durationParameter.ParameterName = ":duration";
            durationParameter.Value = historyItem.Duration;
            historyInsertCommand.Parameters.Add(durationParameter);

            var modDatParameter = historyInsertCommand.CreateParameter();
            modDatParameter.DbType = DbType.DateTime;
            modDatParameter.Direction = ParameterDirection.Input;
            modDatParameter.ParameterName = ":modDat";
            modDatParameter.Value = historyItem.ModDat;
            historyInsertCommand.Parameters.Add(modDatParameter);

            // HistoryItemLoader decodes these raw image bytes into a BitmapImage only when there
            // are more than 100 of them.
            var albumArtParameter = historyInsertCommand.CreateParameter();
            albumArtParameter.DbType = DbType.Binary;
            albumArtParameter.Direction = ParameterDirection.Input;
            albumArtParameter.ParameterName = ":albumArt";
            albumArtParameter.Value = historyItem.AlbumArtBytes;
            historyInsertCommand.Parameters.Add(albumArtParameter);

            // Both cue values are bound as Int64 and read back with Convert.ToInt64, so values
            // beyond the Int32 range are kept.
            var cueInBytesParameter = historyInsertCommand.CreateParameter();
            cueInBytesParameter.DbType = DbType.Int64;
            cueInBytesParameter.Direction = ParameterDirection.Input;
            cueInBytesParameter.ParameterName = ":cueInBytes";
            cueInBytesParameter.Value = historyItem.CueInInBytes;
            historyInsertCommand.Parameters.Add(cueInBytesParameter);

            var cueOutBytesParameter = historyInsertCommand.CreateParameter();
            cueOutBytesParameter.DbType = DbType.Int64;
            cueOutBytesParameter.Direction = ParameterDirection.Input;
            cueOutBytesParameter.ParameterName = ":cueOutBytes";
            cueOutBytesParameter.Value = historyItem.CueOutInBytes;
            historyInsertCommand.Parameters.Add(cueOutBytesParameter);

            // GainFactor is bound as DbType.Single; the loader reads it as a double and casts it
            // back to float.
            var gainFactorParameter = historyInsertCommand.CreateParameter();
            gainFactorParameter.DbType = DbType.Single;
            gainFactorParameter.Direction = ParameterDirection.Input;
            gainFactorParameter.ParameterName = ":gainFactor";
            gainFactorParameter.Value = historyItem.GainFactor;
            historyInsertCommand.Parameters.Add(gainFactorParameter);

            // ExecuteScalar runs both statements and returns the first value of the first result
            // set. The INSERT produces no result set, so that value is the ID from the SELECT.
            var result = historyInsertCommand.ExecuteScalar();
            historyInsertTransaction.Commit();
            // The ID is set only after Commit succeeds. Convert.ToInt32 narrows the returned row
            // ID and throws OverflowException above Int32.MaxValue.
            historyItem.ID = System.Convert.ToInt32(result);
        }
    }
}
