/*
 * Loads a playlist's items in three stages: DefaultInputPin hands the playlist to the basic
 * playlist item loader, whose output passes to the basic catalog item loader and then to the
 * advanced one. The playlist and its items are then raised on DefaultOutputPin. Configure and
 * Initialize do nothing, but BuildInstances and BuildFlows must run before DefaultInputPin.
 */
using System;

using ZENVAREX.Contracts.DataTypes;
using ZENVAREX.Contracts.Collections;
using ZENVAREX.BackEnd.Parts;
using ZENVAREX.BackEnd.Loaders;

namespace ZENVAREX.WPFFrontEnd
{
    public class PlaylistItemLoadFlow
    {
        public void BuildInstances(AppBuilder appBuilder)
        {
            _PlaylistItemBasicContentLoader = new PlaylistItemBasicContentLoader();
            _CatalogItemBasicContentLoader = new CatalogItemBasicContentLoader();
            _CatalogItemAdvancedContentLoader = new CatalogItemAdvancedContentLoader();
        }

        public void BuildFlows()
        {
            _PlaylistItemBasicContentLoader.Out_Output += _CatalogItemBasicContentLoader.In_PlaylistItems;
            _CatalogItemBasicContentLoader.Out_PlaylistItems += _CatalogItemAdvancedContentLoader.In_PlaylistItems;
            // The lambda reads DefaultOutputPin when it fires, so a listener can subscribe after
            // BuildFlows; if there is none, the call throws a NullReferenceException.
            _CatalogItemAdvancedContentLoader.Out_PlaylistItems += (playlist, playlistItems) => DefaultOutputPin(playlist, playlistItems);
        }

        public void Configure(Object value)
        {
            
        }
        public void Initialize(Object value)
        {
            
        }

        public void DefaultInputPin(Playlist playlist)
        {
            _PlaylistItemBasicContentLoader.In_Input(playlist);
        }

        public event Action<Playlist, ObservableRangeCollection<PlaylistItem>> DefaultOutputPin;

        private PlaylistItemBasicContentLoader _PlaylistItemBasicContentLoader = null;
        private CatalogItemBasicContentLoader _CatalogItemBasicContentLoader = null;
        private CatalogItemAdvancedContentLoader _CatalogItemAdvancedContentLoader = null;
    }
}
