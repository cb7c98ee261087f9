// Stand-in for the BASS audio library (no package registry serves it): the callback type of
// Bass.BASS_ChannelSetSync. The stand-in calls it on its own clock thread.
using System;

namespace Un4seen.Bass
{
    /// <summary>Called when a sync fires: the sync handle, the channel handle, data (0 for a
    /// position sync) and the user value given to BASS_ChannelSetSync.</summary>
    public delegate void SYNCPROC(int handle, int channel, int data, IntPtr user);
}
