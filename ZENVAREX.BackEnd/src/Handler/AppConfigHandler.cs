/*
 * Reads a text config file next to the entry assembly, turns its "key: value // comment" lines
 * into an AppConfig with skin images, and configures BASS output devices and plugins. Every file
 * line is kept in memory with a map from key to line index. Later a changed setting rewrites only
 * its own line, and the whole file is saved on a background thread. GetAppConfig must run first,
 * since it fills the fields that the change handler and writer use.
 */
using ZENVAREX.BackEnd.Helpers;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Media.Imaging;
using Un4seen.Bass;
using Un4seen.Bass.Misc;

namespace ZENVAREX.BackEnd.Handler
{
    public class AppConfigHandler
    {
        #region Fields

        private string _AppConfigPathFileName;
        /// <summary>
        /// Holds every line of the file, comments and blanks included, so a rewrite keeps the
        /// file's layout.
        /// </summary>
        private string[] _AppConfigLines;
        /// <summary>
        /// Maps each key to the index of its line in _AppConfigLines.
        /// </summary>
        private Dictionary<string, int> _AppConfigMap;

        #endregion

        #region Methods

        public AppConfig GetAppConfig(ILogger messageLogger)
        {
            #region Read settings

            string appPath = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            _AppConfigPathFileName = System.IO.Path.Combine(appPath, "ZENVAREX.AppConfig.cfg");
            _AppConfigLines = File.ReadAllLines(_AppConfigPathFileName);
            _AppConfigMap = new Dictionary<string, int>();
            for (int i = 0; i < _AppConfigLines.Length; i++)
            {
                // Only lines whose first characters are // count as comments; a key is the trimmed
                // text before the first colon, and a repeated key makes Dictionary.Add throw
                // ArgumentException.
                if (!_AppConfigLines[i].StartsWith("//") && _AppConfigLines[i].Trim().Length != 0)
                {
                    string[] keySplit = _AppConfigLines[i].Split(new string[] { ":" }, StringSplitOptions.None);
                    _AppConfigMap.Add(keySplit[0].Trim(), i);
                }
            }
            #endregion Read settings

            Dictionary<string, string> configValues = GetConfigValues();
            // The file must contain a Skin key, or this lookup throws KeyNotFoundException.
            string skin = configValues["Skin"];
            Dictionary<string, BitmapImage> bitmapImages = GetBitmapImages(skin);
            AppConfig appConfig = new AppConfig(messageLogger, configValues, bitmapImages);
            // Subscribing before ConfigureBass means any change notification raised while
            // configuring devices is already handled and written back.
            appConfig.PropertyChanged += AppConfig_PropertyChanged;
            ConfigureBass(appConfig);
            return appConfig;
        }

        /// <summary>
        /// For each mapped line, strips "key:" and cuts at the first //, e.g. "Latency: 100 // ms"
        /// gives key Latency and value "100".
        /// </summary>
        private Dictionary<string, string> GetConfigValues()
        {
            Dictionary<string, string> configValues = new Dictionary<string, string>();
            foreach (string key in _AppConfigMap.Keys)
            {
                int index = _AppConfigMap[key];
                string line = _AppConfigLines[index];
                string restLine = line.Replace(key + ":", string.Empty);
                string[] valueComment = restLine.Split(new string[] { "//" }, StringSplitOptions.None);
                configValues.Add(key, valueComment[0].Trim());
            }
            return configValues;
        }

        /// <summary>
        /// Loads every .png in Skins/&lt;skin&gt; under the program folder, keyed by file name
        /// without extension, e.g. "play.png" becomes key "play"; the extension check ignores case.
        /// </summary>
        private Dictionary<string, BitmapImage> GetBitmapImages(string skin)
        {
            string appPath = System.Reflection.Assembly.GetEntryAssembly().Location;
            string rootPath = System.IO.Path.GetDirectoryName(appPath);
            string skinPath = System.IO.Path.Combine(rootPath, "Skins", skin);
            DirectoryInfo skinFolder = new DirectoryInfo(skinPath);
            Dictionary<string, BitmapImage> bitmapImages = new Dictionary<string, BitmapImage>();
            foreach (FileInfo fileInfo in skinFolder.GetFiles())
            {
                if (fileInfo.Extension.ToLower() == ".png")
                {
                    string key = fileInfo.Name.Replace(fileInfo.Extension, string.Empty);
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.UriSource = new Uri(fileInfo.FullName);
                    bitmapImage.EndInit();
                    bitmapImages.Add(key, bitmapImage);
                }
            }
            return bitmapImages;
        }

        /// <summary>
        /// Lists BASS devices by position, initializes the configured player and monitor devices,
        /// falls back to device 1 for either name that matches none, and stores the chosen numbers,
        /// latency and supported file extensions as config values.
        /// </summary>
        private void ConfigureBass(AppConfig appConfig)
        {
            appConfig.MessageLogger.LogInfo("------------------ AppConfigHandler.ConfigureBass: Started --------------");
            BassWrapper bassWrapper = new BassWrapper();
            #region  Load devices 

            Dictionary<int, Un4seen.Bass.BASS_DEVICEINFO> sortedBassDeviceInfos = new Dictionary<int, Un4seen.Bass.BASS_DEVICEINFO>();

            FileInfo executableLocation = new FileInfo(Assembly.GetEntryAssembly().Location);
            string pathToBassLibs = executableLocation.DirectoryName;
            // Native BASS libraries and plugins come from an x64 or x86 subfolder chosen by the
            // process bitness; the same folder is used for plugin loading below.
            if (System.Environment.Is64BitProcess)
                pathToBassLibs = System.IO.Path.Combine(pathToBassLibs, "x64");
            else pathToBassLibs = System.IO.Path.Combine(pathToBassLibs, "x86");
            BassNet.Registration("registration@mail.example", "BASS_REGISTRATION_KEY");
            appConfig.MessageLogger.LogInfo("Try to load Bass libs from '{0}'", pathToBassLibs);
            // If loading fails, the device list stays empty, so both devices fall through to the
            // device-1 fallback below.
            if (!Bass.LoadMe(pathToBassLibs))
                bassWrapper.LogBassError("AppConfigHandler.ConfigureBass");
            else
            {
                appConfig.MessageLogger.LogInfo("Bass.Net: '{0}'", BassNet.InternalName);
                //Now lets list all devices
                int deviceNumber = 0;
                // Device numbers are positions in the returned list, starting at 0.
                foreach (BASS_DEVICEINFO device in Bass.BASS_GetDeviceInfos())
                {
                    appConfig.MessageLogger.LogInfo("Device-Nr.: {0}, Name '{1}', is enabled: {2}", deviceNumber.ToString(), device.name, device.IsEnabled.ToString());
                    sortedBassDeviceInfos.Add(deviceNumber, device);
                    deviceNumber += 1;
                }
            }
            #endregion Load Devices

            int indexPlayer = 0;
            int indexMonitor = 0;
            foreach (KeyValuePair<int, Un4seen.Bass.BASS_DEVICEINFO> pair in sortedBassDeviceInfos)
            {
                // The player check runs first in each pass, so when both names match one device
                // indexPlayer is already equal to it below.
                if (pair.Value.ToString() == appConfig.GetValueAsString("PlayerPlaybackDeviceName"))
                {
                    indexPlayer = pair.Key;
                    appConfig.MessageLogger.LogInfo("Player Playback device found. Device-Nr. = '{0}'", pair.Key.ToString());
                    bassWrapper.InitPlaybackDevice("AppConfigHandler.ConfigureBass (PlayerPlaybackDevice)", pair.Key);
                }
                if (pair.Value.ToString() == appConfig.GetValueAsString("MonitorPlaybackDeviceName"))
                {
                    indexMonitor = pair.Key;
                    appConfig.MessageLogger.LogInfo("Monitor Playback device found. Device-Nr. = '{0}'", pair.Key.ToString());
                    // Skips a second initialization when the monitor shares the player's device.
                    if (indexMonitor != indexPlayer)
                        bassWrapper.InitPlaybackDevice("AppConfigHandler.ConfigureBass (MonitorPlaybackDevice)", pair.Key);
                }
            }
            // A number of 0 is treated as "not found"; the device is then 1 and the stored name is
            // replaced by device 1's name when the list has that entry.
            if (indexMonitor == 0)
            {
                appConfig.MessageLogger.LogWarning("Can't identify Monitor Playback Device. Take default device instead!");
                indexMonitor = 1;
                // With fewer than two devices listed, as when loading BASS failed, the name is kept.
                if (sortedBassDeviceInfos.ContainsKey(1))
                    appConfig.SetValue("MonitorPlaybackDeviceName", sortedBassDeviceInfos[1].name);
                bassWrapper.InitPlaybackDevice("AppConfigHandler.ConfigureBass (Default! MonitorPlaybackDevice)", indexMonitor);
            }
            // The chosen device numbers are added as new config values, so other code reads them
            // next to the names.
            appConfig.AddNewValue("MonitorPlaybackDeviceNumber", indexMonitor.ToString());
            if (indexPlayer == 0)
            {
                appConfig.MessageLogger.LogWarning("Can't identify Player Playback Device. Take default device instead!");
                indexPlayer = 1;
                if (sortedBassDeviceInfos.ContainsKey(1))
                    appConfig.SetValue("PlayerPlaybackDeviceName", sortedBassDeviceInfos[1].name);
                bassWrapper.InitPlaybackDevice("AppConfigHandler.ConfigureBass (Default! MonitorPlaybackDevice)", indexPlayer);
            }
            appConfig.AddNewValue("PlayerPlaybackDeviceNumber", indexPlayer.ToString());

            bassWrapper.SetLatency("AppConfigHandler.ConfigureBass", appConfig.GetValueToInt("Latency"));

            // The supported-extensions string is built from the plugins found in the library
            // folder.
            Dictionary<int, string> plugins = Bass.BASS_PluginLoadDirectory(pathToBassLibs);
            string supportedFileExtensions = Un4seen.Bass.Utils.BASSAddOnGetSupportedFileExtensions(plugins, true);
            appConfig.AddNewValue("SupportedFileExtensions", supportedFileExtensions);
            appConfig.MessageLogger.LogInfo("Currently supported file extenstion: '{0}'", supportedFileExtensions);
            appConfig.MessageLogger.LogInfo("AppConfigHandler.ConfigureBass: Finished.");
        }

        /// <summary>
        /// A changed key that has a line in the file gets that line rebuilt with its trailing
        /// comment kept, e.g. "Skin: Dark // theme" becomes "Skin: Light // theme". A line without
        /// a comment gains an empty "// ". Keys without a line are skipped and never saved.
        /// </summary>
        private void AppConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_AppConfigMap.ContainsKey(e.PropertyName))
            {
                int index = _AppConfigMap[e.PropertyName];
                string line = _AppConfigLines[index];
                string restLine = line.Replace(e.PropertyName + ":", string.Empty);
                string[] valueComment = restLine.Split(new string[] { "//" }, StringSplitOptions.None);
                string comment = valueComment.Length > 1 ? valueComment[1].Trim() : string.Empty;
                AppConfig appConfig = (AppConfig)sender;
                string newLine = string.Format("{0}: {1} // {2}", e.PropertyName, appConfig.GetValueAsString(e.PropertyName), comment);
                _AppConfigLines[index] = newLine;
                // Each change starts its own thread that writes the whole line array; the writer's
                // lock keeps these saves from overlapping.
                Thread thread = new Thread(() => WriteAppConfigValues());
                thread.Start();
                // A skin change reloads the images from the new skin folder right away.
                if (e.PropertyName == "Skin")
                {
                    appConfig.BitmapImages = GetBitmapImages(appConfig.GetValueAsString("Skin"));
                }
            }
        }

        /// <summary>
        /// Serializes file writes started by separate change threads.
        /// </summary>
        private object _Lock = new object();

        private void WriteAppConfigValues()
        {
            lock (_Lock)
            {
                using (StreamWriter configFile = new StreamWriter(_AppConfigPathFileName, false))
                {
                    foreach (string line in _AppConfigLines)
                        configFile.WriteLine(line);
                    configFile.Close();
                }
            }
        }

        #endregion
    }
}
