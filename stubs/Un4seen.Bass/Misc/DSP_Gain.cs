// Stand-in for the BASS audio library (no package registry serves it): the gain (pre-amplifier)
// DSP. Started on a channel, its Gain scales the levels Bass.BASS_ChannelGetLevel measures on
// that channel until it is stopped or the stream is freed.
namespace Un4seen.Bass.Misc
{
    public class DSP_Gain
    {
        /// <summary>The channel the gain is started on.</summary>
        public int ChannelHandle { get; set; }

        /// <summary>The factor applied to the samples (1 = unchanged); read live while started.</summary>
        public double Gain { get; set; } = 1.0;

        // The channel the gain runs on, 0 when stopped; kept by Bass under its lock.
        internal int RunningOn;

        /// <summary>Starts the gain on ChannelHandle (moving it there if it ran on another
        /// channel); false with BASS_ERROR_HANDLE when the channel is not a live stream.</summary>
        public bool Start()
        {
            return Bass.StartGain(this, ChannelHandle);
        }

        /// <summary>Stops the gain; false with BASS_ERROR_HANDLE when it was not running (never
        /// started, already stopped, or its stream was freed).</summary>
        public bool Stop()
        {
            return Bass.StopGain(this);
        }
    }
}
