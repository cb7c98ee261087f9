/*
 * Tests the playback parts against the Bass audio API, whose streams play by clock: a position
 * grows with real elapsed time at the file's sample rate, volume slides are interpolated over
 * time, and no sound is made. Deck and MonitorDeck wire the parts the way the named flows do.
 * Tests feed them wait lists, play commands and fades, then poll with TestSupport.WaitFor, because
 * ends, fades and history records happen on other threads. The static constructor opens outputs 1
 * and 2 once for the class, and Config writes every setting the parts read. As the tests read
 * them, files from TestSupport.WriteWav hold 64000 bytes per second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Un4seen.Bass;
using Xunit;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Caches;
using ZENVAREX.BackEnd.Changers;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Enumerators;
using ZENVAREX.BackEnd.Faders;
using ZENVAREX.BackEnd.Finders;
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.BackEnd.Inserters;
using ZENVAREX.BackEnd.Managers;
using ZENVAREX.BackEnd.Observers;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Preparers;
using ZENVAREX.BackEnd.Savers;
using ZENVAREX.BackEnd.Triggers;
using ZENVAREX.BackEnd.Updaters;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.Tests
{
    /// <summary>
    /// One deck wired as PlayerFlow, PlayerTrackManagerFlow, FaderFlow, PlayStateFlow and
    /// HistoryItemAddFlow wire it (presenters left out).
    /// </summary>
    internal sealed class Deck : IDisposable
    {
        /// <summary>
        /// Holds the deck's current track, which Track and Song read.
        /// </summary>
        public readonly TrackInfoCache Cache = new TrackInfoCache();
        public readonly PlayerSongManager Manager = new PlayerSongManager();
        public readonly TrackInfoPlayFilter Filter = new TrackInfoPlayFilter();
        public readonly PlayerInFader InFader = new PlayerInFader();
        public readonly PlayerNowFader NowFader = new PlayerNowFader();
        public readonly PlayStateChanger Changer = new PlayStateChanger();
        /// <summary>
        /// Filled from the asynchronizer's side of the history chain, so additions take a lock on
        /// the list.
        /// </summary>
        public readonly List<HistoryItem> Recorded = new List<HistoryItem>();
        /// <summary>
        /// Raised by either fader when this deck starts fading out; Pair hooks it to the other
        /// deck's in-fader.
        /// </summary>
        public event Action FadeOutStarted;

        public Deck()
        {
            var converter = new SongInfoToBassInfoConverter();
            var toTrack = new BassInfoToTrackInfoConverter();
            var prepare = new PrepareTrackForPlayer();
            var ended = new TrackInfoEndedObserver();
            var outFader = new PlayerOutFader();
            // The load chain turns a song from the filter or the manager into a BassInfo, then a
            // TrackInfo, and prepares it for the player. It then goes to the ended observer, the
            // filter and the cache, in that order. A track reported ended goes back to the
            // manager, which loads the next song.
            Filter.Out_SongInfo += Manager.In_SongInfo;
            Manager.Out_SongInfo += converter.In_Input;
            converter.Out_Output += toTrack.In_Input;
            toTrack.Out_Output += prepare.In_NewTrack;
            prepare.Out_NewTrack += ended.In_NewTrack;
            prepare.Out_NewTrack += Filter.In_TrackInfo;
            prepare.Out_NewTrack += Cache.In_TrackInfo;
            ended.Out_TrackEnded += Manager.In_TrackEnded;
            InFader.Out_ChangePlayState += Changer.In_ChangePlayState;
            outFader.Out_FadeOutStarted += () => FadeOutStarted?.Invoke();
            NowFader.Out_FadeOutStarted += () => FadeOutStarted?.Invoke();

            // The history chain: the cache goes to a change trigger, whose tracks pass the add
            // trigger and the asynchronizer before being converted, inserted and kept in Recorded.
            var changed = new TrackInfoChangedTrigger();
            var addTrigger = new HistoryItemAddTrigger();
            var asynchronizer = new TrackInfoAsynchronizer();
            var toHistory = new TrackInfoToHistoryItemConverter();
            changed.Out_TrackInfo += addTrigger.In_Input;
            addTrigger.Out_Output += asynchronizer.In_Input;
            asynchronizer.Out_Output += toHistory.In_Input;
            toHistory.Out_Output += new HistoryItemInserter().In_Input;
            toHistory.Out_Output += item => { lock (Recorded) Recorded.Add(item); };

            Cache.Out_TrackInfoCache += changed.In_TrackInfoCache;
            Cache.Out_TrackInfoCache += InFader.In_TrackInfoCache;
            Cache.Out_TrackInfoCache += outFader.In_TrackInfoCache;
            // Configure and the Initialize calls come only after all handlers are attached.
            Cache.Configure(null);
            converter.Initialize(null);
            prepare.Initialize(null);
            ended.Initialize(null);
            InFader.Initialize(null);
            outFader.Initialize(null);
        }

        public TrackInfo Track => Cache.Value;
        public string Song => Track?.BassInfoInstance.SongInfoInstance.PathFileName;

        public void Play(PlayCommands command = PlayCommands.Play) => Changer.In_ChangePlayState(command, Track);

        /// <summary>
        /// Stops and frees the deck's track, so nothing of it runs on into the next test.
        /// </summary>
        public void Dispose()
        {
            // A deck that never loaded a track, or whose track is no longer valid, has nothing to
            // stop or free.
            if (Track == null || !Track.IsValid()) return;
            Play(PlayCommands.Stop);
            new BassWrapper().FreeTrackInfo("Deck.Dispose", Track);
        }

        /// <summary>
        /// Two decks sharing a wait list, with the crossfade handshake of MainFlow.
        /// </summary>
        public static (Deck, Deck) Pair(ObservableRangeCollection<WaitListInfo> waitList)
        {
            Deck left = new Deck(), right = new Deck();
            // Each deck's fade-out starts the other deck's fade-in. Both managers take the same
            // list; in the first test, the first deck takes the first entry and the second deck
            // takes the next one.
            left.FadeOutStarted += right.InFader.In_StartToFadeIn;
            right.FadeOutStarted += left.InFader.In_StartToFadeIn;
            left.Manager.In_WaitListItems(waitList);
            right.Manager.In_WaitListItems(waitList);
            return (left, right);
        }
    }

    /// <summary>
    /// The monitor wired as MonitorTrackManagerFlow and the monitor's StreamVolumeFlow wire it.
    /// </summary>
    internal sealed class MonitorDeck : IDisposable
    {
        public readonly TrackInfoCache Cache = new TrackInfoCache();
        public readonly SongInfoToBassInfoConverter Converter = new SongInfoToBassInfoConverter();
        /// <summary>
        /// Percentages sent by the volume observer, filled and read under a lock on the list.
        /// </summary>
        public readonly List<int> Volumes = new List<int>();
        private readonly MonitorTrackEndedObserver _Ended = new MonitorTrackEndedObserver();

        public MonitorDeck()
        {
            // The monitor chain turns a song into a BassInfo and then a TrackInfo, and prepares it
            // for edit and then for the monitor. The starter then hands the track to the ended
            // observer and the cache, and its play command to a PlayStateChanger.
            var toTrack = new BassInfoToTrackInfoConverter();
            var edit = new PrepareTrackForEdit();
            var prepare = new PrepareTrackForMonitor();
            var starter = new MonitorSongStarter();
            var volumeObserver = new StreamVolumeObserver();
            Converter.Out_Output += toTrack.In_Input;
            toTrack.Out_Output += edit.In_NewTrack;
            edit.Out_NewTrack += prepare.In_NewTrack;
            prepare.Out_NewTrack += starter.In_NewTrack;
            starter.Out_NewTrack += _Ended.In_NewTrack;
            starter.Out_NewTrack += Cache.In_TrackInfo;
            starter.Out_ChangePlayState += new PlayStateChanger().In_ChangePlayState;
            volumeObserver.Out_StreamVolumeInfo += percent => { lock (Volumes) Volumes.Add(percent); };
            Cache.Out_TrackInfoCache += volumeObserver.In_TrackInfoCache;
            Cache.Configure(null);
            Converter.Initialize(null);
            edit.Initialize(null);
            prepare.Initialize(null);
            _Ended.Initialize(null);
            volumeObserver.Initialize(null);
        }

        public TrackInfo Track => Cache.Value;

        /// <summary>
        /// Sends the ended observer a null track in place of the monitor's last one.
        /// </summary>
        public void Dispose() => _Ended.In_NewTrack(null);
    }

    public class PlaybackTests
    {
        /// <summary>
        /// Runs once before the first test of the class. Devices 1 and 2 are the player and monitor
        /// numbers that Config sets.
        /// </summary>
        static PlaybackTests()
        {
            // Both outputs open, as AppConfigHandler opens the configured ones at start.
            Bass.BASS_Init(1, 48000, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero);
            Bass.BASS_Init(2, 48000, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero);
        }

        /// <summary>
        /// Every setting the playback parts read, with a crossfade of one second; pairs given
        /// replace the defaults.
        /// </summary>
        private static void Config(params string[] changes)
        {
            var values = new Dictionary<string, string>
            {
                ["PlayerPlaybackDeviceNumber"] = "1", ["PlayerPlaybackDeviceName"] = "Speakers (Stand-in output 1)",
                ["MonitorPlaybackDeviceNumber"] = "2", ["MonitorPlaybackDeviceName"] = "Headphones (Stand-in output 2)",
                ["PlayerCuePlay"] = "False", ["PlayerAutoFade"] = "True", ["PlayerCrossFadeTime"] = "100",
                ["PreAmplifierGainEnabled"] = "False", ["ReplayWaitList"] = "False",
                ["MonitorCuePlay"] = "False", ["MonitorStartImmediately"] = "True", ["MonitorReplayPlay"] = "False",
            };
            // changes must hold key, value pairs; an odd count would read past the array's end.
            for (int i = 0; i < changes.Length; i += 2) values[changes[i]] = changes[i + 1];
            // The dictionary is flattened back into the alternating key, value list that UseConfig
            // takes.
            TestSupport.UseConfig(values.SelectMany(v => new[] { v.Key, v.Value }).ToArray());
        }

        private static WaitListInfo Entry(string name, double seconds) => new WaitListInfo(new SongInfo(TestSupport.WriteWav(name, seconds)));

        private static ObservableRangeCollection<WaitListInfo> WaitList(params WaitListInfo[] entries) => new ObservableRangeCollection<WaitListInfo>(entries);

        private static double Volume(TrackInfo track)
        {
            // Starting at -1 means a failed read cannot pass for the 0 that the fade tests wait
            // for.
            float volume = -1;
            Bass.BASS_ChannelGetAttribute(track.BassInfoInstance.Stream, BASSAttribute.BASS_ATTRIB_VOL, ref volume);
            return volume;
        }

        #region one test a job

        [Fact]
        public void Decks_TakeTheNextWaitListSongs_WithPositionsComplete()
        {
            Config();
            var a = Entry("deck-a.wav", 2);
            // 64000 bytes is one second of these files, which is why CueIn.InSeconds must read
            // 1.0.
            a.Song.CueIn.InBytes = 64000;
            var b = Entry("deck-b.wav", 2);
            var (left, right) = Deck.Pair(WaitList(a, b, Entry("deck-c.wav", 2)));
            using (left)
            using (right)
            {
                Assert.Equal(a.Song.PathFileName, left.Song);
                Assert.Equal(b.Song.PathFileName, right.Song);
                Assert.True(a.LoadedOnPlayer && b.LoadedOnPlayer);
                SongInfo song = left.Track.BassInfoInstance.SongInfoInstance;
                // 8000 frames a second, two channels of 32-bit floats.
                Assert.Equal(new object[] { 128000L, 2.0, 1.0 }, new object[] { song.Duration.InBytes, song.Duration.InSeconds, song.CueIn.InSeconds });
                // The gain is 1 over the file's peak, so a factor near 2 means the written samples
                // peak near half of full scale.
                Assert.InRange(song.GainFactor, 1.99f, 2.01f);
                // The amplifier exists even with PreAmplifierGainEnabled False; the setting
                // decides only whether it runs, as the converter test checks.
                Assert.NotNull(left.Track.BassInfoInstance.PreGainAmplifier);
                Assert.Equal(PlayStates.Loaded, left.Track.CurrentPlayState);
                Assert.Equal(1, Bass.BASS_ChannelGetDevice(left.Track.BassInfoInstance.Stream));
            }
        }

        [Fact]
        public void PlayPauseAndStop_ChangeTheStreamAndThePlayState()
        {
            Config();
            using (var deck = new Deck())
            {
                deck.Manager.In_WaitListItems(WaitList(Entry("play.wav", 5)));
                int stream = deck.Track.BassInfoInstance.Stream;
                deck.Play();
                Assert.Equal(BASSActive.BASS_ACTIVE_PLAYING, Bass.BASS_ChannelIsActive(stream));
                // A clock-driven position is still 0 right after Play and grows only once real
                // time has passed.
                Assert.True(TestSupport.WaitFor(() => Bass.BASS_ChannelGetPosition(stream) > 0));

                deck.Play(PlayCommands.Pause);
                Assert.Equal((PlayStates.Paused, BASSActive.BASS_ACTIVE_PAUSED), (deck.Track.CurrentPlayState, Bass.BASS_ChannelIsActive(stream)));
                deck.Play();
                Assert.Equal((PlayStates.Playing, BASSActive.BASS_ACTIVE_PLAYING), (deck.Track.CurrentPlayState, Bass.BASS_ChannelIsActive(stream)));

                deck.Play(PlayCommands.Stop);
                // Expects stop to leave the stream at position 0.
                Assert.Equal((PlayStates.Stopped, 0L), (deck.Track.CurrentPlayState, Bass.BASS_ChannelGetPosition(stream)));
            }
        }

        [Fact]
        public void PlayingDeck_ReachingItsFadeOutPoint_StartsTheOtherDeck()
        {
            Config();
            // 2.5 s minus the 1 s crossfade: the left deck's fade-out, and so the right deck's
            // start, is due at about 1.5 s.
            var (left, right) = Deck.Pair(WaitList(Entry("cross-a.wav", 2.5), Entry("cross-b.wav", 3)));
            using (left)
            using (right)
            {
                left.Play();
                // Just after the left deck starts, the right deck must still be waiting.
                Assert.Equal(PlayStates.Loaded, right.Track.CurrentPlayState);
                // The position is read once the right deck plays. It cannot pass 2.5 s, since a
                // channel stops at its last frame, and 1.4 leaves a little room below the 1.5 s
                // point.
                Assert.True(TestSupport.WaitFor(() => right.Track.CurrentPlayState == PlayStates.Playing));
                // The fade-out started a crossfade time (1 s) before the end.
                Assert.InRange(Bass.BASS_ChannelBytes2Seconds(left.Track.BassInfoInstance.Stream, Bass.BASS_ChannelGetPosition(left.Track.BassInfoInstance.Stream)), 1.4, 2.5);
            }
        }

        [Fact]
        public void FadeNow_SlidesThePlayingDeckDown_AndStartsTheOtherDeck()
        {
            Config();
            var (left, right) = Deck.Pair(WaitList(Entry("now-a.wav", 5), Entry("now-b.wav", 3)));
            using (left)
            using (right)
            {
                left.Play();
                // FadeNow acts at once: the left track is marked as fading out, and the right deck
                // is already playing when the call returns.
                left.NowFader.In_FadeNow(left.Track);
                Assert.Equal(FadeStates.FadingOut, left.Track.CurrentFadingState);
                Assert.Equal(PlayStates.Playing, right.Track.CurrentPlayState);
                // An exact 0 is reachable because, once the slide time has passed, a channel's
                // volume becomes the target itself rather than an interpolated value.
                Assert.True(TestSupport.WaitFor(() => Volume(left.Track) == 0));
            }
        }

        [Fact]
        public void FadeNow_OnASongWithNoCueOut_EndsItAfterTheFade()
        {
            Config();
            using (var deck = new Deck())
            {
                deck.Manager.In_WaitListItems(WaitList(Entry("now-end.wav", 6)));
                TrackInfo track = deck.Track;
                deck.Play();
                deck.NowFader.In_FadeNow(track);
                // The fade lasts 1 s; the song's own end is 6 s away.
                Assert.True(TestSupport.WaitFor(() => track.CurrentPlayState == PlayStates.Ended, 3000));
            }
        }

        [Fact]
        public void SongPlayedToItsEnd_IsRecordedInTheHistory_AndTheNextSongFollows()
        {
            Config();
            var played = Entry("ended-a.wav", 1);
            var next = Entry("ended-b.wav", 1);
            var waitList = WaitList(played, next);
            using (var deck = new Deck())
            {
                deck.Manager.In_WaitListItems(waitList);
                TrackInfo track = deck.Track;
                deck.Play();
                // The record goes through the asynchronizer, so the test waits for it before
                // checking the state and the row.
                Assert.True(TestSupport.WaitFor(() => deck.Recorded.Count == 1));
                Assert.Equal(PlayStates.Ended, track.CurrentPlayState);
                Assert.Single(TestSupport.Rows("SELECT ID FROM T_HISTORYITEM WHERE PATHFILENAME = :p0", played.Song.PathFileName));
                Assert.True(TestSupport.WaitFor(() => deck.Song == next.Song.PathFileName));
                // With ReplayWaitList False, the played entry leaves the list and only the next
                // one remains.
                Assert.Equal(new[] { next }, waitList);
                // The ended track's stream was freed, which leaves its handle at 0.
                Assert.Equal(0, track.BassInfoInstance.Stream);
            }
        }

        [Fact]
        public void CuePointsSetOnTheMonitor_AreStoredInTheCatalog_AndTheWaitList()
        {
            Config();
            string path = TestSupport.WriteWav("cue.wav", 10);
            // Gives the updater a catalog row for this path to write the cue points into.
            TestSupport.Rows("INSERT INTO T_CATALOGITEM (PATHFILENAME) VALUES (:p0)", path);
            var queued = new WaitListInfo(new SongInfo(path));
            // The list is handed to this WaitListCache and read through another one wired below,
            // so the test relies on the instances sharing that list.
            new WaitListCache().In_WaitListItems(WaitList(queued));

            var changer = new SongInfoCuePointChanger();
            var asynchronizer = new TrackInfoAsynchronizer();
            var updater = new CatalogItemCuePointUpdater();
            int updates = 0;
            changer.Out_Output += asynchronizer.In_Input;
            asynchronizer.Out_Output += updater.In_Input;
            updater.Out_Output += new CatalogItemCache().In_UpdateContent;
            asynchronizer.Out_Output += new WaitListCache().In_TrackInfo;
            // Counts tracks leaving the asynchronizer: one for the cue-in and one for the cue-out.
            asynchronizer.Out_Output += track => updates++;

            using (var monitor = new MonitorDeck())
            {
                monitor.Converter.In_Input(new SongInfo(path));
                int stream = monitor.Track.BassInfoInstance.Stream;
                // MonitorStartImmediately is True, so the stream plays; waiting for a non-zero
                // position gives a cue-in above 0.
                Assert.True(TestSupport.WaitFor(() => Bass.BASS_ChannelGetPosition(stream) > 0));
                changer.In_SetCueIn(monitor.Track);
                // Waiting past the cue-in makes the cue-out set next lie after it.
                Assert.True(TestSupport.WaitFor(() => Bass.BASS_ChannelGetPosition(stream) > monitor.Track.BassInfoInstance.SongInfoInstance.CueIn.InBytes));
                changer.In_SetCueOut(monitor.Track);
                Assert.True(TestSupport.WaitFor(() => updates == 2));

                SongInfo song = monitor.Track.BassInfoInstance.SongInfoInstance;
                Assert.True(song.CueIn.InBytes > 0 && song.CueOut.InBytes > song.CueIn.InBytes);
                // Seconds are bytes divided by 64000, the byte rate of these files.
                Assert.Equal(song.CueOut.InBytes / 64000.0, song.CueOut.InSeconds, 6);
                var row = TestSupport.Rows("SELECT CUEINBYTES, CUEOUTBYTES FROM T_CATALOGITEM WHERE PATHFILENAME = :p0", path)[0];
                Assert.Equal(new object[] { song.CueIn.InBytes, song.CueOut.InBytes }, row);
                // The queued wait-list entry got the same cue points as the monitor's song.
                Assert.Equal((song.CueIn.InBytes, song.CueOut.InSeconds), (queued.Song.CueIn.InBytes, queued.Song.CueOut.InSeconds));
            }
        }

        [Fact]
        public void SongAppendedFromTheMonitor_ReachesTheWaitList()
        {
            Config();
            var waitList = WaitList();
            // As in the cue test, the list given to this cache is the one that a separate
            // WaitListCache appends to.
            new WaitListCache().In_WaitListItems(waitList);
            var enumerator = new SongEnumerator();
            var converter = new SongInfosToWaitListInfosConverter();
            enumerator.Enumerable += converter.In_Input;
            converter.Out_Output += new WaitListCache().In_AppendToWaitList;

            using (var monitor = new MonitorDeck())
            {
                monitor.Converter.In_Input(new SongInfo(TestSupport.WriteWav("append.wav", 2)));
                // What SongToWaitListPresenter sends on a click.
                SongInfo song = monitor.Track.BassInfoInstance.SongInfoInstance;
                // SingleItem raises Enumerable with this one song, which the converter wraps and
                // the cache appends.
                enumerator.SingleItem(song);

                // The wait list holds the monitor's own SongInfo object.
                Assert.Same(song, Assert.Single(waitList).Song);
            }
        }

        [Fact]
        public void StreamVolume_IsReported_AndTheNextMonitorSongKeepsIt()
        {
            // The monitor does not start by itself here, so the volume is set on a track that is
            // not playing.
            Config("MonitorStartImmediately", "False");
            var volumeChanger = new TrackInfoVolumeChanger();
            volumeChanger.Initialize(null);
            using (var monitor = new MonitorDeck())
            {
                monitor.Converter.In_Input(new SongInfo(TestSupport.WriteWav("volume-a.wav", 2)));
                volumeChanger.In_Input(40, monitor.Track);
                Assert.True(TestSupport.WaitFor(() => { lock (monitor.Volumes) return monitor.Volumes.LastOrDefault() == 40; }));

                monitor.Converter.In_Input(new SongInfo(TestSupport.WriteWav("volume-b.wav", 2)));
                // The new song's stream starts at the 40 percent set on the previous one.
                Assert.Equal(0.4, Volume(monitor.Track), 3);
            }
        }

        [Fact]
        public void ChoosingAPlaybackDevice_StoresIt_AndMovesTheDecksStream()
        {
            Config();
            var devices = new Dictionary<int, string>();
            var finder = new PlaybackDeviceFinder();
            finder.Initialize(null);
            finder.Out_PlaybackDevices += found => devices = found;
            finder.In_FindPlaybackDevices();
            // Three devices, keyed 0, 1 and 2.
            Assert.Equal(new[] { 0, 1, 2 }, devices.Keys);

            var saver = new PlaybackDeviceSaver();
            saver.Initialize(null);
            using (var deck = new Deck())
            {
                deck.Manager.In_WaitListItems(WaitList(Entry("device.wav", 1)));
                // A name not among the devices changes nothing, so the number stays 1.
                saver.In_PlaybackDeviceName("Unknown device", "PlayerPlaybackDeviceNumber", "PlayerPlaybackDeviceName");
                Assert.Equal(1, AppConfig.Instance.GetValueToInt("PlayerPlaybackDeviceNumber"));

                saver.In_PlaybackDeviceName(devices[2], "PlayerPlaybackDeviceNumber", "PlayerPlaybackDeviceName");
                Assert.Equal((2, devices[2]), (AppConfig.Instance.GetValueToInt("PlayerPlaybackDeviceNumber"), AppConfig.Instance.GetValueAsString("PlayerPlaybackDeviceName")));
                // Saving the number also moves the deck's live stream onto device 2.
                Assert.Equal(2, Bass.BASS_ChannelGetDevice(deck.Track.BassInfoInstance.Stream));
            }
        }

        [Fact]
        public void PeakMeters_ShowThePlayingDecksLevels_AndWaitForItsCache()
        {
            Config();
            var peaks = new List<(int Left, int Right)>();
            var observer = new PeakLevelObserver();
            observer.Out_PeakInfo += (left, right) => { lock (peaks) peaks.Add((left, right)); };
            // The meters start ticking before any deck has handed its cache on.
            observer.Initialize(null);
            // Lets the meters tick for a while with no cache before one is handed on.
            System.Threading.Thread.Sleep(600);
            using (var deck = new Deck())
            {
                observer.In_TrackInfoCache(deck.Cache);
                deck.Manager.In_WaitListItems(WaitList(Entry("peak.wav", 3)));
                deck.Play();
                // Both sides must show a level above 0 once the deck plays.
                Assert.True(TestSupport.WaitFor(() => { lock (peaks) return peaks.Any(peak => peak.Left > 0 && peak.Right > 0); }));
            }
        }

        #endregion

        #region rules the jobs rest on

        [Fact]
        public void Converter_StopsAtAFileItCannotOpen_KeepsAMeasuredGain_AndRunsThePreAmplifierOnlyWhenEnabled()
        {
            Config("PreAmplifierGainEnabled", "True");
            var converter = new SongInfoToBassInfoConverter();
            converter.Initialize(null);
            var output = new List<BassInfo>();
            converter.Out_Output += output.Add;

            // A zero-length WAV is written and then overwritten with text, so the file opens but
            // cannot be read as WAV, and the converter sends nothing on.
            string notAudio = TestSupport.WriteWav("not-audio.wav", 0);
            File.WriteAllText(notAudio, "text");
            converter.In_Input(new SongInfo(notAudio));
            Assert.Empty(output);

            var song = new SongInfo(TestSupport.WriteWav("gain.wav", 1)) { GainFactor = 1.5f };
            converter.In_Input(song);
            // A song that already has a gain factor keeps it instead of taking the measured one.
            Assert.Equal(1.5f, song.GainFactor);
            // Stop succeeds only on a running amplifier.
            Assert.True(output[0].PreGainAmplifier.Stop());

            Config("PreAmplifierGainEnabled", "False");
            converter.In_Input(song);
            // With the setting off, the amplifier is created but never started.
            Assert.False(output[1].PreGainAmplifier.Stop());
            // No deck owns these streams, so the test frees them itself.
            output.ForEach(info => Bass.BASS_StreamFree(info.Stream));
        }

        [Fact]
        public void Drops_AreRefusedWhilePlaying_AndOtherwiseReplaceTheDecksSong()
        {
            Config();
            var a = Entry("drop-a.wav", 3);
            var b = Entry("drop-b.wav", 3);
            var c = Entry("drop-c.wav", 3);
            var (left, right) = Deck.Pair(WaitList(a, b, c));
            using (left)
            using (right)
            {
                // A dropped file becomes a song as in PlayerDragDropFlow.
                string file = TestSupport.WriteWav("drop-x.wav", 1);
                var fromFile = new FileInfoToSongInfoConverter();
                fromFile.Out_Output += left.Filter.In_SongInfo;
                left.Play();
                fromFile.In_Input(new FileInfo(file));
                // Left is playing, so the dropped file is refused and the deck keeps a.
                Assert.Equal(a.Song.PathFileName, left.Song);

                // The entry held before goes back; a dropped wait-list entry is held.
                TrackInfo replaced = right.Track;
                fromFile.Out_Output += right.Filter.In_SongInfo;
                fromFile.Out_Output -= left.Filter.In_SongInfo;
                // Right is only loaded, so the drop replaces b, whose entry is marked as no longer
                // on the player.
                fromFile.In_Input(new FileInfo(file));
                Assert.Equal((file, false), (right.Song, b.LoadedOnPlayer));
                // A wait-list entry dropped on the deck is loaded and marked as held.
                right.Filter.In_SongInfo(c.Song);
                Assert.Equal((c.Song.PathFileName, true), (right.Song, c.LoadedOnPlayer));
                // The track that the drop replaced had its stream freed.
                Assert.Equal(0, replaced.BassInfoInstance.Stream);
            }
        }

        [Fact]
        public void EmptyDeck_TakesAnAppendedSong_AndAReplayedWaitListTakesPlayedSongsBack()
        {
            Config("ReplayWaitList", "True");
            var waitList = WaitList();
            using (var deck = new Deck())
            {
                deck.Manager.In_WaitListItems(waitList);
                // An empty wait list leaves the deck without a track.
                Assert.Null(deck.Track);
                var x = Entry("append-x.wav", 1);
                var y = Entry("append-y.wav", 1);
                // Adding to the list the manager holds loads the entry at once.
                waitList.Add(x);
                Assert.Equal(x.Song.PathFileName, deck.Song);

                waitList.Add(y);
                // With ReplayWaitList True, the ended song goes to the end of the list: x, y
                // becomes y, x, and the deck takes y.
                deck.Manager.In_TrackEnded(deck.Track);
                Assert.Equal(new[] { y, x }, waitList);
                Assert.Equal((y.Song.PathFileName, true, false), (deck.Song, y.LoadedOnPlayer, x.LoadedOnPlayer));
            }
        }

        #endregion
    }
}
