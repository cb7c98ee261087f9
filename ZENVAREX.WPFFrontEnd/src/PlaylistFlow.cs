/*
 * Manages playlists and their items by joining presenters, a handler and three nested flows (load,
 * drop and add) through events. Selecting a playlist or changing its items feeds the load flow,
 * and the loaded items go to the item presenter. Dropping an item before another moves it, saves
 * the new order and shows it. Deleting a playlist asks for confirmation, then removes the
 * playlist's items and the playlist itself. The constructor creates the nested flows, and
 * BuildInstances, BuildFlows, Configure and Initialize each end by forwarding to the nested flows
 * in the order load, drop, add; callers run BuildInstances, then BuildFlows, then Initialize.
 */
#pragma warning disable 169
#pragma warning disable 649

using System;
using System.Windows.Controls;
using ZENVAREX.Contracts.Patterns;
using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.BackEnd.Converters;
using ZENVAREX.BackEnd.Controllers;
using ZENVAREX.BackEnd.Finders;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.UIConfigurators;
using ZENVAREX.BackEnd.Loaders;
using ZENVAREX.BackEnd.Handler;
using ZENVAREX.Contracts.Collections;
using System.Collections.Generic;
using ZENVAREX.BackEnd.Deleters;
using ZENVAREX.BackEnd.Presenters;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Savers;

namespace ZENVAREX.WPFFrontEnd
{
    public class PlaylistFlow
    {
        #region Internals
        /// <summary>
        /// A second extractor used only for moves, kept apart from _PlaylistExtractor so that its
        /// output reaches the move deleter instead of the load flow.
        /// </summary>
        private PlaylistExtractor _PlaylistMoveExtractor = null;
        /// <summary>
        /// Takes single-item deletions from the item presenter and whole-playlist deletions from
        /// the asynchronizer, while _PlaylistItemMoveDeleter is a separate instance fed only by the
        /// move branch.
        /// </summary>
        private PlaylistItemDeleter _PlaylistItemDeleteByID = null;
        private PlaylistItemDeleter _PlaylistItemMoveDeleter = null;
        private PlaylistItemDragPresenter _PlaylistItemDragPresenter = null;
        private ConfigureUIControls _ConfigureUIControls = null;
        private PlaylistExtractor _PlaylistExtractor = null;
        private PlaylistItemPresenter _PlaylistItemPresenter = null;
        private PlaylistPresenter _PlaylistPresenter = null;
        private PlaylistHandler _PlaylistHandler = null;
        private PlaylistRenamer _PlaylistRenamer = null;
        private PlaylistItemMover _PlaylistItemMover = null;
        private PlaylistConfirmDelete _PlaylistConfirmDelete = null;
        private PlaylistAsynchronizer _PlaylistAsynchronizer = null;
        private GridColumnWidthController _GridColumnWidthController = null;
        #endregion
        #region Private Variables
        private PlaylistItemLoadFlow _PlaylistItemLoadFlow = null;
        private PlaylistItemDropFlow _PlaylistItemDropFlow = null;
        private PlaylistItemAddFlow _PlaylistItemAddFlow = null;
        private PlaylistItemSaver _PlaylistItemSaver = null;
        #endregion
        #region Constructor
        /// <summary>
        /// Creates the nested flows here instead of in BuildInstances, so their properties are
        /// already set when a caller reads them or when BuildInstances calls into them.
        /// </summary>
        public PlaylistFlow()
        {
            PlaylistItemLoadFlowInstance = new PlaylistItemLoadFlow();
            PlaylistItemDropFlowInstance = new PlaylistItemDropFlow();
            PlaylistItemAddFlowInstance = new PlaylistItemAddFlow();
        }
        #endregion
        #region Needed Functions
        public void BuildInstances(AppBuilder appBuilder)
        {
            _PlaylistMoveExtractor = new PlaylistExtractor();
            _PlaylistItemDeleteByID = new PlaylistItemDeleter();
            _PlaylistItemMoveDeleter = new PlaylistItemDeleter();
            _PlaylistItemDragPresenter = new PlaylistItemDragPresenter();
            // Taken from the application's shared instances instead of being created, so the width
            // options it raises come from the same controls object that other code may hold.
            _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;
            _PlaylistExtractor = new PlaylistExtractor();
            _PlaylistItemPresenter = new PlaylistItemPresenter();
            _PlaylistPresenter = new PlaylistPresenter();
            _PlaylistHandler = new PlaylistHandler();
            _PlaylistRenamer = new PlaylistRenamer();
            _PlaylistItemMover = new PlaylistItemMover();
            _PlaylistConfirmDelete = new PlaylistConfirmDelete();
            _PlaylistAsynchronizer = new PlaylistAsynchronizer();
            _GridColumnWidthController = new GridColumnWidthController();
            _PlaylistItemSaver = new ZENVAREX.BackEnd.Savers.PlaylistItemSaver();
            // The nested flows build their parts after this flow's own parts, and their BuildFlows
            // runs only at the end of BuildFlows, after this flow has subscribed to their pins.
            PlaylistItemLoadFlowInstance.BuildInstances(appBuilder);
            PlaylistItemDropFlowInstance.BuildInstances(appBuilder);
            PlaylistItemAddFlowInstance.BuildInstances(appBuilder);
        }
        public void BuildFlows()
        {
            _ConfigureUIControls.PlaylistWidthOption += _GridColumnWidthController.Options;
            _PlaylistExtractor.Out_Output += PlaylistItemLoadFlowInstance.DefaultInputPin;
            PlaylistItemLoadFlowInstance.DefaultOutputPin += _PlaylistItemPresenter.In_PlaylistItems;
            _PlaylistItemPresenter.Out_DeletePlaylistItem += _PlaylistItemDeleteByID.In_PlaylistItem;
            // A deleted item goes both to the deleter and to the extractor, and the extractor's
            // output feeds the load flow so the item list is loaded again.
            _PlaylistItemPresenter.Out_DeletePlaylistItem += _PlaylistExtractor.In_PlaylistPlaylistItem;
            // These lambdas read the public events when they fire, so handlers attached after
            // BuildFlows still receive the forwarded values.
            _PlaylistItemPresenter.Out_AppendPlaylistItemsToWaitList += ((playlistItems) =>
            {
                Out_AppendPlaylistItemsToWaitList(playlistItems);
            });
            _PlaylistItemPresenter.Out_PlaylistItemDoubleClicked += ((playlistItem) =>
            {
                Out_PlaylistItemDoubleClicked(playlistItem);
            });
            // playlist
            _PlaylistPresenter.Out_PlaylistSelected += _PlaylistItemPresenter.In_PlaylistSelected;
            // A selected playlist goes to the item presenter and to the load flow, which loads
            // that playlist's items and hands them back to the same presenter.
            _PlaylistPresenter.Out_PlaylistSelected += PlaylistItemLoadFlowInstance.DefaultInputPin;
            _PlaylistHandler.Out_Playlists += _PlaylistPresenter.In_Playlists;
            _PlaylistPresenter.Out_AddNewPlaylist += _PlaylistHandler.In_AddNew;
            _PlaylistPresenter.Out_RenamePlaylist += _PlaylistRenamer.In_Input;
            _PlaylistRenamer.Out_Output += _PlaylistHandler.In_Update;
            // move
            PlaylistItemDropFlowInstance.Out_MoveBeforeItem += _PlaylistItemMover.In_Input;
            // The mover's reordered items fan out three ways: to the move extractor, whose
            // playlist reaches the move deleter, to the saver, and straight to the presenter for
            // display.
            _PlaylistItemMover.Out_PlaylistItems += _PlaylistMoveExtractor.In_PlaylistPlaylistItems;
            _PlaylistMoveExtractor.Out_Output += _PlaylistItemMoveDeleter.In_Playlist;
            _PlaylistItemMover.Out_PlaylistItems += _PlaylistItemSaver.In_PlaylistItems;
            _PlaylistItemMover.Out_PlaylistItems += _PlaylistItemPresenter.In_PlaylistItems;
            // delete
            _PlaylistPresenter.Out_DeletePlaylist += _PlaylistConfirmDelete.In_Input;
            // Only a confirmed delete reaches the asynchronizer, whose output removes the
            // playlist's items through the shared deleter and the playlist itself through the
            // handler.
            _PlaylistConfirmDelete.Out_Output += _PlaylistAsynchronizer.In_Input;
            _PlaylistAsynchronizer.Out_Output += _PlaylistItemDeleteByID.In_Playlist;
            _PlaylistAsynchronizer.Out_Output += _PlaylistHandler.In_Delete;
            // The handler's playlists go both to the presenter and to this flow's Out_Playlists.
            _PlaylistHandler.Out_Playlists += ((value) =>
            {
                Out_Playlists(value);
            });
            PlaylistItemLoadFlowInstance.BuildFlows();
            PlaylistItemDropFlowInstance.BuildFlows();
            PlaylistItemAddFlowInstance.BuildFlows();
        }
        public void Configure(object value)
        {
            PlaylistItemLoadFlowInstance.Configure(value);
            PlaylistItemDropFlowInstance.Configure(value);
            PlaylistItemAddFlowInstance.Configure(value);
        }
        /// <summary>
        /// Only some parts take the value; the renamer, the confirm step, the asynchronizer and the
        /// width controller are not initialized by this method.
        /// </summary>
        public void Initialize(object value)
        {
            _PlaylistItemDragPresenter.Initialize(value);
            _PlaylistItemPresenter.Initialize(value);
            _PlaylistPresenter.Initialize(value);
            _PlaylistHandler.Initialize(value);
            _PlaylistItemMover.Initialize(value);
            PlaylistItemLoadFlowInstance.Initialize(value);
            PlaylistItemDropFlowInstance.Initialize(value);
            PlaylistItemAddFlowInstance.Initialize(value);
        }
        /// <summary>
        /// The add flow receives the pair first, then the extractor, whose output goes to the load
        /// flow so the playlist's items are reloaded.
        /// </summary>
        public void In_AddToPlaylist(Playlist playlist, CatalogItem catalogItem)
        {
            PlaylistItemAddFlowInstance.DefaultInputPin(playlist, catalogItem);
            _PlaylistExtractor.In_PlaylistCatalogItem(playlist, catalogItem);
        }
        #endregion
        #region Public Events
        public event Action<MTObservableCollection<Playlist>> Out_Playlists;
        public event Action<PlaylistItem> Out_PlaylistItemDoubleClicked;
        public event Action<IEnumerable<PlaylistItem>> Out_AppendPlaylistItemsToWaitList;
        #endregion
        #region Public Variables
        /// <summary>
        /// The setters are private and only the constructor assigns them, so each nested flow stays
        /// the same instance for the life of this flow.
        /// </summary>
        public PlaylistItemLoadFlow PlaylistItemLoadFlowInstance
        {
            get
            {
                return _PlaylistItemLoadFlow;
            }
            private set
            {
                _PlaylistItemLoadFlow = value;
            }
        }
        public PlaylistItemDropFlow PlaylistItemDropFlowInstance
        {
            get
            {
                return _PlaylistItemDropFlow;
            }
            private set
            {
                _PlaylistItemDropFlow = value;
            }
        }
        public PlaylistItemAddFlow PlaylistItemAddFlowInstance
        {
            get
            {
                return _PlaylistItemAddFlow;
            }
            private set
            {
                _PlaylistItemAddFlow = value;
            }
        }
        #endregion
    }
}
