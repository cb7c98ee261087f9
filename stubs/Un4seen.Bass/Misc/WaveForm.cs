// Stand-in for the BASS audio library (no package registry serves it): the wave form renderer.
// The program only keeps it as a property type in BassInfo and calls no member, so it is empty.
namespace Un4seen.Bass.Misc
{
    public class WaveForm
    {
    }
}
