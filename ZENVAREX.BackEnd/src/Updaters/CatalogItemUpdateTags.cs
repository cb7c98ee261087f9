/*
 * Refreshes the tag columns of each given catalog row in one transaction, reusing a single UPDATE
 * command whose parameters are created once and refilled per song. For each song, a progress
 * message goes out, FillTagsOfCatalogItem sets the item's properties, and those properties are
 * copied into the parameters before the row is written. After the commit, a null message follows
 * the progress reports and the folder goes on with the same list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ZENVAREX.BackEnd.AbstractBaseClasses;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Attributes;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Updaters
{
    /// <summary>
    /// Reads the tags and album art of each song from its file and writes them into its catalog
    /// row; the modification date is left to CatalogItemUpdateModDat, the last step.
    /// </summary>
    public class CatalogItemUpdateTags : FillTagsBase
    {
        public void In_Input(RootFolder rootFolder, List<CatalogItem> catalogItems)
        {
            var msg = new CatalogInfoMsg();
            msg.Message = string.Format("Reading tags of catalog '{0}' (Current / Total)", rootFolder.Caption);
            msg.Total = catalogItems.Count;

            using IDbTransaction transaction = Database.Instance.BeginTransaction();
            IDbCommand cmd = Database.Instance.GetCommand();
            cmd.CommandText = "UPDATE T_CATALOGITEM SET ARTIST = :artist, ALBUM = :album, TITLE = :title, DURATION = :duration, GENRE = :genre, " +
                              "TRACK = :track, YEAR = :year, BEATSPERMINUTE = :beatsPerMinute, BITRATE = :bitRate, SAMPLERATE = :sampleRate, " +
                              "ALBUMART = :albumArt WHERE (ID = :id);";
            // The parameter objects are kept so the loop only has to change their Value before
            // each execution.
            IDbDataParameter artist = cmd.AddParameter(":artist", DbType.String);
            IDbDataParameter album = cmd.AddParameter(":album", DbType.String);
            IDbDataParameter title = cmd.AddParameter(":title", DbType.String);
            IDbDataParameter duration = cmd.AddParameter(":duration", DbType.Double);
            IDbDataParameter genre = cmd.AddParameter(":genre", DbType.String);
            IDbDataParameter track = cmd.AddParameter(":track", DbType.Int32);
            IDbDataParameter year = cmd.AddParameter(":year", DbType.Int32);
            IDbDataParameter beatsPerMinute = cmd.AddParameter(":beatsPerMinute", DbType.Int32);
            IDbDataParameter bitRate = cmd.AddParameter(":bitRate", DbType.Int32);
            IDbDataParameter sampleRate = cmd.AddParameter(":sampleRate", DbType.Int32);
            IDbDataParameter albumArt = cmd.AddParameter(":albumArt", DbType.Binary);
            IDbDataParameter id = cmd.AddParameter(":id", DbType.Int32);

            foreach (CatalogItem item in catalogItems)
            {
                // The same message object is sent every time with Current counting up; with three
                // songs it reports 1/3, 2/3 and then 3/3.
                msg.Current++;
                Out_CatalogInfoMsg(msg);

                // This call has to come before the assignments below, because they read the
                // properties it fills.
                FillTagsOfCatalogItem(item);

                // The cast to object lets ?? mix a string with DBNull, so a missing tag writes
                // NULL instead of failing.
                artist.Value = (object)item.Artist ?? DBNull.Value;
                album.Value = (object)item.Album ?? DBNull.Value;
                title.Value = (object)item.Title ?? DBNull.Value;
                duration.Value = item.Duration;
                genre.Value = (object)item.Genre ?? DBNull.Value;
                track.Value = item.Track;
                year.Value = item.Year;
                beatsPerMinute.Value = item.BeatsPerMinute;
                bitRate.Value = item.BitRate;
                sampleRate.Value = item.SampleRate;
                albumArt.Value = (object)item.AlbumArtBytes ?? DBNull.Value;
                id.Value = item.ID;
                cmd.ExecuteNonQuery();
            }

            transaction.Commit();

            Out_CatalogInfoMsg(null);

            // The list is passed on as it is, its items now holding the tag values just written.
            Out_Output(rootFolder, catalogItems);
        }

        /// <summary>
        /// Both events start with an empty delegate, so raising them without subscribers does not
        /// throw.
        /// </summary>
        [Output(typeof(CatalogInfoMsg))]
        public event Action<CatalogInfoMsg> Out_CatalogInfoMsg = delegate { };

        [Output(typeof(RootFolder), typeof(List<CatalogItem>))]
        public event Action<RootFolder, List<CatalogItem>> Out_Output = delegate { };
    }
}
