/*
 * Tests the play history in T_HISTORYITEM. It covers recording a played track and listing its
 * date, storing the gain factor as a number under a comma-decimal culture, a failed insert not
 * blocking the next one, and deleting single items and whole dates. Record attaches the inserter
 * before the list, and handlers run in the order they were attached, so each returned item has
 * already been written and its ID can be used in queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Xunit;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Deleters;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.BackEnd.Inserters;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Updaters;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.Tests
{
    public class HistoryTests
    {
        private static TrackInfo Track(string path)
        {
            // The duration and cue-in are the 61.5 and 64000 that the recording test expects in
            // the DURATION and CUEINBYTES columns.
            var song = new SongInfo(path) { Artist = "Artist", Title = "Title" };
            song.Duration.InSeconds = 61.5;
            song.CueIn.InBytes = 64000;
            return new TrackInfo(new BassInfo(song, 1));
        }

        /// <summary>
        /// Records the tracks as HistoryItemAddFlow does.
        /// </summary>
        private static List<HistoryItem> Record(params TrackInfo[] tracks)
        {
            var items = new List<HistoryItem>();
            var converter = new TrackInfoToHistoryItemConverter();
            var inserter = new HistoryItemInserter();
            converter.Out_Output += inserter.In_Input;
            converter.Out_Output += items.Add;
            foreach (var track in tracks) converter.In_Input(track);
            return items;
        }

        [Fact]
        public void PlayedSong_IsRecordedUnderToday()
        {
            TestSupport.UseConfig();
            var item = Record(Track("/music/played.wav"))[0];

            var dates = new List<DateTime>();
            var dateLoader = new HistoryDateInfoLoader();
            dateLoader.Out_HistoryDateInfos += dates.AddRange;
            // The loader is expected to list exactly one date: today, when the track was just
            // recorded.
            dateLoader.In_Input();

            Assert.Equal(new[] { DateTime.Today }, dates);
            var row = TestSupport.Rows("SELECT TITLE, DURATION, CUEINBYTES FROM T_HISTORYITEM WHERE ID = :p0", item.ID)[0];
            Assert.Equal(new object[] { "Title", 61.5, 64000L }, row);
        }

        [Fact]
        public void Gain_IsStoredAsANumber_WhateverTheCulture()
        {
            TestSupport.UseConfig();
            var track = Track("/music/gain.wav");
            track.BassInfoInstance.SongInfoInstance.GainFactor = 1.25f;
            TestSupport.Rows("INSERT INTO T_CATALOGITEM (PATHFILENAME) VALUES (:p0)", "/music/gain.wav");
            var updater = new CatalogItemCuePointUpdater();
            // The updater's output is not checked here; the empty handler only gives Out_Output a
            // subscriber.
            updater.Out_Output += (ids, t) => { };
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German formatting writes 1.25 as "1,25", yet both the history row and the catalog
            // row must still hold the number 1.25. The culture is restored in finally, so later
            // tests run under the old one.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var item = Record(track)[0];
                updater.In_Input(track);
                Assert.Equal(1.25, TestSupport.Rows("SELECT GAINFACTOR FROM T_HISTORYITEM WHERE ID = :p0", item.ID)[0][0]);
                Assert.Equal(1.25, TestSupport.Rows("SELECT GAINFACTOR FROM T_CATALOGITEM WHERE PATHFILENAME = :p0", "/music/gain.wav")[0][0]);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FailedRecord_IsRolledBack_AndTheNextSongIsCommitted()
        {
            TestSupport.UseConfig();
            // A song with no path breaks the table's NOT NULL rule.
            Assert.ThrowsAny<Exception>(() => new HistoryItemInserter().In_Input(new HistoryItem { NewDat = DateTime.Today }));
            var item = Record(Track("/music/after-failure.wav"))[0];

            using IDbConnection other = Database.Instance.OpenConnection();
            Assert.Equal(1L, TestSupport.Rows(other.CreateCommand(), "SELECT COUNT(*) FROM T_HISTORYITEM WHERE ID = :p0", item.ID)[0][0]);
        }

        [Fact]
        public void DeletingSongsAndADate_RemovesThemFromTheHistory()
        {
            TestSupport.UseConfig();
            var items = Record(Track("/music/a.wav"), Track("/music/b.wav"));

            var deleter = new HistoryItemsDeleter();
            deleter.Out_Output += _ => { };
            // Deleting the first item must leave the second one in place.
            deleter.In_Input(new[] { items[0] });
            Assert.Empty(TestSupport.Rows("SELECT ID FROM T_HISTORYITEM WHERE ID = :p0", items[0].ID));
            Assert.Single(TestSupport.Rows("SELECT ID FROM T_HISTORYITEM WHERE ID = :p0", items[1].ID));

            var dateDeleter = new HistoryDateInfoDeleter();
            dateDeleter.Out_Output += () => { };
            // Both items were recorded today, so deleting the date empties the table.
            dateDeleter.In_Input(DateTime.Today);
            Assert.Empty(TestSupport.Rows("SELECT ID FROM T_HISTORYITEM"));
        }
    }
}
