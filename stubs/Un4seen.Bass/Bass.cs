// Stand-in for the BASS audio library (no package registry serves it). There is no native
// library and no sound output: streams are opened over real WAV files (decoded whole with
// NAudio), playing is a real-time clock that moves the position and stops at the end, volume is
// set or slid over time, levels are measured from the decoded samples, and position syncs fire
// on a thread of the stand-in. Devices are a fixed list: 0 "No sound" and two outputs.
// Byte positions count BytesPerSample bytes per sample per channel at the file's rate (4 with
// BASS_SAMPLE_FLOAT). All state sits behind one lock; the last error is kept per thread.
using System;
using System.Collections.Generic;
using System.Threading;
using Un4seen.Bass.Misc;

namespace Un4seen.Bass
{
    public static class Bass
    {
        private static readonly object _lock = new object();
        private static readonly string[] _deviceNames =
        {
            "No sound",
            "Speakers (Stand-in output 1)",
            "Headphones (Stand-in output 2)",
        };
        // Initialised devices and the output rate given to BASS_Init for each.
        private static readonly Dictionary<int, int> _openDevices = new Dictionary<int, int>();
        private static readonly Dictionary<int, BASSInit> _openFlags = new Dictionary<int, BASSInit>();
        private static int _currentDevice = -1;
        private static int _bufferMilliseconds = 500;
        private static readonly Dictionary<int, Channel> _channels = new Dictionary<int, Channel>();
        private static int _nextHandle = 0x10000;
        private static int _nextSyncHandle = 0x20000;
        private static Thread _clockThread;

        [ThreadStatic]
        private static BASSError _lastError;

        #region Library and devices

        /// <summary>Loads the native library from the given folder: the stand-in has none to
        /// load, so this always succeeds.</summary>
        public static bool LoadMe(string path)
        {
            return Ok();
        }

        /// <summary>The error of the last call made on this thread (BASS_OK after a success).</summary>
        public static BASSError BASS_ErrorGetCode()
        {
            return _lastError;
        }

        /// <summary>The device list: 0 "No sound", 1 and 2 the stand-in's outputs, all enabled.</summary>
        public static BASS_DEVICEINFO[] BASS_GetDeviceInfos()
        {
            var infos = new BASS_DEVICEINFO[_deviceNames.Length];
            for (int i = 0; i < infos.Length; i++) infos[i] = new BASS_DEVICEINFO(_deviceNames[i], true);
            Ok();
            return infos;
        }

        /// <summary>
        /// Opens a device and makes it the current one, on which new streams are created. False
        /// with BASS_ERROR_DEVICE for an unknown number and BASS_ERROR_ALREADY for a device
        /// already opened.
        /// </summary>
        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            if (device < 0 || device >= _deviceNames.Length) return Fail(BASSError.BASS_ERROR_DEVICE);
            if (freq <= 0) return Fail(BASSError.BASS_ERROR_ILLPARAM);
            lock (_lock)
            {
                if (_openDevices.ContainsKey(device)) return Fail(BASSError.BASS_ERROR_ALREADY);
                _openDevices[device] = freq;
                _openFlags[device] = flags;
                _currentDevice = device;
            }
            return Ok();
        }

        /// <summary>What the current device offers; null with BASS_ERROR_INIT when no device is open.</summary>
        public static BASS_INFO BASS_GetInfo()
        {
            lock (_lock)
            {
                if (_currentDevice < 0)
                {
                    Fail(BASSError.BASS_ERROR_INIT);
                    return null;
                }
                var info = new BASS_INFO
                {
                    freq = _openDevices[_currentDevice],
                    initflags = _openFlags[_currentDevice],
                    speakers = _currentDevice == 0 ? 0 : 2,
                    minbuf = _bufferMilliseconds,
                };
                Ok();
                return info;
            }
        }

        /// <summary>Sets a config option; only the buffer length (milliseconds) is kept.</summary>
        public static bool BASS_SetConfig(BASSConfig option, int newValue)
        {
            if (option != BASSConfig.BASS_CONFIG_BUFFER) return Fail(BASSError.BASS_ERROR_ILLTYPE);
            if (newValue < 0) return Fail(BASSError.BASS_ERROR_ILLPARAM);
            lock (_lock) _bufferMilliseconds = newValue;
            return Ok();
        }

        /// <summary>Loads the plug-ins of a folder: the stand-in has none, so the result is empty.</summary>
        public static Dictionary<int, string> BASS_PluginLoadDirectory(string dir)
        {
            Ok();
            return new Dictionary<int, string>();
        }

        #endregion

        #region Streams

        /// <summary>
        /// Opens a stream over a whole WAV file on the current device. Gives 0 and the error
        /// (BASS_ERROR_INIT, BASS_ERROR_FILEOPEN, BASS_ERROR_FILEFORM) when it cannot;
        /// offset and length must be 0 (the whole file).
        /// </summary>
        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            int device;
            lock (_lock) device = _currentDevice;
            if (device < 0) return Fail0(BASSError.BASS_ERROR_INIT);
            if (offset != 0 || length != 0) return Fail0(BASSError.BASS_ERROR_NOTAVAIL);
            if (string.IsNullOrEmpty(file)) return Fail0(BASSError.BASS_ERROR_FILEOPEN);

            BASSError error;
            DecodedAudio audio = WaveDecoder.Decode(file, out error);
            if (audio == null) return Fail0(error);

            int bytesPerSample = (flags & BASSFlag.BASS_SAMPLE_FLOAT) != 0 ? 4 : 2;
            lock (_lock)
            {
                // The device may have been the current one only until now; it stays open anyway.
                int handle = _nextHandle++;
                _channels[handle] = new Channel(handle, device, audio, bytesPerSample);
                Ok();
                return handle;
            }
        }

        /// <summary>Frees a stream: later calls on the handle fail with BASS_ERROR_HANDLE, its syncs
        /// no longer fire and its gains stop.</summary>
        public static bool BASS_StreamFree(int handle)
        {
            lock (_lock)
            {
                Channel channel;
                if (!_channels.TryGetValue(handle, out channel)) return Fail(BASSError.BASS_ERROR_HANDLE);
                _channels.Remove(handle);
                channel.Syncs.Clear();
                foreach (DSP_Gain gain in channel.Gains) gain.RunningOn = 0;
                channel.Gains.Clear();
                return Ok();
            }
        }

        /// <summary>The device the stream plays on; -1 with BASS_ERROR_HANDLE for a bad handle.</summary>
        public static int BASS_ChannelGetDevice(int handle)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return -1;
                Ok();
                return channel.Device;
            }
        }

        /// <summary>Moves the stream to another opened device, keeping its state and position.</summary>
        public static bool BASS_ChannelSetDevice(int handle, int device)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                if (device < 0 || device >= _deviceNames.Length) return Fail(BASSError.BASS_ERROR_DEVICE);
                if (!_openDevices.ContainsKey(device)) return Fail(BASSError.BASS_ERROR_INIT);
                channel.Device = device;
                return Ok();
            }
        }

        #endregion

        #region Playing

        /// <summary>Starts or resumes playing (restart: from the start).</summary>
        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                if (!_openDevices.ContainsKey(channel.Device)) return Fail(BASSError.BASS_ERROR_INIT);
                channel.Play(restart, Channel.Now());
                StartClock();
                Monitor.PulseAll(_lock);
                return Ok();
            }
        }

        /// <summary>Pauses, keeping the position; false with BASS_ERROR_NOPLAY when not playing.</summary>
        public static bool BASS_ChannelPause(int handle)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                if (!channel.Pause(Channel.Now())) return Fail(BASSError.BASS_ERROR_NOPLAY);
                return Ok();
            }
        }

        /// <summary>Stops, keeping the position.</summary>
        public static bool BASS_ChannelStop(int handle)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                channel.Stop(Channel.Now());
                return Ok();
            }
        }

        /// <summary>Playing, paused or stopped (also stopped, with BASS_ERROR_HANDLE, for a bad handle).</summary>
        public static BASSActive BASS_ChannelIsActive(int handle)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return BASSActive.BASS_ACTIVE_STOPPED;
                Ok();
                return channel.State(Channel.Now());
            }
        }

        #endregion

        #region Lengths and positions

        /// <summary>The length in bytes; -1 with BASS_ERROR_HANDLE for a bad handle.</summary>
        public static long BASS_ChannelGetLength(int handle)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return -1;
                Ok();
                return channel.LengthBytes;
            }
        }

        /// <summary>The current position in bytes; -1 with BASS_ERROR_HANDLE for a bad handle.</summary>
        public static long BASS_ChannelGetPosition(int handle)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return -1;
                Ok();
                return channel.PositionFrame(Channel.Now()) * channel.FrameBytes;
            }
        }

        /// <summary>Moves to a byte position (rounded down to a whole frame), 0..length;
        /// BASS_ERROR_POSITION outside that. A playing channel plays on from there.</summary>
        public static bool BASS_ChannelSetPosition(int handle, long pos)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                if (pos < 0 || pos > channel.LengthBytes) return Fail(BASSError.BASS_ERROR_POSITION);
                channel.SetPositionFrame(pos / channel.FrameBytes, Channel.Now());
                return Ok();
            }
        }

        /// <summary>Moves to a position in seconds (rounded down to a whole frame).</summary>
        public static bool BASS_ChannelSetPosition(int handle, double seconds)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                if (double.IsNaN(seconds) || seconds < 0) return Fail(BASSError.BASS_ERROR_POSITION);
                long frame = (long)Math.Floor(seconds * channel.SampleRate);
                if (frame > channel.Frames) return Fail(BASSError.BASS_ERROR_POSITION);
                channel.SetPositionFrame(frame, Channel.Now());
                return Ok();
            }
        }

        /// <summary>Bytes to seconds at the stream's byte rate; -1 with an error for a bad handle
        /// or negative bytes.</summary>
        public static double BASS_ChannelBytes2Seconds(int handle, long pos)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return -1;
                if (pos < 0)
                {
                    Fail(BASSError.BASS_ERROR_ILLPARAM);
                    return -1;
                }
                Ok();
                return pos / channel.BytesPerSecond;
            }
        }

        /// <summary>Seconds to bytes at the stream's byte rate, rounded down to a whole frame;
        /// -1 with an error for a bad handle or negative seconds.</summary>
        public static long BASS_ChannelSeconds2Bytes(int handle, double pos)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return -1;
                if (double.IsNaN(pos) || pos < 0)
                {
                    Fail(BASSError.BASS_ERROR_ILLPARAM);
                    return -1;
                }
                Ok();
                return (long)Math.Floor(pos * channel.SampleRate) * channel.FrameBytes;
            }
        }

        #endregion

        #region Volume and levels

        /// <summary>Sets the volume (clamped to 0..1) at once, ending any slide.</summary>
        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                if (attrib != BASSAttribute.BASS_ATTRIB_VOL) return Fail(BASSError.BASS_ERROR_ILLTYPE);
                if (float.IsNaN(value)) return Fail(BASSError.BASS_ERROR_ILLPARAM);
                channel.SetVolume(Clamp01(value));
                return Ok();
            }
        }

        /// <summary>Gives the volume as it is now (part way through a slide, too).</summary>
        public static bool BASS_ChannelGetAttribute(int handle, BASSAttribute attrib, ref float value)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                if (attrib != BASSAttribute.BASS_ATTRIB_VOL) return Fail(BASSError.BASS_ERROR_ILLTYPE);
                value = channel.Volume(Channel.Now());
                return Ok();
            }
        }

        /// <summary>Slides the volume linearly from its current value to the target (clamped to
        /// 0..1) over the given milliseconds (at once for 0 or less).</summary>
        public static bool BASS_ChannelSlideAttribute(int handle, BASSAttribute attrib, float value, int time)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                if (attrib != BASSAttribute.BASS_ATTRIB_VOL) return Fail(BASSError.BASS_ERROR_ILLTYPE);
                if (float.IsNaN(value)) return Fail(BASSError.BASS_ERROR_ILLPARAM);
                channel.SlideVolume(Clamp01(value), time, Channel.Now());
                return Ok();
            }
        }

        /// <summary>
        /// The peak level around the current position: left in the low 16 bits, right in the
        /// high 16 bits, 0..32768 each, scaled by the volume and the started gains. 0 when the
        /// channel is not playing; -1 with BASS_ERROR_HANDLE for a bad handle.
        /// </summary>
        public static int BASS_ChannelGetLevel(int handle)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return -1;
                long now = Channel.Now();
                long frame = channel.PositionFrame(now);
                Ok();
                if (channel.State(now) != BASSActive.BASS_ACTIVE_PLAYING) return 0;

                double scale = channel.Volume(now);
                foreach (DSP_Gain gain in channel.Gains) scale *= gain.Gain;
                float left, right;
                channel.Peaks(frame, out left, out right);
                int l = ToLevel(left * scale);
                int r = ToLevel(right * scale);
                return (int)((uint)l | ((uint)r << 16));
            }
        }

        #endregion

        #region Syncs

        /// <summary>
        /// Sets a position sync: proc runs once, on the stand-in's clock thread, when the playing
        /// channel passes the byte position (a position at the length fires at the end). Gives the
        /// sync handle, or 0 with the error.
        /// </summary>
        public static int BASS_ChannelSetSync(int handle, BASSSync type, long param, SYNCPROC proc, IntPtr user)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return 0;
                if (type != BASSSync.BASS_SYNC_POS) return Fail0(BASSError.BASS_ERROR_ILLTYPE);
                if (proc == null || param < 0) return Fail0(BASSError.BASS_ERROR_ILLPARAM);
                int syncHandle = _nextSyncHandle++;
                channel.Syncs.Add(new PositionSync
                {
                    Handle = syncHandle,
                    Frame = param / channel.FrameBytes,
                    Proc = proc,
                    User = user,
                });
                Ok();
                return syncHandle;
            }
        }

        private static void StartClock()
        {
            if (_clockThread != null) return;
            _clockThread = new Thread(ClockLoop) { IsBackground = true, Name = "BASS stand-in clock" };
            _clockThread.Start();
        }

        /// <summary>
        /// Checks every few milliseconds, while anything plays, which syncs the channels have
        /// passed, and runs them outside the lock (so a callback may call back into Bass).
        /// Sleeps until the next play when nothing plays.
        /// </summary>
        private static void ClockLoop()
        {
            var due = new List<KeyValuePair<PositionSync, int>>();
            while (true)
            {
                bool anyPlaying = false;
                lock (_lock)
                {
                    long now = Channel.Now();
                    foreach (Channel channel in _channels.Values)
                    {
                        BASSActive state = channel.State(now);
                        if (state != BASSActive.BASS_ACTIVE_PLAYING && !channel.EndedUnchecked) continue;
                        if (state == BASSActive.BASS_ACTIVE_PLAYING) anyPlaying = true;

                        long frame = channel.PositionFrame(now);
                        for (int i = channel.Syncs.Count - 1; i >= 0; i--)
                        {
                            PositionSync sync = channel.Syncs[i];
                            if (sync.Frame >= channel.SyncFromFrame && sync.Frame <= frame)
                            {
                                due.Add(new KeyValuePair<PositionSync, int>(sync, channel.Handle));
                                channel.Syncs.RemoveAt(i);
                            }
                        }
                        channel.SyncFromFrame = frame;
                        channel.EndedUnchecked = false;
                    }
                    if (!anyPlaying && due.Count == 0) Monitor.Wait(_lock);
                }

                due.Sort((a, b) => a.Key.Frame.CompareTo(b.Key.Frame));
                foreach (KeyValuePair<PositionSync, int> entry in due)
                    entry.Key.Proc(entry.Key.Handle, entry.Value, 0, entry.Key.User);
                due.Clear();
                if (anyPlaying) Thread.Sleep(4);
            }
        }

        #endregion

        #region Gains (used by DSP_Gain)

        /// <summary>Starts a gain on a channel (leaving the one it ran on); false with
        /// BASS_ERROR_HANDLE for a bad handle.</summary>
        internal static bool StartGain(DSP_Gain gain, int handle)
        {
            lock (_lock)
            {
                Channel channel = Find(handle);
                if (channel == null) return false;
                DetachGain(gain);
                channel.Gains.Add(gain);
                gain.RunningOn = handle;
                return Ok();
            }
        }

        /// <summary>Stops a gain; false with BASS_ERROR_HANDLE when it was not running.</summary>
        internal static bool StopGain(DSP_Gain gain)
        {
            lock (_lock)
            {
                if (gain.RunningOn == 0) return Fail(BASSError.BASS_ERROR_HANDLE);
                DetachGain(gain);
                return Ok();
            }
        }

        /// <summary>Takes a gain off the channel it runs on. Called under the lock.</summary>
        private static void DetachGain(DSP_Gain gain)
        {
            Channel channel;
            if (gain.RunningOn != 0 && _channels.TryGetValue(gain.RunningOn, out channel)) channel.Gains.Remove(gain);
            gain.RunningOn = 0;
        }

        #endregion

        #region Helpers

        internal static bool Ok()
        {
            _lastError = BASSError.BASS_OK;
            return true;
        }

        internal static bool Fail(BASSError error)
        {
            _lastError = error;
            return false;
        }

        private static int Fail0(BASSError error)
        {
            _lastError = error;
            return 0;
        }

        /// <summary>The live channel, or null with BASS_ERROR_HANDLE. Called under the lock.</summary>
        private static Channel Find(int handle)
        {
            Channel channel;
            if (_channels.TryGetValue(handle, out channel)) return channel;
            _lastError = BASSError.BASS_ERROR_HANDLE;
            return null;
        }

        private static float Clamp01(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }

        private static int ToLevel(double peak)
        {
            double level = Math.Round(peak * 32768.0);
            if (level > 32768) return 32768;
            if (level < 0) return 0;
            return (int)level;
        }

        #endregion
    }
}
