/*
 * Groups the explorer, catalog, playlist and history flows and converts their outputs into song
 * data. Every path ends in one of two public events: a single song, or a batch to append to the
 * wait list. Playlist items are first turned into catalog items and then reuse the catalog
 * converters. Calls must come in this order: BuildInstances, then BuildFlows, then Configure and
 * Initialize, each of which forwards to all four child flows.
 */
using ZENVAREX.BackEnd.Asynchronizers ;
using ZENVAREX.BackEnd.Converters ;
using ZENVAREX.Contracts.DataTypes ;
using System ;
using System.Collections.Generic ;
using System.Windows ;
using System.Windows.Controls ;
using System.Windows.Controls.Primitives ;

namespace ZENVAREX.WPFFrontEnd
{
    /// <summary>
    /// Parent of the four child flows; it connects them to each other and to its converters.
    /// </summary>
    public class SongLibraryFlow
    {
        public ExplorerFlow ExplorerFlowInstance { get; private set; }
        public CatalogFlow CatalogFlowInstance { get; private set; }
        public PlaylistFlow PlaylistFlowInstance { get; private set; }
        public HistoryFlow HistoryFlowInstance { get; private set; }

        /// <summary>
        /// Creating the child flows here means the properties are already non-null when
        /// BuildInstances and BuildFlows use them.
        /// </summary>
        public SongLibraryFlow()
        {
            ExplorerFlowInstance = new ExplorerFlow();
            CatalogFlowInstance = new CatalogFlow();
            PlaylistFlowInstance = new PlaylistFlow();
            HistoryFlowInstance = new HistoryFlow();
        }

        /// <summary>
        /// Explorer file converters, one for a batch and one for a single file.
        /// </summary>
        private FileInfosAsynchronizer _FileInfosAsynchronizer = null;
        private FileInfosToSongInfosConverter _FileInfosToSongInfosConverter = null;
        private FileInfoToSongInfoConverter _FileInfoToSongInfoConverter = null;

        private CatalogItemToSongInfoConverter _CatalogItemToSongInfoConverter = null;
        private CatalogItemsAsynchronizer _CatalogItemsAsynchronizer = null;
        private CatalogItemsToSongInfosConverter _CatalogItemsToSongInfosConverter = null;

        /// <summary>
        /// These map playlist items to catalog items, not to song infos, so playlist output passes
        /// through the catalog converters below.
        /// </summary>
        private PlaylistItemToCatalogItemConverter _PlaylistItemToCatalogItemConverter = null;
        private PlaylistItemsAsynchronizer _PlaylistItemsAsynchronizer = null;
        private PlaylistItemsToCatalogItemsConverter _PlaylistItemsToCatalogItemsConverter = null;

        public void BuildInstances(AppBuilder appBuilder)
        {
            _FileInfosAsynchronizer = new FileInfosAsynchronizer();
            _FileInfosToSongInfosConverter = new FileInfosToSongInfosConverter();
            _FileInfoToSongInfoConverter = new FileInfoToSongInfoConverter();

            _CatalogItemToSongInfoConverter = new CatalogItemToSongInfoConverter();
            _CatalogItemsAsynchronizer = new CatalogItemsAsynchronizer();
            _CatalogItemsToSongInfosConverter = new CatalogItemsToSongInfosConverter();
            
            _PlaylistItemToCatalogItemConverter = new PlaylistItemToCatalogItemConverter();
            _PlaylistItemsAsynchronizer = new PlaylistItemsAsynchronizer();
            _PlaylistItemsToCatalogItemsConverter = new PlaylistItemsToCatalogItemsConverter();

            // The child flows build their own components after this flow's converters; all of this
            // must finish before BuildFlows subscribes to them.
            ExplorerFlowInstance.BuildInstances(appBuilder);
            CatalogFlowInstance.BuildInstances(appBuilder);
            PlaylistFlowInstance.BuildInstances(appBuilder);
            HistoryFlowInstance.BuildInstances(appBuilder);
        }

        public void BuildFlows()
        {
            // Batch path: the explorer's file list goes to the asynchronizer, then to the
            // converter, and comes out as a song batch on Out_AppendSongInfosToWaitList.
            ExplorerFlowInstance.Out_AppendFileInfosToWaitList += _FileInfosAsynchronizer.In_Input;
            _FileInfosAsynchronizer.Out_Output += _FileInfosToSongInfosConverter.In_Input;
            _FileInfosToSongInfosConverter.Out_Output += songInfos => Out_AppendSongInfosToWaitList(songInfos);

            // A double-clicked file becomes one song on Out_SongInfo.
            ExplorerFlowInstance.Out_FileInfoDoubleClicked += _FileInfoToSongInfoConverter.In_Input;
            _FileInfoToSongInfoConverter.Out_Output += songInfo => Out_SongInfo(songInfo);

            // A folder the explorer adds to the catalog arrives at the catalog flow as a root
            // folder.
            ExplorerFlowInstance.Out_AddToCatalog += CatalogFlowInstance.In_AddRootFolder;
            CatalogFlowInstance.Out_CatalogItemDoubleClicked += _CatalogItemToSongInfoConverter.In_Input;
            _CatalogItemToSongInfoConverter.Out_Output += songInfo => Out_SongInfo(songInfo);
            CatalogFlowInstance.Out_AppendCatalogItemsToWaitList += _CatalogItemsAsynchronizer.In_Input;
            _CatalogItemsAsynchronizer.Out_Output += _CatalogItemsToSongInfosConverter.In_Input;
            _CatalogItemsToSongInfosConverter.Out_Output += songInfos => Out_AppendSongInfosToWaitList(songInfos);
            
            // Two-way link: the catalog sends items to add to a playlist, and the playlist flow
            // sends its playlists back to the catalog.
            CatalogFlowInstance.Out_AddToPlaylist += PlaylistFlowInstance.In_AddToPlaylist;
            PlaylistFlowInstance.Out_Playlists += CatalogFlowInstance.In_Playlists;
            PlaylistFlowInstance.Out_PlaylistItemDoubleClicked += _PlaylistItemToCatalogItemConverter.In_Input;
            // A double-clicked playlist item becomes a catalog item and then shares the catalog's
            // single-item converter, so both end on Out_SongInfo.
            _PlaylistItemToCatalogItemConverter.Out_Output += _CatalogItemToSongInfoConverter.In_Input;
            PlaylistFlowInstance.Out_AppendPlaylistItemsToWaitList += _PlaylistItemsAsynchronizer.In_Input;
            _PlaylistItemsAsynchronizer.Out_Output += _PlaylistItemsToCatalogItemsConverter.In_Input;
            // Playlist batches join the catalog batch converter and end on
            // Out_AppendSongInfosToWaitList.
            _PlaylistItemsToCatalogItemsConverter.Out_Output += _CatalogItemsToSongInfosConverter.In_Input;

            // History already emits song data, so it is forwarded with no conversion.
            HistoryFlowInstance.Out_SongInfo += songInfo => Out_SongInfo(songInfo);
            HistoryFlowInstance.Out_SongInfos += songInfos => Out_AppendSongInfosToWaitList(songInfos);

            // The child flows wire their inner events after this method subscribes to their outer
            // events. Their forwarding lambdas read the outer events at raise time, so this order
            // works.
            ExplorerFlowInstance.BuildFlows();
            CatalogFlowInstance.BuildFlows();
            PlaylistFlowInstance.BuildFlows();
            HistoryFlowInstance.BuildFlows();
        }

        /// <summary>
        /// Every child gets the same value; ExplorerFlow.Configure does nothing with it.
        /// </summary>
        public void Configure(object value)
        {
            ExplorerFlowInstance.Configure(value);
            CatalogFlowInstance.Configure(value);
            PlaylistFlowInstance.Configure(value);
            HistoryFlowInstance.Configure(value);
        }

        /// <summary>
        /// Each child passes the value on to its own components, in the order explorer, catalog,
        /// playlist, history.
        /// </summary>
        public void Initialize(object value)
        {
            ExplorerFlowInstance.Initialize(value);
            CatalogFlowInstance.Initialize(value);
            PlaylistFlowInstance.Initialize(value);
            HistoryFlowInstance.Initialize(value);
        }

        /// <summary>
        /// Fed by explorer double-clicks, catalog and playlist double-clicks, and history.
        /// </summary>
        public event Action<SongInfo> Out_SongInfo;

        /// <summary>
        /// Fed by explorer, catalog and playlist batches and by history batches.
        /// </summary>
        public event Action<IEnumerable<SongInfo>> Out_AppendSongInfosToWaitList;
    }
}
