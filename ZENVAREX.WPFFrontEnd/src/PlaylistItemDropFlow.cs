/*
 * Handles drops on the playlist item list box. The shared ConfigureUIControls supplies its
 * settings to the drop handler through the PlaylistItemListBox event. Drops then pass through an
 * asynchronizer to the decider, and this class raises the decider's move-before result again as
 * Out_MoveBeforeItem.
 */
using System;
using System.Collections.Generic;
using ZENVAREX.BackEnd.Asynchronizers;
using ZENVAREX.BackEnd.Deciders;
using ZENVAREX.BackEnd.UIConfigurators;
using ZENVAREX.Contracts.DataTypes;
using Wpf.HelperLibrary.Handlers;

namespace ZENVAREX.WPFFrontEnd
{
    public class PlaylistItemDropFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _ConfigureUIControls = appBuilder.SingleInstances.ConfigureUIControlsInstance;
            _ListBoxDropHandler = new ListBoxDropHandler();
            _ObjectObjectAsynchronizer = new ObjectObjectAsynchronizer();
            _PlaylistItemDropDecider = new PlaylistItemDropDecider();
        }

        public void BuildFlows()
        {
            _ConfigureUIControls.PlaylistItemListBox += _ListBoxDropHandler.Options;
            _ListBoxDropHandler.Out_Output += _ObjectObjectAsynchronizer.In_Input;
            _ObjectObjectAsynchronizer.Out_Output += _PlaylistItemDropDecider.In_Input;
            // The lambda reads Out_MoveBeforeItem at call time, so a subscriber attached after
            // BuildFlows is still reached; if none is attached, the call throws a
            // NullReferenceException.
            _PlaylistItemDropDecider.Out_MoveBeforeItem += (playlistItems, beforeItem) => Out_MoveBeforeItem(playlistItems, beforeItem);
        }

        public void Configure(Object value)
        {
            
        }
        public void Initialize(Object value)
        {
            
        }

        public event Action<List<PlaylistItem>, PlaylistItem> Out_MoveBeforeItem;

        private ConfigureUIControls _ConfigureUIControls = null;
        private ListBoxDropHandler _ListBoxDropHandler = null;
        private ObjectObjectAsynchronizer _ObjectObjectAsynchronizer = null;
        private PlaylistItemDropDecider _PlaylistItemDropDecider = null;
    }
}
