/*
 * Emits the stored root folder every ten seconds after In_Start, and once more from In_End after
 * the timer is stopped.
 */
using ZENVAREX.Contracts.DataTypes;
using System;
using System.Collections.Generic;
using System.Timers;

namespace ZENVAREX.BackEnd.Parts
{
    public class CatalogItemsRefresher
    {
        public void In_Start(RootFolder rootFolder)
        {
            _RootFolder = rootFolder;

            // The interval is in milliseconds, so 10000 gives one emission every ten seconds.
            _Timer = new Timer(10000);
            _Timer.Elapsed += Timer_Elapsed;
            _Timer.Start();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so Out_Output subscribers
        /// run off the caller's thread.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Out_Output(_RootFolder);
        }

        public void In_End(RootFolder rootFolder, List<CatalogItem> catalogItems)
        {
            _Timer.Stop();
            _Timer = null;
            // Emits the root folder passed to this method, not the one stored by In_Start.
            Out_Output(rootFolder);
        }

        public event Action<RootFolder> Out_Output;

        private Timer _Timer = new Timer();
        private RootFolder _RootFolder;
    }
}
