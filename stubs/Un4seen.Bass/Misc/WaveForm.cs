// Stand-in for the BASS audio library's Un4seen.Bass.Misc.WaveForm (not served by any registry).
// The program only keeps it as a property type in BassInfo.
namespace Un4seen.Bass.Misc
{
    public class WaveForm
    {
    }
}
