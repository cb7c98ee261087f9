// Stand-in for the BASS audio library's Un4seen.Bass.Misc.DSP_Gain (not served by any registry).
namespace Un4seen.Bass.Misc
{
    public class DSP_Gain
    {
    }
}
