/*
 * Makes a player panel accept drops and forwards the first dropped item through one of four
 * events, chosen by the first data format name. Options enables AllowDrop on the panel and on each
 * direct FrameworkElement child present at that moment. The drag source must store a List of the
 * item type under a format named by that type's ToString, and only element zero of that list is
 * forwarded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using ZENVAREX.Contracts.Controls;
using ZENVAREX.Contracts.DataTypes;

namespace ZENVAREX.BackEnd.Presenters
{
    public class PlayerDropPresenter
    {
        #region fields
        private DockPanel _DockPanel = null;
        #endregion  // fields

        #region properties
        public event Action<SongInfo> Out_SongInfo;
        public event Action<FileInfo> Out_FileInfo;
        public event Action<CatalogItem> Out_CatalogItem;
        public event Action<HistoryItem> Out_HistoryItem;
        #endregion  // properties

        #region Options
        public void Options(SinglePlayerOptions options)
        {
            _DockPanel = options.PlayerDockPanel;

            _DockPanel.AllowDrop = true;
            _DockPanel.Drop += DockPanel_Drop;

            // Only children that exist when Options runs get AllowDrop. Elements added later are
            // not touched.
            foreach (object child in _DockPanel.Children)
            {
                if (child is FrameworkElement)
                {
                    FrameworkElement element = (FrameworkElement)child;
                    element.AllowDrop = true;
                }
            }
        }
        #endregion  // Options

        #region events
        private void DockPanel_Drop(object sender, DragEventArgs e)
        {
            String[] formats = e.Data.GetFormats();

            // A drop with no formats is ignored.
            if (formats.Length == 0)
                return;
            // Only the first format is considered. If a source lists another format first, no
            // event is raised even when a matching list is also present.
            String format = formats[0];

            // Type.ToString gives the namespace-qualified type name, so the drag source has to
            // register its data under exactly that string.
            if (format == typeof(WaitListInfo).ToString())
            {
                List<WaitListInfo> waitListInfos = e.Data.GetData(format) as List<WaitListInfo>;

                if (waitListInfos.Count != 0)
                {
                    // From a wait list drop, only the first entry's Song is forwarded, not the
                    // WaitListInfo itself.
                    SongInfo songInfo = waitListInfos[0].Song;
                    Out_SongInfo(songInfo);
                }
            }
            else if (format == typeof(FileInfo).ToString())
            {
                List<FileInfo> fileInfos = e.Data.GetData(format) as List<FileInfo>;

                if (fileInfos.Count != 0)
                {
                    // Multiple files in one drop still yield a single event for the first file.
                    FileInfo fileInfo = fileInfos[0];
                    Out_FileInfo(fileInfo);
                }
            }
            else if (format == typeof(CatalogItem).ToString())
            {
                List<CatalogItem> catalogItems = e.Data.GetData(format) as List<CatalogItem>;

                if (catalogItems.Count != 0)
                {
                    CatalogItem catalogItem = catalogItems[0];
                    Out_CatalogItem(catalogItem);
                }
            }
            else if (format == typeof(HistoryItem).ToString())
            {
                List<HistoryItem> historyItems = e.Data.GetData(format) as List<HistoryItem>;

                if (historyItems.Count != 0)
                {
                    HistoryItem historyItem = historyItems[0];
                    Out_HistoryItem(historyItem);
                }
            }
        }
        #endregion
    }
}
