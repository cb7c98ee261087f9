/*
 * Thin layer over the BASS audio library, working on int stream handles where 0 means no stream.
 * Most methods take a caller string, used only to label log entries, call one BASS function, and
 * log BASS's error code through LogBassError instead of throwing when it fails. GetStream creates
 * handles, the volume, position and length methods act on them, and FreeTrackInfo releases one
 * together with its gain DSP. InitPlaybackDevice has to succeed before BASS can create streams,
 * and GetPlaybackDevices lists the enabled devices keyed by their BASS device number.
 */
using System;
using System.Collections.Generic;
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Interfaces;
using ZENVAREX.Contracts.Util;
using ZENVAREX.Contracts.Enumerations;

namespace ZENVAREX.BackEnd.Helpers
{
    public class BassWrapper
    {
        /// <summary>
        /// Divides by 100, so 100 gives BASS's full volume of 1.0 and 75 gives 0.75. Values outside
        /// 0 to 100 are passed on unchanged, and an error is logged only when BASS reports a code
        /// other than BASS_OK.
        /// </summary>
        public void ChangeStreamVolume(string caller, int stream, int value)
        {
            float v = Convert.ToSingle(value) / 100;

            if (!Bass.BASS_ChannelSetAttribute(stream, BASSAttribute.BASS_ATTRIB_VOL, v))
            {
                BASSError error = Bass.BASS_ErrorGetCode();
                if (error != BASSError.BASS_OK) AppConfig.Instance.MessageLogger.LogError("{0}: BassError: '{1}'", caller, error.ToString());
            }
        }
        /// <summary>
        /// Opens the file as a stream with float samples. BASS_STREAM_PRESCAN scans the whole file
        /// up front so that length and seek positions are exact. The result is 0 when BASS cannot
        /// open the file, and callers must check for that before using the handle.
        /// </summary>
        public int GetStream(string caller, SongInfo songInfo)
        {
            int stream = Bass.BASS_StreamCreateFile(songInfo.PathFileName, 0, 0, BASSFlag.BASS_DEFAULT | BASSFlag.BASS_SAMPLE_FLOAT | BASSFlag.BASS_STREAM_PRESCAN);

            if (stream == 0) LogBassError(caller + " (GetStream)");

            return stream;
        }
        /// <summary>
        /// A handle of 0 is logged and gives an empty PositionInfo. Otherwise the byte length is
        /// read first and converted to seconds with the same stream's format; a length of -1 is
        /// BASS's failure value and is logged.
        /// </summary>
        public PositionInfo GetLength(string caller, int stream)
        {
            PositionInfo ret = new PositionInfo();

            if (stream == 0)
                LogBassError(caller + " (GetLength of stream with ID = 0 requested)");
            else
            {
                ret.InBytes = Bass.BASS_ChannelGetLength(stream);
                if (ret.InBytes == -1) LogBassError(string.Format("{0} (GetLength of stream with ID = {1}): ", caller, stream));

                ret.InSeconds = Bass.BASS_ChannelBytes2Seconds(stream, ret.InBytes);
            }
            return ret;
        }
        /// <summary>
        /// Delegates to Utils.GetNormalizationGain with the file path, blockSize, -1 and
        /// endPosition and returns that call's result. A result of -1 is logged as a failed gain
        /// scan for this song.
        /// </summary>
        public float GetGainFactor(string caller, SongInfo songInfo, float blockSize, double endPosition)
        {
            float gainFactor = 1.0f;

            float gain = Utils.GetNormalizationGain(songInfo.PathFileName, blockSize, -1, endPosition, ref gainFactor);
            if (gain == -1) LogBassError(string.Format("{0}: GetGainFactor of song '{1}' failed!", caller, songInfo.ToString()));

            return gain;
        }

        /// <summary>
        /// Creates a DSP_Gain bound to the stream and starts it, so the gain factor is applied to
        /// the stream's samples. The object is returned even if Start fails; callers keep it so
        /// FreeGainAmplifier can stop it later.
        /// </summary>
        public DSP_Gain GetPreGainAmplifier(string caller, int stream, float gainFactor)
        {
            DSP_Gain gain = new DSP_Gain();
            gain.ChannelHandle = stream;
            gain.Gain = gainFactor;
            if (!gain.Start()) LogBassError(caller + "(GetPreGainAmplifier)");

            return gain;
        }

        /// <summary>
        /// Stops the track's gain DSP if one was attached; a null amplifier is skipped without any
        /// log entry.
        /// </summary>
        public void FreeGainAmplifier(string caller, TrackInfo trackInfo)
        {
            if (trackInfo.BassInfoInstance.PreGainAmplifier != null && !trackInfo.BassInfoInstance.PreGainAmplifier.Stop())
                LogBassError(caller + " (FreeGainAmplifier): Stream = " + trackInfo.BassInfoInstance.Stream);
        }

        /// <summary>
        /// A handle of 0 is rejected with a log entry and 0 seconds. Otherwise BASS converts using
        /// the stream's sample format, and a negative result marks a failure that is logged and
        /// still returned.
        /// </summary>
        public Double GetSeconds(string caller, int stream, long bytes)
        {
            if (stream == 0)
            {
                LogBassError(caller + " (GetSeconds): Stream = 0: This is not a valid stream!");
                return 0;
            }
            else
            {
                double seconds = Bass.BASS_ChannelBytes2Seconds(stream, bytes);
                if (seconds < 0)
                {
                    string message = string.Format("{0} (GetSeconds), Stream = {1}, Bytes = {2}", caller, stream, bytes);
                    LogBassError(message);
                }
                return seconds;
            }
        }

        /// <summary>
        /// Counterpart of GetSeconds: a zero handle gives 0, otherwise the BASS conversion is
        /// returned, with -1 marking a failure that is logged and still handed back.
        /// </summary>
        public long GetBytes(string caller, int stream, double seconds)
        {
            if (stream == 0)
            {
                LogBassError(caller + "(GetBytes): Stream = 0: This is not a valid stream!");
                return 0;
            }
            else
            {
                long bytes = Bass.BASS_ChannelSeconds2Bytes(stream, seconds);
                if (bytes == -1)
                {
                    string message = string.Format("{0} (GetBytes): Stream = {1}, Seconds = {2}", caller, stream, seconds);
                    LogBassError(message);
                }
                return bytes;
            }
        }

        /// <summary>
        /// Reads the current playback position. A result of -1 is BASS's failure value and is
        /// logged, then returned as it is.
        /// </summary>
        public long GetCurrentPositionInBytes(string caller, int stream)
        {
            long bytes = Bass.BASS_ChannelGetPosition(stream);
            if (bytes == -1)
            {
                string message = string.Format("{0} (GetCurrentPositionInBytes): Stream = {1}", caller, stream);
                LogBassError(message);
            }
            return bytes;
        }
        /// <summary>
        /// Chains the two reads. For example, 384000 bytes on a 48 kHz stereo float stream (48000 ×
        /// 2 channels × 4 bytes = 384000 bytes per second) gives 1.0 second. A -1 byte position
        /// goes into GetSeconds unchanged.
        /// </summary>
        public Double GetCurrentPositionInSeconds(string caller, int stream)
        {
            return GetSeconds(caller, stream, GetCurrentPositionInBytes(caller, stream));
        }

        /// <summary>
        /// Starts a volume fade to targetVolume, where 1.0 is full volume, over the given
        /// milliseconds. BASS runs the slide in the background, so this returns before the fade
        /// ends.
        /// </summary>
        public void SlideVolume(string caller, int stream, float targetVolume, int milliseconds)
        {
            if (!Bass.BASS_ChannelSlideAttribute(stream, BASSAttribute.BASS_ATTRIB_VOL, targetVolume, milliseconds))
            {
                string message = string.Format("{0} (SlideVolume): Stream = {1}, TargetVolume = {2}, MilliSeconds = {3}", caller, stream, targetVolume, milliseconds);
                LogBassError(message);
            }
        }

        public void StopStream(string caller, int stream)
        {
            if (!Bass.BASS_ChannelStop(stream))
            {
                string message = string.Format("{0} (StopStream): Stream = {1}", caller, stream);
                LogBassError(message);
            }
        }

        /// <summary>
        /// With restart true the stream plays from its start; with false it resumes from the
        /// current position.
        /// </summary>
        public void PlayStream(string caller, int stream, bool restart)
        {
            if (!Bass.BASS_ChannelPlay(stream, restart))
            {
                string message = string.Format("{0} (PlayStream): Stream = {1}", caller, stream);
                LogBassError(message);
            }
        }

        /// <summary>
        /// Only BASS_ACTIVE_PLAYING counts as playing; the stopped, paused and stalled states all
        /// give false.
        /// </summary>
        public bool GetStreamIsPlaying(string caller, int stream)
        {
            try
            {
                BASSActive activeState = Bass.BASS_ChannelIsActive(stream);
                if (activeState == BASSActive.BASS_ACTIVE_PLAYING) return true; else return false;
            }
            catch (Exception ex)
            {
                // The failure is logged and reported as not playing.
                string message = string.Format("{0} (GetStreamIsPlaying): Stream = {1}, Message = '{2}'", caller, stream.ToString(), ex.Message);
                AppConfig.Instance.MessageLogger.LogError(message);
                return false;
            }
        }

        public void FreeStream(string caller, int stream)
        {
            if (!Bass.BASS_StreamFree(stream))
            {
                string message = string.Format("{0} (FreeStream): Stream = {1}", caller, stream);
                LogBassError(message);
            }
        }

        /// <summary>
        /// Releases a track's BASS resources while holding a lock on the TrackInfo, so concurrent
        /// calls for the same track run one at a time. The gain DSP is stopped first, then the
        /// channel is stopped and the stream freed. The handle is then set to 0, so a second call
        /// finds nothing left to free.
        /// </summary>
        public void FreeTrackInfo(string caller, TrackInfo trackInfo)
        {
            if (trackInfo != null && trackInfo.IsValid())
                lock (trackInfo)
                {
                    if (trackInfo.BassInfoInstance.Stream != 0)
                    {
                        FreeGainAmplifier(caller, trackInfo);

                        StopStream(caller, trackInfo.BassInfoInstance.Stream);
                        FreeStream(caller, trackInfo.BassInfoInstance.Stream);
                        trackInfo.BassInfoInstance.Stream = 0;
                    }
                }
        }

        /// <summary>
        /// Seeks by byte offset; the overload below takes seconds and leaves the conversion to
        /// BASS.
        /// </summary>
        public void SetPosition(string caller, int stream, long position)
        {
            if (!Bass.BASS_ChannelSetPosition(stream, position))
            {
                string message = string.Format("{0} (SetPosition): Stream = {1}, Position = {2}", caller, stream, position);
                LogBassError(message);
            }
        }
        public void SetPosition(string caller, int stream, Double seconds)
        {
            if (!Bass.BASS_ChannelSetPosition(stream, seconds))
            {
                string message = string.Format("{0} (SetPosition): Stream = {1}, Seconds = {2}", caller, stream, seconds);
                LogBassError(message);
            }
        }

        public void LogBassInfo(string caller, string message)
        {
            AppConfig.Instance.MessageLogger.LogInfo("Info from '{0}': {1}", caller, message);
        }

        /// <summary>
        /// The argument is the full context text that goes into the log line. BASS keeps its last
        /// error code per thread, so this has to run on the thread that made the failing call,
        /// before any other BASS call. Nothing is logged when the code is BASS_OK.
        /// </summary>
        public void LogBassError(string caller)
        {
            BASSError error = Bass.BASS_ErrorGetCode();
            if (error != BASSError.BASS_OK) AppConfig.Instance.MessageLogger.LogError("BassError in {0}: '{1}'", caller, error.ToString());
        }

        /// <summary>
        /// Opens the device at a 48000 Hz output rate with default settings. It then logs the
        /// device details from BASS_GetInfo whether or not the init succeeded.
        /// </summary>
        public void InitPlaybackDevice(string caller, int playbackDeviceNumber)
        {
            if (!Bass.BASS_Init(playbackDeviceNumber, 48000, BASSInit.BASS_DEVICE_DEFAULT, IntPtr.Zero)) LogBassError(caller);

            BASS_INFO info = Bass.BASS_GetInfo();

            var messageLogger = AppConfig.Instance.MessageLogger;
            messageLogger.LogInfo("DirectSound version=0x{0}", info.dsver.ToString("X"));
            messageLogger.LogInfo("Enable EAX={0}", info.eax.ToString());
            messageLogger.LogInfo("Caps={0}", info.flags.ToString());
            messageLogger.LogInfo("Free 3D sample slots={0}", info.free3d.ToString());
            messageLogger.LogInfo("Free sample slots={0}", info.freesam.ToString());
            messageLogger.LogInfo("Output sample rate={0}", info.freq.ToString());
            messageLogger.LogInfo("Free device memory={0}", info.hwfree.ToString());
            messageLogger.LogInfo("Total device memory={0}", info.hwsize.ToString());
            messageLogger.LogInfo("Init flags={0}", info.initflags.ToString());
            messageLogger.LogInfo("Latency (milliseconds)={0}", info.latency.ToString());
            messageLogger.LogInfo("Maximum sample rate={0}", info.maxrate.ToString());
            messageLogger.LogInfo("Minimum sample rate={0}", info.minrate.ToString());
            messageLogger.LogInfo("Minimum recommended buffer length (milliseconds)={0}", info.minbuf.ToString());
            messageLogger.LogInfo("Number of available speakers={0}", info.speakers.ToString());
        }

        /// <summary>
        /// Sets BASS's playback buffer length in milliseconds; BASS applies this setting to streams
        /// created after it.
        /// </summary>
        public void SetLatency(string caller, int latencyInMilliseconds)
        {
            if (!Bass.BASS_SetConfig(BASSConfig.BASS_CONFIG_BUFFER, latencyInMilliseconds))
            {
                string message = string.Format("{0} (SetLatency): Buffer (ms) = {1}", caller, latencyInMilliseconds);
                LogBassError(message);
            }
        }

        /// <summary>
        /// Keys are positions in BASS's full device list, counted over disabled devices too, so
        /// they match BASS device numbers. For example, with devices 0 and 2 enabled and device 1
        /// disabled, the keys are 0 and 2.
        /// </summary>
        public Dictionary<int, BASS_DEVICEINFO> GetPlaybackDeviceInfos()
        {
            Dictionary<int, BASS_DEVICEINFO> deviceInfos = new Dictionary<int, BASS_DEVICEINFO>();
            int counter = 0;

            foreach (BASS_DEVICEINFO deviceInfo in Bass.BASS_GetDeviceInfos())
            {
                if (deviceInfo.IsEnabled) deviceInfos.Add(counter, deviceInfo);
                counter++;
            }

            return deviceInfos;
        }

        /// <summary>
        /// Uses the same keys as GetPlaybackDeviceInfos, each mapped to the device's name.
        /// </summary>
        public Dictionary<int, string> GetPlaybackDevices()
        {
            Dictionary<int, BASS_DEVICEINFO> deviceInfos = GetPlaybackDeviceInfos();
            Dictionary<int, string> deviceNames = new Dictionary<int, string>();

            foreach (KeyValuePair<int, BASS_DEVICEINFO> entry in deviceInfos)
            {
                deviceNames.Add(entry.Key, entry.Value.name);
            }

            return deviceNames;
        }

    }
}
