// Stand-in for the BASS audio library (no package registry serves it): the licence
// registration of the .NET wrapper. The stand-in holds no licence check: it accepts no key and
// stays unregistered whatever is passed.
namespace Un4seen.Bass
{
    public static class BassNet
    {
        /// <summary>Names the library in use: the stand-in, without a native library.</summary>
        public static string InternalName
        {
            get { return "BASS stand-in (no native library)"; }
        }

        /// <summary>A licence registration: the stand-in ignores the e-mail and key and stays
        /// unregistered.</summary>
        public static void Registration(string email, string registrationKey)
        {
        }
    }
}
