/*
 * Loads all T_HISTORYITEM rows of one NEWDAT day in ID order, maps each into a HistoryItem and
 * emits the list on Out_HistoryItems, even when it is empty. The reader indexes follow the column
 * order of the SELECT. Stored album art is decoded by ByteToBitmapImage into a frozen BitmapImage;
 * damaged images are logged and left null.
 */
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Media.Imaging;

namespace ZENVAREX.BackEnd.Parts
{
    /// <summary>
    /// Lädt die Liste der Historie-Items aus der Datenbank.
    /// </summary>
    public class HistoryItemLoader
    {
        #region Events

        public event Action<IEnumerable<HistoryItem>> Out_HistoryItems;

        #endregion

        #region Input-Pins

        public void In_HistoryDateInfo(DateTime historyDateInfo)
        {
            using var historyItemCommand = Database.Instance.GetCommand();
            // The reader indexes below depend on this column order, so adding or moving a column
            // means shifting every index after it.
            historyItemCommand.CommandText = "SELECT ID, NEWDAT, PATHFILENAME, ARTIST, ALBUM, TITLE, GENRE, TRACK, YEAR, BEATSPERMINUTE, SAMPLERATE, BITRATE, DURATION, MODDAT, ALBUMART, CUEINBYTES, CUEOUTBYTES, GAINFACTOR FROM T_HISTORYITEM WHERE (NEWDAT = :newDat) ORDER BY ID";
            var historyDatParameter = historyItemCommand.CreateParameter();
            historyDatParameter.DbType = DbType.Date;
            historyDatParameter.Direction = ParameterDirection.Input;
            historyDatParameter.ParameterName = ":newDat";
            historyDatParameter.Value = historyDateInfo;
            historyItemCommand.Parameters.Add(historyDatParameter);
            using var reader = historyItemCommand.ExecuteReader();
            var historyItems = new List<HistoryItem>();
            while (reader.Read())
            {
                var result = new HistoryItem();
                historyItems.Add(result);
                result.ID = Convert.ToInt32(reader[0]);
                // NewDat comes from the requested day rather than column 1, so every item of one
                // call carries exactly the DateTime passed in.
                result.NewDat = historyDateInfo;
                result.PathFileName = reader[2].ToString();
                if (reader[3] is DBNull)
                    result.Artist = string.Empty;
                else
                    result.Artist = reader[3].ToString();
                if (reader[4] is DBNull)
                    result.Album = string.Empty;
                else
                    result.Album = reader[4].ToString();
                if (reader[5] is DBNull)
                    result.Title = string.Empty;
                else
                    result.Title = reader[5].ToString();
                if (reader[6] is DBNull)
                    result.Genre = string.Empty;
                else
                    result.Genre = reader[6].ToString();
                // The numeric columns have no DBNull check, and Convert on DBNull throws
                // InvalidCastException. These columns must therefore be filled on every row, as
                // HistoryItemInserter does.
                result.Track = Convert.ToInt32(reader[7]);
                result.Year = Convert.ToInt32(reader[8]);
                result.BeatsPerMinute = Convert.ToInt32(reader[9]);
                result.SampleRate = Convert.ToInt32(reader[10]);
                result.BitRate = Convert.ToInt32(reader[11]);
                result.Duration = Convert.ToDouble(reader[12]);
                result.ModDat = Convert.ToDateTime(reader[13]);
                // Without stored art, AlbumArtBytes and AlbumArt both stay null. Otherwise the raw
                // bytes are kept, and the decoded image may still be null.
                if (reader[14] is DBNull)
                {
                    result.AlbumArtBytes = null;
                    result.AlbumArt = null;
                }
                else
                {
                    result.AlbumArtBytes = (byte[])reader[14];
                    result.AlbumArt = ByteToBitmapImage(result.PathFileName, result.AlbumArtBytes);
                }
                result.CueInInBytes = Convert.ToInt64(reader[15]);
                result.CueOutInBytes = Convert.ToInt64(reader[16]);
                // GAINFACTOR is read as a double and narrowed to float to match GainFactor.
                result.GainFactor = (float)Convert.ToDouble(reader[17]);
            }
            reader.Close();

            Out_HistoryItems(historyItems);
        }

        #endregion

        #region Non-Public-Members

        /// <summary>
        /// Byte arrays of 100 bytes or fewer are not decoded and yield null without a log entry.
        /// For example, a 64-byte blob returns null, while a 5000-byte blob is decoded.
        /// </summary>
        private BitmapImage ByteToBitmapImage(string pathFileName, byte[] imageBytes)
        {
            if (imageBytes.Length > 100)
            {
                try
                {
                    var stream = new MemoryStream(imageBytes, 0, imageBytes.Length);
                    stream.Write(imageBytes, 0, imageBytes.Length);
                    // The Write moves Position to the end, so it is reset to 0 to let decoding
                    // start at the first byte.
                    stream.Position = 0;
                    var result = new BitmapImage();
                    result.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the BitmapImage no longer
                    // needs the stream. Freeze then lets threads other than the creating one use
                    // it.
                    result.CacheOption = BitmapCacheOption.OnLoad;
                    result.StreamSource = stream;
                    result.EndInit();
                    result.Freeze();
                    return result;
                }
                catch (Exception ex) when (ex is FileFormatException || ex is NotSupportedException)
                {
                    // Only FileFormatException and NotSupportedException are caught here; they are
                    // logged with the file path and give a null image. Any other exception
                    // propagates.
                    AppConfig.Instance.MessageLogger.LogError("AlbumArt of file '{0}' is damaged!", pathFileName);
                    return null;
                }
            }
            else
                return null;
        }

        #endregion
    }
}
