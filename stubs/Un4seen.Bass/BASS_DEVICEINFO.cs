// Stand-in for the BASS audio library (no package registry serves it): one entry of the
// device list given by Bass.BASS_GetDeviceInfos.
namespace Un4seen.Bass
{
    /// <summary>A playback device: its name and whether it can be used.</summary>
    public sealed class BASS_DEVICEINFO
    {
        internal BASS_DEVICEINFO(string name, bool isEnabled)
        {
            this.name = name;
            IsEnabled = isEnabled;
        }

        /// <summary>The device's display name.</summary>
        public string name { get; }

        /// <summary>True when the device can be initialised.</summary>
        public bool IsEnabled { get; }

        /// <summary>The name, which is what the program compares with its configured device names.</summary>
        public override string ToString()
        {
            return name;
        }
    }
}
