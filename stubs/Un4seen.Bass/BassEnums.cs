// Stand-in for the BASS audio library (no package registry serves it): the enumerations and
// flags the program names, with only the members it uses (plus the error codes the stand-in
// reports). The numeric values are the stand-in's own.
using System;

namespace Un4seen.Bass
{
    /// <summary>What a channel is doing.</summary>
    public enum BASSActive
    {
        BASS_ACTIVE_STOPPED = 0,
        BASS_ACTIVE_PLAYING = 1,
        BASS_ACTIVE_PAUSED = 3,
    }

    /// <summary>Channel attributes; only the volume (0..1) is supported.</summary>
    public enum BASSAttribute
    {
        BASS_ATTRIB_VOL = 2,
    }

    /// <summary>Error codes given by Bass.BASS_ErrorGetCode.</summary>
    public enum BASSError
    {
        /// <summary>The last call succeeded.</summary>
        BASS_OK = 0,
        /// <summary>The file could not be opened (missing, no access).</summary>
        BASS_ERROR_FILEOPEN = 2,
        /// <summary>The file is not in a format the stand-in decodes.</summary>
        BASS_ERROR_FILEFORM = 41,
        /// <summary>The handle is not a live stream.</summary>
        BASS_ERROR_HANDLE = 5,
        /// <summary>The needed device has not been initialised with BASS_Init.</summary>
        BASS_ERROR_INIT = 8,
        /// <summary>The device number does not exist.</summary>
        BASS_ERROR_DEVICE = 23,
        /// <summary>The device has already been initialised.</summary>
        BASS_ERROR_ALREADY = 14,
        /// <summary>The position is outside the stream.</summary>
        BASS_ERROR_POSITION = 7,
        /// <summary>A parameter is not valid.</summary>
        BASS_ERROR_ILLPARAM = 20,
        /// <summary>The attribute, config option or sync type is not supported.</summary>
        BASS_ERROR_ILLTYPE = 19,
        /// <summary>The channel is not playing.</summary>
        BASS_ERROR_NOPLAY = 24,
        /// <summary>The requested feature is not available in the stand-in.</summary>
        BASS_ERROR_NOTAVAIL = 37,
    }

    /// <summary>Stream creation flags.</summary>
    [Flags]
    public enum BASSFlag
    {
        BASS_DEFAULT = 0,
        /// <summary>Samples are 32-bit float: byte positions count 4 bytes per sample per channel
        /// (without it, 16-bit: 2 bytes).</summary>
        BASS_SAMPLE_FLOAT = 0x1,
        /// <summary>Scan the whole file at creation; the stand-in always decodes the whole file.</summary>
        BASS_STREAM_PRESCAN = 0x2,
    }

    /// <summary>BASS_Init flags.</summary>
    [Flags]
    public enum BASSInit
    {
        BASS_DEVICE_DEFAULT = 0,
    }

    /// <summary>Config options for BASS_SetConfig.</summary>
    public enum BASSConfig
    {
        /// <summary>Playback buffer length in milliseconds.</summary>
        BASS_CONFIG_BUFFER = 0,
    }

    /// <summary>Sync types for BASS_ChannelSetSync.</summary>
    public enum BASSSync
    {
        /// <summary>Fires once when a playing channel passes a byte position.</summary>
        BASS_SYNC_POS = 0,
    }
}
