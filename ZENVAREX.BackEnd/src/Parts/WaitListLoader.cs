/*
 * Loads the saved wait list when Initialize is called. A background thread reads WaitListItems.csv
 * beside the entry assembly, skips the first line, and turns each further line into a SongInfo.
 * Lines with fewer than ten fields, and lines whose song file no longer exists, are dropped. The
 * collection is then raised on Out_WaitListItems from that background thread; it is empty when the
 * file is missing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Parts
{
    public class WaitListLoader : AD4.AppDesigner.Core.Interfaces.IInitialize
    {
        #region Public Events

        public event Action<ObservableRangeCollection<WaitListInfo>> Out_WaitListItems;

        #endregion Public Events

        #region Public Methods

        public void Initialize(object args)
        {
            // Initialize returns at once. IsBackground means the thread does not keep the process
            // alive when the application exits.
            new Thread(() => LoadWaitListFromCSVFile()) { IsBackground = true }.Start();
        }


        private void LoadWaitListFromCSVFile()
        {
            var lExeFileInfo = new System.IO.FileInfo(System.Reflection.Assembly.GetEntryAssembly().Location);

            var lExeDirectory = lExeFileInfo.DirectoryName;

            var lFullPath = System.IO.Path.Combine(lExeDirectory, "WaitListItems.csv");

            var lResult = new ObservableRangeCollection<WaitListInfo>();


            if (File.Exists(lFullPath))
            {
                using (var lSr = new StreamReader(lFullPath))
                {
                    // The first line is read and thrown away as a header.
                    var lLine = lSr.ReadLine();
                    while ((lLine = lSr.ReadLine()) != null)
                    {
                        var lSongInfo = GetSongInfoFromLine(lLine);

                        if (lSongInfo != null)
                        {
                            lResult.Add(new WaitListInfo(lSongInfo));
                        }
                    }
                    lSr.Close();
                }
            }

            // The collection is raised on the loader thread, so handlers run there and not on the
            // caller's thread.
            this.Out_WaitListItems(lResult);
        }

        private SongInfo GetSongInfoFromLine(string line)
        {
            // Fields are quoted and separated by quote, semicolon, quote. So
            // "\"Alb\";...;\"C:\a.mp3\"" splits into "\"Alb", ..., "C:\a.mp3\"", leaving a quote
            // on the first and last fields.
            var lItems = line.Split(new string[] { "\";\"" }, StringSplitOptions.None);
            // A blank line or one with fewer than ten fields is skipped like a missing file.
            if (lItems.Length < 10) return null;

            // Drops the leading quote left on the first field.
            var lAlbum = lItems[0].Remove(0, 1);
            var lArtist = lItems[1];
            var lTitle = lItems[2];
            var lDuration = lItems[3];
            var lSampleRate = lItems[4];
            var lBitRate = lItems[5];
            var lGainFactor = lItems[6];
            var lCueInBytes = lItems[7];
            var lCueOutBytes = lItems[8];
            // Drops the trailing quote left on the last field.
            var lPathFileName = lItems[9].Remove(lItems[9].Length - 1, 1);

            if(File.Exists(lPathFileName))
            {
                // Duration and gain are stored times 100, so "18050" gives 180.5 seconds and "85"
                // gives 0.85. Convert uses the current culture. The braces set InSeconds and
                // InBytes on the objects SongInfo already holds rather than creating new ones, and
                // only the byte value of each cue is set.
                var lResult = new SongInfo(lPathFileName)
                {
                    Album = lAlbum,
                    Artist = lArtist,
                    Title = lTitle,
                    Duration = { InSeconds = Convert.ToDouble(lDuration) / 100 },
                    SampleRate = Convert.ToInt32(lSampleRate),
                    BitRate = Convert.ToInt32(lBitRate),
                    GainFactor = Convert.ToSingle(lGainFactor) / 100,
                    CueIn = { InBytes = Convert.ToInt64(lCueInBytes) },
                    CueOut = { InBytes = Convert.ToInt64(lCueOutBytes) },
                };

                return lResult;
            }

            return null;
        }
        #endregion Public Methods
    }
}
