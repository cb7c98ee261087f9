// Stand-in for the BASS audio library (no package registry serves it): the output information
// given by Bass.BASS_GetInfo. There is no hardware behind the stand-in, so the hardware fields
// are 0 and the rest describe a plain software stereo output.
namespace Un4seen.Bass
{
    /// <summary>What the current output device offers.</summary>
    public sealed class BASS_INFO
    {
        /// <summary>Capability flags (none).</summary>
        public int flags;
        /// <summary>Total device memory in bytes (none).</summary>
        public int hwsize;
        /// <summary>Free device memory in bytes (none).</summary>
        public int hwfree;
        /// <summary>Free hardware sample slots (none).</summary>
        public int freesam;
        /// <summary>Free hardware 3D sample slots (none).</summary>
        public int free3d;
        /// <summary>Minimum hardware sample rate (none).</summary>
        public int minrate;
        /// <summary>Maximum hardware sample rate (none).</summary>
        public int maxrate;
        /// <summary>EAX support (none).</summary>
        public bool eax;
        /// <summary>Minimum recommended buffer length in milliseconds: the configured buffer length.</summary>
        public int minbuf;
        /// <summary>DirectSound version (none).</summary>
        public int dsver;
        /// <summary>Output latency in milliseconds (nothing is sent anywhere).</summary>
        public int latency;
        /// <summary>The flags given to BASS_Init.</summary>
        public BASSInit initflags;
        /// <summary>Number of speakers.</summary>
        public int speakers;
        /// <summary>Output sample rate: the rate given to BASS_Init.</summary>
        public int freq;
    }
}
