// Stand-in for the BASS audio library (no package registry serves it): one stream's state.
// Playing is a clock: the position is the frame where play (re)started plus the real time
// since then at the file's sample rate, computed on demand. Volume slides are computed the
// same way. All members are called under Bass's lock.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Un4seen.Bass.Misc;

namespace Un4seen.Bass
{
    /// <summary>A position sync waiting to fire.</summary>
    internal sealed class PositionSync
    {
        public int Handle;
        public long Frame;
        public SYNCPROC Proc;
        public IntPtr User;
    }

    internal sealed class Channel
    {
        private readonly float[] _samples;
        private BASSActive _state = BASSActive.BASS_ACTIVE_STOPPED;
        private long _baseFrame;        // position when play last (re)started, or the held position
        private long _startTimestamp;   // Stopwatch timestamp when play last (re)started

        private float _volume = 1f;
        private bool _sliding;
        private float _slideFrom, _slideTo;
        private long _slideStart;
        private double _slideMilliseconds;

        public Channel(int handle, int device, DecodedAudio audio, int bytesPerSample)
        {
            Handle = handle;
            Device = device;
            _samples = audio.Samples;
            Channels = audio.Channels;
            SampleRate = audio.SampleRate;
            Frames = audio.Frames;
            BytesPerSample = bytesPerSample;
        }

        public int Handle { get; }
        public int Device { get; set; }
        public int Channels { get; }
        public int SampleRate { get; }
        public long Frames { get; }
        public int BytesPerSample { get; }
        public long FrameBytes { get { return (long)Channels * BytesPerSample; } }
        public long LengthBytes { get { return Frames * FrameBytes; } }
        public double BytesPerSecond { get { return (double)SampleRate * FrameBytes; } }

        /// <summary>Syncs not fired yet.</summary>
        public List<PositionSync> Syncs { get; } = new List<PositionSync>();
        /// <summary>Started gains on this channel.</summary>
        public List<DSP_Gain> Gains { get; } = new List<DSP_Gain>();
        /// <summary>Syncs between this frame and the current position are due (the clock thread
        /// moves it on after each check; a jump sets it to the new position).</summary>
        public long SyncFromFrame { get; set; }
        /// <summary>Set when the channel ran to its end and the clock thread has not checked its
        /// syncs since.</summary>
        public bool EndedUnchecked { get; set; }

        public static long Now()
        {
            return Stopwatch.GetTimestamp();
        }

        /// <summary>The state, stopping the channel when its clock has passed the end.</summary>
        public BASSActive State(long now)
        {
            PositionFrame(now);
            return _state;
        }

        /// <summary>The current position in frames; a playing channel that reached its end stops
        /// there.</summary>
        public long PositionFrame(long now)
        {
            if (_state != BASSActive.BASS_ACTIVE_PLAYING) return _baseFrame;

            double seconds = (now - _startTimestamp) / (double)Stopwatch.Frequency;
            long frame = _baseFrame + (long)Math.Floor(seconds * SampleRate);
            if (frame >= Frames)
            {
                _state = BASSActive.BASS_ACTIVE_STOPPED;
                _baseFrame = Frames;
                EndedUnchecked = true;
                return Frames;
            }
            return frame;
        }

        public void SetPositionFrame(long frame, long now)
        {
            PositionFrame(now);
            _baseFrame = frame;
            _startTimestamp = now;
            SyncFromFrame = frame;
        }

        public void Play(bool restart, long now)
        {
            long frame = PositionFrame(now);
            if (restart)
            {
                frame = 0;
                SyncFromFrame = 0;
            }
            if (_state != BASSActive.BASS_ACTIVE_PLAYING || restart)
            {
                _baseFrame = frame;
                _startTimestamp = now;
                _state = BASSActive.BASS_ACTIVE_PLAYING;
            }
        }

        /// <summary>Holds the position; false when the channel is not playing.</summary>
        public bool Pause(long now)
        {
            long frame = PositionFrame(now);
            if (_state != BASSActive.BASS_ACTIVE_PLAYING) return false;
            _baseFrame = frame;
            _state = BASSActive.BASS_ACTIVE_PAUSED;
            return true;
        }

        /// <summary>Stops, keeping the position.</summary>
        public void Stop(long now)
        {
            _baseFrame = PositionFrame(now);
            _state = BASSActive.BASS_ACTIVE_STOPPED;
        }

        public float Volume(long now)
        {
            if (!_sliding) return _volume;
            double elapsedMs = (now - _slideStart) * 1000.0 / Stopwatch.Frequency;
            if (elapsedMs >= _slideMilliseconds)
            {
                _sliding = false;
                _volume = _slideTo;
                return _volume;
            }
            return (float)(_slideFrom + (_slideTo - _slideFrom) * (elapsedMs / _slideMilliseconds));
        }

        public void SetVolume(float volume)
        {
            _sliding = false;
            _volume = volume;
        }

        /// <summary>Slides linearly from the current volume to the target over the given time.</summary>
        public void SlideVolume(float target, int milliseconds, long now)
        {
            if (milliseconds <= 0)
            {
                SetVolume(target);
                return;
            }
            _slideFrom = Volume(now);
            _slideTo = target;
            _slideStart = now;
            _slideMilliseconds = milliseconds;
            _sliding = true;
        }

        /// <summary>
        /// The peak of each side over the last 20 ms before the position (the first 20 ms at the
        /// start), full scale 1.0; a mono file gives the same peak on both sides.
        /// </summary>
        public void Peaks(long frame, out float left, out float right)
        {
            long window = Math.Max(1, SampleRate / 50);
            long from = frame - window;
            long to = frame;
            if (from < 0)
            {
                from = 0;
                to = Math.Min(window, Frames);
            }
            left = 0f;
            right = 0f;
            for (long f = from; f < to; f++)
            {
                long i = f * Channels;
                float l = Math.Abs(_samples[i]);
                float r = Channels > 1 ? Math.Abs(_samples[i + 1]) : l;
                if (l > left) left = l;
                if (r > right) right = r;
            }
        }
    }
}
