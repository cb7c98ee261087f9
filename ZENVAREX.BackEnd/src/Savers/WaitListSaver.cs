/*
 * Mirrors a wait list collection into a semicolon-separated CSV file beside the entry assembly,
 * rewriting the whole file after every collection change. Initialize sets the file path and builds
 * the quoted header. In_WaitListItems attaches the collection. Initialize must run before the
 * first change, since each save uses the path and header it sets. Each save runs on its own new
 * thread and works on a snapshot copy of the items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using AD4.AppDesigner.Core.Interfaces;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Util;


namespace ZENVAREX.BackEnd.Savers
{
    public class WaitListSaver  : IInitialize
    {
        #region fields
        private string _WaitListPathFileName;
        #endregion  // fields

        #region In_WaitListItems
        public void In_WaitListItems(ObservableRangeCollection<WaitListInfo> waitListItems)
        {
            // Only later changes trigger saves; attaching the collection does not write the file.
            _WaitListItems = waitListItems;
            _WaitListItems.CollectionChanged += WaitListItems_CollectionChanged;
        }

        /// <summary>
        /// Each change starts its own thread, so several saves can be queued up; _Lock makes them
        /// run one at a time, and the last one to run wins. A folder that can't be written or a
        /// locked file is logged, and the next change saves again.
        /// </summary>
        void WaitListItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Thread saveThread = new Thread(new ThreadStart(() =>
            {
                try { SaveWaitListItemsToCSV(); }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    AppConfig.Instance.MessageLogger.LogError("WaitListSaver.SaveWaitListItems: {0}", ex.Message);
                }
            }));
            saveThread.Start();
        }

        // fields

        private object _Lock = new object();
        private String _HeaderLineString = null;
        private ObservableRangeCollection<WaitListInfo> _WaitListItems = null;
        /// <summary>
        /// While this stays false, the info message at the start of each save is not logged.
        /// </summary>
        private Boolean _LogInfoMessages = false;


        private void SaveWaitListItemsToCSV()
        {
            // first lock all!
            lock (_Lock)
            {
                if (_LogInfoMessages)
                    AppConfig.Instance.MessageLogger.LogInfo("WaitListSaver.SaveWaitListItems: Starting to save {0} waitlist waitListInfos", _WaitListItems.Count.ToString());

                // get a copy of the waitlist items
                List<WaitListInfo> waitListCopy;
                // Locks the collection object itself just for the copy. This excludes only code
                // that also locks on that collection, and it lets the file writing happen outside
                // that lock.
                lock (_WaitListItems)
                {
                    waitListCopy =
                        new List<WaitListInfo>(_WaitListItems);
                }
                // create a streamwriter and write column headers
                using (StreamWriter outWriter = new StreamWriter(_WaitListPathFileName, false))
                {
                    outWriter.WriteLine(_HeaderLineString);

                    // create a line for each item in the copy and write it
                    foreach (WaitListInfo waitListInfo in waitListCopy)
                    {
                        List<String> propertyData = new List<string>();

                        propertyData.Add(waitListInfo.Song.Album);
                        propertyData.Add(waitListInfo.Song.Artist);
                        propertyData.Add(waitListInfo.Song.Title);
                        // Duration is stored as hundredths of a second, rounded with no decimals:
                        // 215.347 s becomes "21535".
                        propertyData.Add((waitListInfo.Song.Duration.InSeconds*100).ToString("F0"));
                        propertyData.Add(waitListInfo.Song.SampleRate.ToString());
                        propertyData.Add(waitListInfo.Song.BitRate.ToString());
                        // Gain is stored as a percentage: 0.85 becomes "85".
                        propertyData.Add((waitListInfo.Song.GainFactor*100).ToString("F0"));
                        propertyData.Add(waitListInfo.Song.CueIn.InBytes.ToString());
                        propertyData.Add(waitListInfo.Song.CueOut.InBytes.ToString());
                        propertyData.Add(waitListInfo.Song.PathFileName);

                        // Each value is wrapped in double quotes and separated by semicolons, e.g.
                        // "Album";"Artist";"Title".
                        String line = "\"" + String.Join("\";\"", propertyData) + "\"";
                        outWriter.WriteLine(line);
                    }
                    outWriter.Close();
                }
            }
        }
        #endregion  // In_WaitListItems


        #region interface IInitialize
        public void Initialize(Object args)
        {
            // The file is placed in the entry executable's directory, not in the current working
            // directory.
            FileInfo info = new FileInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
            string exeDirectory = info.DirectoryName;

            _WaitListPathFileName = Path.Combine(exeDirectory, "WaitListItems.csv");

            List<String> data = new List<string>();

            data.Add("Album");
            data.Add("Artist");
            data.Add("Title");
            data.Add("Duration");
            data.Add("SampleRate");
            data.Add("BitRate");
            data.Add("GainFactor");
            data.Add("CueInInBytes");
            data.Add("CueOutInBytes");
            data.Add("PathFileName");

            // The header uses the same quoting and separator as the item lines, and its order must
            // match the ten values added per item.
            _HeaderLineString = "\"" + String.Join("\";\"", data) + "\"";
        }
        #endregion  // interface IInitialize

    }
}
