// Stand-in for the BASS audio library (no package registry serves it): decodes a whole WAV
// file to interleaved float samples with NAudio, for streams and for the normalization scan.
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;

namespace Un4seen.Bass
{
    /// <summary>A decoded file: interleaved float samples (full scale 1.0), rate and channels.</summary>
    internal sealed class DecodedAudio
    {
        public float[] Samples;
        public int SampleRate;
        public int Channels;

        public long Frames
        {
            get { return Samples.LongLength / Channels; }
        }
    }

    internal static class WaveDecoder
    {
        /// <summary>The extensions the stand-in decodes, in the form the program's file finder
        /// tests against (a substring test for ".wav").</summary>
        public const string SupportedExtensions = "*.wav";

        /// <summary>
        /// Decodes the file, or gives null and the reason: BASS_ERROR_FILEOPEN when it cannot be
        /// opened, BASS_ERROR_FILEFORM when it is not a WAV file NAudio can read.
        /// </summary>
        public static DecodedAudio Decode(string path, out BASSError error)
        {
            FileStream file;
            try
            {
                file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (Exception)
            {
                error = BASSError.BASS_ERROR_FILEOPEN;
                return null;
            }

            try
            {
                using (file)
                using (var reader = new WaveFileReader(file))
                {
                    ISampleProvider provider = reader.ToSampleProvider();
                    int channels = provider.WaveFormat.Channels;
                    int rate = provider.WaveFormat.SampleRate;
                    if (channels < 1 || rate < 1)
                    {
                        error = BASSError.BASS_ERROR_FILEFORM;
                        return null;
                    }

                    long expected = Math.Max(0, Math.Min(reader.SampleCount * channels, int.MaxValue / 2));
                    var samples = new List<float>((int)expected);
                    var buffer = new float[4096 * channels];
                    int read;
                    while ((read = provider.Read(buffer.AsSpan())) > 0)
                    {
                        for (int i = 0; i < read; i++) samples.Add(buffer[i]);
                    }
                    // Only whole frames count.
                    int whole = samples.Count - samples.Count % channels;
                    if (whole != samples.Count) samples.RemoveRange(whole, samples.Count - whole);

                    error = BASSError.BASS_OK;
                    return new DecodedAudio { Samples = samples.ToArray(), SampleRate = rate, Channels = channels };
                }
            }
            catch (Exception)
            {
                error = BASSError.BASS_ERROR_FILEFORM;
                return null;
            }
        }
    }
}
