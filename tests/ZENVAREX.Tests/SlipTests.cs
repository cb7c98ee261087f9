/*
 * Checks wait-list edits and deck fading, using real BASS playback of generated WAV files. The
 * wait-list tests hand a list to WaitListCache and compare item order after each move or insert.
 * The fader tests first load settings through TestSupport.UseConfig. They then feed a TrackInfo to
 * a fader through a TrackInfoCache, start playback with PlayStateChanger, and poll the fade state
 * and channel levels. All tests run one after another on the same output device.
 */
using System;
using System.Linq;
using System.Threading;
using Xunit;
using Un4seen.Bass;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Changers;
using ZENVAREX.BackEnd.Faders;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.Tests
{
    /// <summary>
    /// Faults once written into the jobs' rules.
    /// </summary>
    public class SlipTests
    {
        /// <summary>
        /// A track over the 30 s the faders need, opened on the stand-in's first output.
        /// </summary>
        private static TrackInfo OpenLongTrack()
        {
            // Device 1 is opened under the name "SlipTests", the same name that the stream and
            // length calls below pass.
            var bassWrapper = new BassWrapper();
            bassWrapper.InitPlaybackDevice("SlipTests", 1);
            // A low 1000 Hz sample rate keeps the 32 s file small.
            var song = new SongInfo(TestSupport.WriteWav("long.wav", 32, 0.5, 1000));
            var bassInfo = new BassInfo(song, bassWrapper.GetStream("SlipTests", song));
            // Duration is read from the opened stream so that PlayNearTheEnd can seek relative to
            // the track's end.
            song.Duration = bassWrapper.GetLength("SlipTests", bassInfo.Stream);
            return new TrackInfo(bassInfo);
        }

        /// <summary>
        /// Builds songs with the given names under the root path and gives the list to a
        /// WaitListCache. The tests then call fresh WaitListCache objects and check this same list,
        /// so they rely on the cache keeping the list beyond this one object.
        /// </summary>
        private static ObservableRangeCollection<WaitListInfo> CachedWaitList(params string[] names)
        {
            var list = new ObservableRangeCollection<WaitListInfo>();
            foreach (string name in names) list.Add(new WaitListInfo(new SongInfo("/" + name)));
            new WaitListCache().In_WaitListItems(list);
            return list;
        }

        [Fact]
        public void SongsDroppedOnTheFirstRow_GoBeforeIt()
        {
            var list = CachedWaitList("a.wav");
            var dropped = new WaitListInfo(new SongInfo("/b.wav"));

            new WaitListCache().In_InsertBeforeItem(new[] { dropped }, list[0]);

            // The drop target is the first row, so the new song must take index 0 and push a.wav
            // to index 1.
            Assert.Same(dropped, list[0]);
        }

        [Fact]
        public void SongsDroppedOnOneOfThemselves_StayWhereTheyAre()
        {
            var list = CachedWaitList("a", "b", "c", "d");
            var before = list.ToArray();

            // b and c are dropped onto b, one of the moved songs, and the move must leave a, b, c,
            // d as they were.
            new WaitListCache().In_MoveBeforeItem(new[] { list[1], list[2] }, list[1]);

            Assert.Equal(before, list);
        }

        [Fact]
        public void SongsMovedToTheFront_KeepTheirOrder()
        {
            var list = CachedWaitList("a", "b", "c", "d");
            var (a, b, c, d) = (list[0], list[1], list[2], list[3]);

            // A null target moves the songs to the front; a and b already lead, so the order stays
            // a, b, c, d.
            new WaitListCache().In_MoveBeforeItem(new[] { a, b }, null);
            Assert.Equal(new[] { a, b, c, d }, list);
            // Moving a and c to the front puts them first in the order given and leaves b and d
            // behind: a, c, b, d.
            new WaitListCache().In_MoveBeforeItem(new[] { a, c }, null);
            Assert.Equal(new[] { a, c, b, d }, list);
        }

        [Fact]
        public void FadeIn_LastsTheCrossfadeTime()
        {
            TestSupport.UseConfig("PlayerCrossFadeTime", "60");
            var track = OpenLongTrack();
            var cache = new TrackInfoCache();
            var fader = new PlayerInFader();
            // The cache is wired in and Initialize is called before the track is pushed. The
            // play-state handler is hooked so that any play-state change the fader raises is
            // carried out by a PlayStateChanger.
            fader.In_TrackInfoCache(cache);
            fader.Initialize(null);
            fader.Out_ChangePlayState += new PlayStateChanger().In_ChangePlayState;
            cache.In_TrackInfo(track);

            fader.In_StartToFadeIn();
            // After 250 ms the fade must still be running, because it should last the configured
            // crossfade time rather than end at once.
            Thread.Sleep(250);

            Assert.Equal(FadeStates.FadingIn, track.CurrentFadingState);
            Assert.False(track.FadeInDone);
            // WaitFor polls every 20 ms, for up to five seconds, until the fade reports done.
            Assert.True(TestSupport.WaitFor(() => track.FadeInDone));
            Assert.Equal(FadeStates.NoFading, track.CurrentFadingState);
            // Stops the stream so it does not keep sounding into later tests.
            Bass.BASS_ChannelStop(track.BassInfoInstance.Stream);
        }

        /// <summary>
        /// Plays a long track from 1.5 s before its end on a deck's out fader; the time its
        /// fade-out starts goes to the action.
        /// </summary>
        private static TrackInfo PlayNearTheEnd(string autoFade, Action<DateTime> fadeOutStarted)
        {
            // Cue play is off here; only the auto-fade setting differs between the two callers.
            TestSupport.UseConfig("PlayerCrossFadeTime", "140", "PlayerAutoFade", autoFade, "PlayerCuePlay", "False");
            var track = OpenLongTrack();
            var cache = new TrackInfoCache();
            var fader = new PlayerOutFader();
            fader.In_TrackInfoCache(cache);
            fader.Initialize(null);
            // Stamps the wall-clock time when the fader reports its fade-out start, so callers can
            // measure from that moment.
            fader.Out_FadeOutStarted += () => fadeOutStarted(DateTime.Now);
            cache.In_TrackInfo(track);
            // Seeks 1.5 s before the end, counted from the duration read in OpenLongTrack, so the
            // end comes up within the tests' waits.
            Bass.BASS_ChannelSetPosition(track.BassInfoInstance.Stream, track.BassInfoInstance.SongInfoInstance.Duration.InSeconds - 1.5);
            new PlayStateChanger().In_ChangePlayState(PlayCommands.Play, track);
            return track;
        }

        [Fact]
        public void FadeOut_IsNotCutToWholeSeconds()
        {
            DateTime started = DateTime.MinValue;
            var track = PlayNearTheEnd("True", time => started = time);

            Assert.True(TestSupport.WaitFor(() => started != DateTime.MinValue));
            Assert.Equal(FadeStates.FadingOut, track.CurrentFadingState);
            // About 1.4 s of fade remain: 1.15 s in, the song is still audible.
            Thread.Sleep(started.AddMilliseconds(1150) - DateTime.Now);
            // Thread.Sleep gets the time left until 1150 ms after the start. A level above zero
            // shows the fade has not already silenced the channel.
            Assert.True(Bass.BASS_ChannelGetLevel(track.BassInfoInstance.Stream) > 0);
        }

        [Fact]
        public void WithAutoFadeOff_APlayingDeckDoesNotFadeOut()
        {
            bool started = false;
            var track = PlayNearTheEnd("False", time => started = true);

            // With auto-fade off, playing into the last 1.5 s must raise no fade-out start within
            // 400 ms.
            Thread.Sleep(400);

            Assert.False(started);
            Assert.Equal(FadeStates.NoFading, track.CurrentFadingState);
            Assert.True(Bass.BASS_ChannelGetLevel(track.BassInfoInstance.Stream) > 0);
            Bass.BASS_ChannelStop(track.BassInfoInstance.Stream);
        }

        [Fact]
        public void FadeNow_OnASecondTrack_EndsIt_ThoughTheFirstTracksSyncFiresToo()
        {
            TestSupport.UseConfig("PlayerCrossFadeTime", "50", "PlayerCuePlay", "False");
            var first = OpenLongTrack();
            var second = OpenLongTrack();
            var fader = new PlayerNowFader();
            fader.Out_FadeOutStarted += () => { };
            new PlayStateChanger().In_ChangePlayState(PlayCommands.Play, first);
            new PlayStateChanger().In_ChangePlayState(PlayCommands.Play, second);

            // The second call replaces the first as the fader's track. The test expects the first
            // track's sync not to keep the second from stopping.
            fader.In_FadeNow(first);
            fader.In_FadeNow(second);

            // Both syncs fire about 1 s later; the first track's is no longer the fader's.
            Assert.True(TestSupport.WaitFor(() => Bass.BASS_ChannelIsActive(second.BassInfoInstance.Stream) == BASSActive.BASS_ACTIVE_STOPPED, 3000));
            // The fader is not expected to stop the first track, so the test stops it.
            Bass.BASS_ChannelStop(first.BassInfoInstance.Stream);
        }

        [Fact]
        public void StreamVolume_AppliesInNormalPlayButNotDuringAFadeOut()
        {
            TestSupport.UseConfig("PlayerCrossFadeTime", "100");
            var track = OpenLongTrack();
            var changer = new TrackInfoVolumeChanger();
            changer.Initialize(null);
            new PlayStateChanger().In_ChangePlayState(PlayCommands.Play, track);
            // Each 100 ms sleep lets the channel play long enough for BASS_ChannelGetLevel to
            // reflect the current volume; the low word holds the left channel's peak.
            Thread.Sleep(100);
            int full = Utils.LowWord32(Bass.BASS_ChannelGetLevel(track.BassInfoInstance.Stream));

            // Volume 50 should bring the level to about half, accepted between 40 % and 60 % of
            // full.
            changer.In_Input(50, track);
            Thread.Sleep(100);
            int half = Utils.LowWord32(Bass.BASS_ChannelGetLevel(track.BassInfoInstance.Stream));
            // Marking the track as fading out makes the changer leave the volume alone, so the
            // level stays near half even at 100.
            track.CurrentFadingState = FadeStates.FadingOut;
            changer.In_Input(100, track);
            Thread.Sleep(100);
            int unchanged = Utils.LowWord32(Bass.BASS_ChannelGetLevel(track.BassInfoInstance.Stream));
            // The stream is stopped before the asserts, so it stops even when one of them fails.
            Bass.BASS_ChannelStop(track.BassInfoInstance.Stream);

            Assert.InRange(half, full * 0.4, full * 0.6);
            Assert.InRange(unchanged, full * 0.4, full * 0.6);
        }
    }
}
