// Stand-in for the BASS audio library (no package registry serves it): the helper functions the
// program calls: normalization gain measured from a file's decoded samples, the file extensions
// the stand-in decodes, and splitting a level into its left and right words.
using System;
using System.Collections.Generic;

namespace Un4seen.Bass
{
    public static class Utils
    {
        /// <summary>
        /// Scans the decoded samples of a file between start and end (seconds; a negative start
        /// means the beginning, an end of 0 or less or past the length means the end) for the
        /// peak, gives it in peak (full scale 1.0) and returns the gain that brings it to full
        /// scale (1/peak; 1 for a silent range). winsize is not needed for a peak scan and is
        /// ignored. Returns -1, with the error for Bass.BASS_ErrorGetCode, when the file cannot be
        /// read (BASS_ERROR_FILEOPEN, BASS_ERROR_FILEFORM) or the range is empty
        /// (BASS_ERROR_POSITION).
        /// </summary>
        public static float GetNormalizationGain(string filename, float winsize, double start, double end, ref float peak)
        {
            if (string.IsNullOrEmpty(filename))
            {
                Bass.Fail(BASSError.BASS_ERROR_FILEOPEN);
                return -1f;
            }
            BASSError error;
            DecodedAudio audio = WaveDecoder.Decode(filename, out error);
            if (audio == null)
            {
                Bass.Fail(error);
                return -1f;
            }

            long fromFrame = start < 0 || double.IsNaN(start) ? 0 : (long)Math.Floor(start * audio.SampleRate);
            long toFrame = end <= 0 || double.IsNaN(end) ? audio.Frames : (long)Math.Floor(end * audio.SampleRate);
            if (toFrame > audio.Frames) toFrame = audio.Frames;
            if (fromFrame >= toFrame)
            {
                Bass.Fail(BASSError.BASS_ERROR_POSITION);
                return -1f;
            }

            float max = 0f;
            long last = toFrame * audio.Channels;
            for (long i = fromFrame * audio.Channels; i < last; i++)
            {
                float value = Math.Abs(audio.Samples[i]);
                if (value > max) max = value;
            }

            peak = max;
            Bass.Ok();
            return max > 0f ? 1f / max : 1f;
        }

        /// <summary>
        /// The file extensions that can be played, as a list like "*.wav" that the program tests
        /// with a substring match on ".wav". The stand-in's built-in decoder reads WAV files
        /// (listed when includeBASS is true); it loads no plug-ins, so the plug-in list adds
        /// nothing.
        /// </summary>
        public static string BASSAddOnGetSupportedFileExtensions(Dictionary<int, string> plugins, bool includeBASS)
        {
            return includeBASS ? WaveDecoder.SupportedExtensions : string.Empty;
        }

        /// <summary>The low 16 bits (the left level of BASS_ChannelGetLevel).</summary>
        public static int LowWord32(int number)
        {
            return number & 0xFFFF;
        }

        /// <summary>The high 16 bits (the right level of BASS_ChannelGetLevel).</summary>
        public static int HighWord32(int number)
        {
            return (int)((uint)number >> 16);
        }
    }
}
